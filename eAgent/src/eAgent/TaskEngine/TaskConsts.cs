/*
 * Gathers the fixed keys and codes that task code uses for stored parameters, filter states,
 * document-queue types, send methods and report colors, all as compile-time constants or enums
 * with no behaviour of their own. Readers and writers of a parameter meet only through the same
 * string, so two constants with equal text, such as those for "WarehouseID" or "Email", address
 * the same value whatever their names. Numeric codes fall into separate sets whose values overlap,
 * so a 2 means the TASKFILTER_dtp type, the opLT operation, the Email send method or the Fax meter
 * request depending on which set it is compared against. The nested Obsolete class holds further
 * parameter-name keys, and two static readonly fields sit apart from the consts.
 */
using System.Data.SqlClient;
using System;

namespace eAgent.TaskEngine
{
    public class TaskConsts
    {
        /// <summary>
        /// Keys for saved filter states: each value is the entity name followed by FilterState,
        /// except SCCALL_FILTERSTATE, whose text spells out ServiceCallFilterState.
        /// </summary>
        public const string EQUIPMENTFILTERSTATE = "EquipmentFilterState";
        public const string CONTRACTFILTERSTATE = "ContractFilterState";
        public const string CUSTOMERFILTERSTATE = "CustomerFilterState";
        public const string BRANCHFILTERSTATE = "BranchFilterState";
        public const string BILLCODEFILTERSTATE = "BillCodeFilterState";
        public const string CONTRACTTYPEFILTERSTATE = "ContractTypeFilterState";
        public const string CALLTYPEFILTERSTATE = "CallTypeFilterState";
        public const string WAREHOUSEFILTERSTATE = "WarehouseFilterState";
        public const string TERRITORYFILTERSTATE = "TerritoryFilterState";
        public const string ITEMFILTERSTATE = "ItemFilterState";
        public const string BINFILTERSTATE = "BinFilterState";
        public const string ORDERFILTERSTATE = "OrderFilterState";
        public const string SCCALL_FILTERSTATE = "ServiceCallFilterState";
        public const string VENDORFILTERSTATE = "VendorFilterState";
        public const string ICCATEGORYFILTERSTATE = "ICCategoryFilterState";
        public const string SALESCODEFILTERSTATE = "SalesCodeFilterState";
        public const string SERVICECODEFILTERSTATE = "ServiceCodeFilterState";
        public const string EQUIPMENTCODEFILTERSTATE = "EquipmentCodeFilterState";

        //filter types
        public const int TASKFILTER_calc = 1;
        /// <summary>
        /// Filter types run from 1 to 4 with no 0, so an int left at its default of 0 matches none
        /// of them.
        /// </summary>
        public const int TASKFILTER_dtp = 2;
        public const int TASKFILTER_lkup = 3;
        public const int TASKFILTER_txt = 4;

        //filter operations
        public const int TASKFILTER_opDisabled = 0;
        /// <summary>
        /// Operation 0 is opDisabled, so an int operation left at its default reads as a disabled
        /// filter; the active operations run from 1 to 5.
        /// </summary>
        public const int TASKFILTER_opBetween = 1;
        public const int TASKFILTER_opLT = 2;
        public const int TASKFILTER_opGT = 3;
        public const int TASKFILTER_opEQ = 4;
        public const int TASKFILTER_opNEQ = 5;

        /// <summary>SHDocumentQueue.TypeID: the kind of document queued.</summary>
        public enum DOCQ_TYPE
        {
            /// <summary>
            /// Values start at 1 and run without gaps to 9; DOCQ_TYPE_BF below lists the same names
            /// in the same order, each at bit (value - 1), so PurchaseOrder, 9 here, is 1 &lt;&lt;
            /// 8 = 256 there.
            /// </summary>
            SalesInvoice = 1,
            SalesQuote = 2,
            SalesOrder = 3,
            ServiceInvoice = 4,
            ContractInvoice = 5,
            MiscChargeInvoice = 6,
            CustomerStatement = 7,
            ContractProposal = 8,
            PurchaseOrder = 9
        }

        /// <summary>SHDocSendMethods.DocSendMethodID: how a queued document was sent.</summary>
        public enum DOCQ_SENT_METHOD
        {
            /// <summary>
            /// Only 2 and 3 are named, so 0, the default for this enum, and 1 are legal values that
            /// match no member, and Enum.IsDefined returns false for them.
            /// </summary>
            Email = 2,
            Fax = 3
        }
            
        //Specific parameter name constants
        public class Obsolete
        {
            /// <summary>
            /// The class name is only a name: no ObsoleteAttribute is applied, so code using
            /// TaskConsts.Obsolete.X gets no compiler warning.
            /// </summary>
            public const string SPECIFICTERRITORYID = "TerritoryID";
            public const string SPECIFICEQUIPMENTID = "EquipmentID";
            public const string SPECIFICBRANCHID = "BranchID";
            public const string SPECIFICCONTRACTID = "ContractID";
            /// <summary>
            /// Equipment and contract each have an ID key, a Where key and a Filter key; the three
            /// texts must stay distinct, since equal text would make two meanings share one
            /// parameter.
            /// </summary>
            public const string EQUIPMENTWHERE = "EquipmentWhere";
            public const string EQUIPMENTFILTER = "EquipmentFilter";
            public const string CONTRACTWHERE = "ContractWhere";
            public const string CONTRACTFILTER = "ContractFilter";

            public const string SPECIFICBILLCODEID = "BillCodeID";
            public const string SPECIFICCALLTYPEID = "CallTypeID";
            public const string BILLCODEWHERE = "BillCodeWhere";
            public const string BILLCODEFILTER = "BillCodeFilter";
            public const string CALLTYPEWHERE = "CallTypeWhere";
            public const string CALLTYPEFILTER = "CallTypeFilter";

            /// <summary>
            /// SPECIFICORDERID is the bare "OrderID", which differs from IMGT_SOORDERID's
            /// "SalesOrderID" further down, so the two name different parameters.
            /// </summary>
            public const string SPECIFICORDERID = "OrderID";
            public const string ORDERWHERE = "OrderWhere";
            public const string ORDERFILTER = "OrderFilter";

            /// <summary>
            /// SPECIFICWAREHOUSEID, WIM_WAREHOUSE_ID and IMGT_WAREHOUSEID all hold "WarehouseID",
            /// and WAREHOUSEWHERE equals WIM_WAREHOUSE_WHERE, so each group reads one parameter;
            /// editing one text alone splits them apart.
            /// </summary>
            public const string SPECIFICWAREHOUSEID = "WarehouseID";
            public const string WAREHOUSEWHERE = "WarehouseWhere";
            public const string TERRITORYWHERE = "TerritoryWhere";
            public const string TERRITORYFILTER = "TerritoryFilter";

            /// <summary>
            /// WIM_ITEM_ID and IMGT_ITEMID share the text "ItemID", so they name the same
            /// parameter.
            /// </summary>
            public const string WIM_ITEM_ID = "ItemID";
            public const string WIM_ITEM_WHERE = "ItemWhere";
            public const string WIM_WAREHOUSE_ID = "WarehouseID";
            public const string WIM_WAREHOUSE_WHERE = "WarehouseWhere";

            /// <summary>
            /// Both texts repeat SPECIFICCONTRACTID and CONTRACTWHERE exactly, so these keys and
            /// those name the same parameters.
            /// </summary>
            public const string CONTEXPCOP_CONTRACT_ID = "ContractID";
            public const string CONTEXPCOP_CONTRACT_WHERE = "ContractWhere";

            public const string BEI_PARTS_WHERE = "PartsWhere";
            public const string BEI_PARTS_FILTER = "PartsFilter";
            /// <summary>
            /// Its text "WarehouseFilter" is also the text of IMGT_WAREHOUSE_FILTER below.
            /// </summary>
            public const string WAREHOUSEFILTER = "WarehouseFilter";

            public const string IMGT_ITEMID = "ItemID";
            /// <summary>
            /// Unlike the other Where keys in this class, the IMGT_*_WHERE values are the bare
            /// entity name, such as "Item" or "Bin", with no Where suffix, so "Item" and
            /// "ItemWhere" are different parameters.
            /// </summary>
            public const string IMGT_ITEM_WHERE = "Item";
            public const string IMGT_ITEM_FILTER = "ItemFilter";
            public const string IMGT_BINID = "BinID";
            public const string IMGT_BIN_WHERE = "Bin";
            public const string IMGT_BIN_FILTER = "BinFilter";
            public const string IMGT_WAREHOUSEID = "WarehouseID";
            public const string IMGT_WAREHOUSE_WHERE = "Warehouse";
            public const string IMGT_WAREHOUSE_FILTER = "WarehouseFilter";
            /// <summary>
            /// IMGT_BRANCHID has the same "BranchID" text as SPECIFICBRANCHID above.
            /// </summary>
            public const string IMGT_BRANCHID = "BranchID";
            public const string IMGT_BRANCH_WHERE = "Branch";
            public const string IMGT_BRANCH_FILTER = "BranchFilter";
            public const string IMGT_SOORDERID = "SalesOrderID";
            public const string IMGT_SOORDER_WHERE = "SalesOrder";
            public const string IMGT_SOORDER_FILTER = "SalesOrderFilter";
            public const string IMGT_SCCALLID = "ServiceCallID";
            public const string IMGT_SCCALL_WHERE = "ServiceCall";
            public const string IMGT_SCCALL_FILTER = "ServiceCallFilter";

            /// <summary>
            /// CUSTOMERID, CUSTOMERWHERE and CUSTOMERFILTER follow the ID, Where and Filter pattern
            /// of the equipment and contract keys.
            /// </summary>
            public const string CUSTOMERID = "CustomerID";
            public const string CUSTOMERWHERE = "CustomerWhere";
            public const string CUSTOMERFILTER = "CustomerFilter";

            public const string SPECIFICVENDORID = "VendorID";
            public const string VENDORWHERE = "VendorWhere";
            public const string VENDORFILTER = "VendorFilter";

            /// <summary>
            /// Each From and To pair bounds one range of codes; the two keys of a pair differ only
            /// in their From or To suffix.
            /// </summary>
            public const string WIM_CATEGORY_FROM = "CategoryFrom";
            public const string WIM_CATEGORY_TO = "CategoryTo";
            public const string WIM_SALESCODE_FROM = "SalesCodeFrom";
            public const string WIM_SALESCODE_TO = "SalesCodeTo";
            public const string WIM_SERVICECODE_FROM = "ServiceCodeFrom";
            public const string WIM_SERVICECODE_TO = "ServiceCodeTo";
            public const string WIM_EQUIPMENTCODE_FROM = "EquipmentCodeFrom";
            public const string WIM_EQUIPMENTCODE_TO = "EquipmentCodeTo";

        }

        /// <summary>
        /// Colors are six hex digits with no leading #, and the row shades mix upper and lower
        /// case, so code that compares them as text must ignore case.
        /// </summary>
        public const string COLOR_BACKGROUND = "FFFFFF";
        public const string COLOR_HEADER_FORECOLOR = "005581";
        public const string COLOR_ROWHEADER_BACKCOLOR = "7FAAC0";
        public const string COLOR_ROW_ONE_BACKCOLOR = "e9e9e9";	//.923 .923 .923
        public const string COLOR_ROW_TWO_BACKCOLOR = "DFDFDF";	//.874 .874 .874

        /// <summary>
        /// Nonzero, so it can never be mistaken for NOERROR, which is 0, when both are tested
        /// against the same result code.
        /// </summary>
        public const int CO_ERROR_GENERAL = 0x00008000;

        /// <summary>
        /// Keys for named task parameters: the text, not the constant name, is the key, so renaming
        /// a constant is harmless, but editing its text changes which parameter every user of the
        /// constant reads.
        /// </summary>
        public const string DAYS_TILL_DUE = "DaysTillDue";
        public const string DESCRIPTION = "Description";
        public const string REMARKS = "Remarks";
        public const string EXECQUIET = "ExecQuiet";
        public const string INCREMENTS = "Increments";
        public const string RECIPIENT = "Recipient";
        public const string USERID = "UserID";
        public const string PASSWORD = "Password";
        public const string QTY = "Qty";
        public const string EMAIL = "Email";
        public const string CHECKED_ITEMS = "CheckedItems";

        public const string CALC_METHOD = "CalculationMethod";

        /// <summary>
        /// The three SQL keys are the only ones whose text repeats the constant name exactly, in
        /// upper case with underscores.
        /// </summary>
        public const string SQL_SELECT = "SQL_SELECT";
        public const string SQL_QUERY = "SQL_QUERY";
        public const string SQL_WHERE = "SQL_WHERE";

        public const string DAYS_TILL_EXPIRATION = "DaysTillExpiration";
        public const string PERCENT_OF_EXPIRATION = "PercentOfExpiration";

        //before I consolidated everything into TimeOffsetMinutes, TimeOffsetMins was used for schedule limitations
        //I've repurposed it to mean an addition to TimeOffsetMinutes that is indendent of Hours/Days
        //TimeOffsetMinutes will be the consolidation of Minutes, Hours and Days
        public const string TIME_OFFSET_MINUTES_TOTAL = "TimeOffsetMinutes";
        public const string TIME_OFFSET_MINUTES_ADDL = "TimeOffsetMins";
        public const string TIME_OFFSET_HOURS = "TimeOffsetHours";
        public const string TIME_OFFSET_DAYS = "TimeOffsetDays";

        public const string Amount = "Amount";

        public const string METER_REQUEST_METHOD = "MeterRequestMethod";
        /// <summary>
        /// Several keys contain spaces, among them "Header Msg", "Footer Msg", "Email Type",
        /// "Notify on error only", "Fax Prefix", "ReSend Days" and "Request Tolerance", so they
        /// must be matched as whole strings, spaces included.
        /// </summary>
        public const string HEADER_MSG = "Header Msg";
        public const string FOOTER_MSG = "Footer Msg";
        public const string WEBSITE = "Website";
        public const string COMPANYINFO = "CompanyInfo";
        public const string COMPANYNAME = "CompanyName";
        public const string EMAIL_FROM_ADDRESS = "EmailFromAddress";
        public const string NOTIFY_EMAIL_TYPE = "Email Type";
        public const string NOTIFY_ON_ERROR_ONLY = "Notify on error only";
        public const string HTML_EMAIL = "HTML Email";
        public const string TEXT_EMAIL = "Text Email";
        public const string TEST_MODE_1_OLD = "1";	//olddatabase called it 1, but newer ones called it TestMode
        public const string TESTMODE = "TestMode";
        public const string TEST_FAX_NUM = "TestFaxNumber";
        public const string FAX_PREFIX = "Fax Prefix";
        public const string LOCATION_NOTES = "Location Notes";
        /// <summary>
        /// The FAXSETTINGS_* values share no prefix in their text; only the constant names group
        /// them, so "CoverPage" carries nothing that ties it to "FaxSettings".
        /// </summary>
        public const string FAXSETTINGS = "FaxSettings";
        public const string FAXSETTINGS_COVERPAGE = "CoverPage";
        public const string FAXSETTINGS_WINFAXPRINTER = "WinFax Printer";
        public const string FAXSETTINGS_GOLDFAXFM_PATH = "GoldFaxFMPath";
        public const string FAXSETTINGS_GOLDFAXOUTPUT_PATH = "GoldFaxOutputPath";
        public const string FAXSETTINGS_GOLDFAX_EXTENSION = "GolfFaxExtension";
        public const string FAXSETTINGS_VSI_PATH = "VSIPath";
        public const string FAXSETTINGS_FAX_APPLICATION = "FaxApplication";
        /// <summary>
        /// DATERANGE_FROM and DATERANGE_TO are the short "From" and "To", unlike STARTDATE and
        /// ENDDATE below, whose texts are "DateFrom" and "DateTo", so the two pairs name different
        /// parameters.
        /// </summary>
        public const string DATERANGE = "DateRange";
        public const string DATERANGE_FROM = "From";
        public const string DATERANGE_TO = "To";
        public const string HTMLFAX = "HTML Fax";
        public const string USE_SYSTEM_CONTACT_INFO = "UseSystemContactInfo";
        public const string IGNORE_NONBILLABLE = "IgnoreNonBillable";
        public const string RESEND_DAYS = "ReSend Days";
        public const string REQUEST_TOLERANCE = "Request Tolerance";
        public const string EMAIL_BCC_ADDRESS = "EmailCCAddress";
        public const string ATTACHED_IMAGE = "AttachedImage";
        /// <summary>
        /// Several settings come as a value key paired with a Use key, as with SendLimit,
        /// EmailDelay and, further down, MinDaysPastDue and MinBalance.
        /// </summary>
        public const string SEND_LIMIT = "SendLimit";
        public const string USE_SEND_LIMIT = "UseSendLimit";
        public const string EMAIL_DELAY = "EmailDelay";
        public const string USE_EMAIL_DELAY = "UseEmailDelay";
        public const string SHOW_CREDIT_LIMIT = "ShowCreditLimit";
        public const string PERIOD_LENGTH = "PeriodLength";
        /// <summary>
        /// These balance switches use the short "Inc" prefix in their text, so they are distinct
        /// from INCLUDEZERO's "IncludeZero" and INCLUDENONZERO's "IncludeNonZero".
        /// </summary>
        public const string INCLUDE_ZERO_BALANCES = "IncZeroBalances";
        public const string INCLUDE_CREDIT_BALANCES = "IncCreditBalances";
        public const string INCLUDE_DEBIT_BALANCES = "IncDebitBalances";
        public const string INCLUDE_NON_STATEMENT_CUSTOMERS = "IncNonStatementCustomers";
        public const string AUTO_APPROVE = "AutoApprove";
        public const string USE_MIN_DAYS_PAST_DUE = "UseMinDaysPastDue";
        public const string USE_MIN_BALANCE = "UseMinBalance";
        public const string TEST_FAX_FILE = "TestFaxFile";
        public const string TEST_FAX_FILE_LONG = "TestFaxFileLong";
        public const string INCLUDEZERO = "IncludeZero";
        public const string INCLUDENONZERO = "IncludeNonZero";
        public const string STOPONWARNING = "StopOnWarning";
        public const string IGNORECUSTOMERCONTRACTWARNING = "IgnoreCustomerContractWarning";
        public const string DONOTSHIPLINKEDQUANTITIES = "DoNotShipLinkedQuantities";
        public const string PROCESSONLYRT = "ProcessOnlyRT";
        /// <summary>
        /// The Send variants add a Send prefix to the IncludeZero and IncludeNonZero texts, so each
        /// pair holds two separate settings.
        /// </summary>
        public const string SENDINCLUDEZERO = "SendIncludeZero";
        public const string SENDINCLUDENONZERO = "SendIncludeNonZero";
        public const string FULFILLONLYSHIPPED = "FulfillOnlyShipped";
        public const string FULFILLONLYCOMPLETELYSHIPPED = "FulfillOnlyCompletelyShipped";
        /// <summary>
        /// Packing and picking each have a print switch key and a matching printer key.
        /// </summary>
        public const string PRINTPACKINGLIST = "PrintPackingList";
        public const string PACKINGPRINTER = "PackingPrinter";
        public const string PRINTPICKINGLIST = "PrintPickingList";
        public const string PICKINGPRINTER = "PickingPrinter";
        /// <summary>
        /// The three packing-include values are all upper case, while the picking-include values
        /// below are mixed case; a case-sensitive lookup only matches the exact text, so use these
        /// constants rather than retyping the keys.
        /// </summary>
        public const string PACKINGINCLUDECANCEL = "PACKINGINCLUDECANCEL";
        public const string PACKINGINCLUDEBACKORDER = "PACKINGINCLUDEBACKORDER";
        public const string PACKINGINCLUDEPREVIOUSLYSHIPPED = "PACKINGINCLUDEPREVIOUSLYSHIPPED";
        public const string PICKINGINCLUDECANCEL = "PickingIncludeCancel";
        public const string PICKINGINCLUDEBACKORDER = "PickingIncludeBackOrder";
        public const string PICKINGINCLUDEPREVIOUSLYSHIPPED = "PickingIncludePreviouslyShipped";
        public const string INVOICEDATE = "InvoiceDate";
        public const string RUNDATE = "RunDate";
        public const string SALESORDERDATE = "SalesOrderDate";
        public const string SHIPMETHOD = "ShipMethod";
        public const string SHIPONLYIFALLITEMSAREAVAILABLE = "ShipOnlyIfAllItemsAreAvailable";
        public const string SHIPSERIALIZEDITEMS = "ShipSerializedItems";
        public const string SENDTODOCQUEUE = "SendToDocQueue";
        public const string SENDZEROTODOCQUEUE = "SendZeroToDocQueue";
        public const string CREATEPMBYMETER = "CreatePMByMeter";
        public const string CREATEPMBYDUEDATE = "CreatePMByDueDate";
        public const string PERCENTCOMPLETE = "PercentComplete";
        public const string ALLDATES = "AllDates";
        /// <summary>
        /// STARTDATE and ENDDATE are stored as "DateFrom" and "DateTo", not under their constant
        /// names.
        /// </summary>
        public const string STARTDATE = "DateFrom";
        public const string ENDDATE = "DateTo";
        public const string WITHINDAYS = "WithInDays";
        /// <summary>
        /// SPECIFICTECHID lives here rather than in the Obsolete class with the other SPECIFIC*ID
        /// keys, so it is reached as TaskConsts.SPECIFICTECHID.
        /// </summary>
        public const string SPECIFICTECHID = "TechID";
        public const string USETECHFROMEQUIP = "UseTechFromEquip";
        public const string CALLER = "Caller";
        /// <summary>
        /// "OnHoldCode" differs from AT_ONHOLDECODEID's "OnHoldCodeID" at the end of the class, so
        /// the two keys name separate parameters.
        /// </summary>
        public const string ONHOLDCODE = "OnHoldCode";
        public const string DETAILEDSERVICEINVOICE = "DetailedServiceInvoice";
        public const string IGNOREWARNING = "IgnoreWarnings";
        public const string MOVETOREADY = "MoveToReady";
        public const string TERMINATION_CODE = "TerminationCodeID";
        public const string ESTIMATEMETERS = "EstimateMeters";

        /// <summary>
        /// The method names pair with the ids below in the same order: Email 1, Fax 2, Phone 3 and
        /// Mail 4.
        /// </summary>
        public const string METER_REQUEST_METHOD_EMAIL = "Email";
        public const string METER_REQUEST_METHOD_FAX = "Fax";
        public const string METER_REQUEST_METHOD_PHONE = "Phone";
        public const string METER_REQUEST_METHOD_MAIL = "Mail";

        /// <summary>
        /// These ids differ from DOCQ_SENT_METHOD, where Email is 2 and Fax is 3, so neither
        /// numbering can stand in for the other.
        /// </summary>
        public const int METER_REQUEST_METHOD_EMAILID = 1;
        public const int METER_REQUEST_METHOD_FAXID = 2;
        public const int METER_REQUEST_METHOD_PHONEID = 3;
        public const int METER_REQUEST_METHOD_MAILID = 4;

        /// <summary>
        /// CREDIT is 0, so an int left at its default selects the credit case rather than PAST_DUE.
        /// </summary>
        public const int CREDIT = 0;
        public const int PAST_DUE = 1;

        /// <summary>
        /// The text "SelectEMail" has a capital M, so a case-sensitive match on "SelectEmail" would
        /// miss it.
        /// </summary>
        public const string SELECT_OFF_HOLD = "SelectOffHold";
        public const string SELECT_CREDIT = "SelectCredit";
        public const string SELECT_PAST_DUE = "SelectPastDue";
        public const string SELECT_EMAIL = "SelectEMail";
        public const string LIMIT_PERCENT = "LimitPercent";

        public const string DAYSOVERDUE = "DaysOverDue";
        public const string EXCLUDE_AMOUNT_BELOW = "ExcludeAmountBelow";

        /// <summary>
        /// A bare file name with no directory.
        /// </summary>
        public const string EXE_PATH = "DialogFinder.exe";

        public const string MIN_DAYS_PAST_DUE = "MinDaysPastDue";
        public const string MAX_DAYS_PAST_DUE = "MaxDaysPastDue";
        public const string MIN_BALANCE = "MinBalance";

        public const string SUBJECT = "Subject";
        public const string MESSAGE = "Message";

        public const string DEVNAME = "DeviceName";
        public const string UNKNOWN = "Unknown";
        public const string DRVNAME = "DriverName";
        public const string PRTNAME = "PortName";
        /// <summary>
        /// Windows shell folder ids in the CSIDL numbering; as static readonly fields rather than
        /// consts, they are read at run time and not copied into the code that uses them.
        /// </summary>
        public static readonly int CSIDL_COMMON_APPDATA = 0x0023;
        public static readonly int CSIDL_PERSONAL = 0x0005;

        public const string MSFAX = "Microsoft Fax";

        //warehouse import values
        public const string WIM_CUTOFF_DATE = "CutoffDate";
        /// <summary>
        /// Keys for warehouse import settings, each read by its text.
        /// </summary>
        public const string WIM_DAYS_ON_HAND = "DaysOnHand";
        public const string WIM_RANGE_PERIOD = "RangePeriod";
        public const string WIM_WORK_WEEK = "WorkWeek";
        public const string WIM_GROUP_BY_INFO = "GroupByInfo";
        public const string WIM_UPDATE_WAREHOUSEID = "UpdateWarehouseID";

        /// <summary>
        /// The texts here do not echo their constant names, as in "CreateICItemWarehouseEntries",
        /// "PercentIncrease" and "UpdateSingleWarehouse", so search by text as well as by name when
        /// tracing a stored value.
        /// </summary>
        public const string WIM_INSERT_ITEMWAREHOUSE_ENTRIES = "CreateICItemWarehouseEntries";
        public const string WIM_COST_CUTOFF = "CostCutOff";
        public const string WIM_COUNT_CUTOFF = "CountCutOff";
        public const string WIM_MAX_PERCENT_INCREASE = "PercentIncrease";
        public const string WIM_MAX_MIN_INCREASE = "MaxMinIncrease";
        public const string WIM_MAX_MAX_INCREASE = "MaxMaxIncrease";
        public const string WIM_MAX_MAX_SINGLE_WAREHOUSE = "UpdateSingleWarehouse";

        //Contract Expiration and CopyRenew
        public const string CONTEXPCOP_AUTO_RENEW = "AutoRenew";
        /// <summary>
        /// The percentage value key and its Use key come as a pair.
        /// </summary>
        public const string CONTEXPCOP_MIN_PROF_PERCENTAGE = "MinimumProfitPercentage";
        public const string CONTEXPCOP_USE_MIN_PROF_PERCENTAGE = "UseMinimumProfitPercentage";

        //billing exception import values
        public const string BEI_MONTH = "Month";
        /// <summary>
        /// "Month" and "PreviousMonth" are separate keys.
        /// </summary>
        public const string BEI_MONTH_PREV = "PreviousMonth";
        public const string BEI_FIXTECH = "FixTech";
        public const string BEI_FIXBILLING = "FixBilling";
        public const string BEI_FIXADDR = "FixAddr";
        public const string BEI_FIXSHIP = "FixShip";

        /// <summary>
        /// Keys for the IMGT settings; the include and filter switches carry SO and SC prefixes in
        /// their text.
        /// </summary>
        public const string IMGT_DOSALES = "DoSales";
        public const string IMGT_DOSERVICE = "DoService";
        public const string IMGT_DOREQUESTS = "DoRequests";
        public const string IMGT_DOSTOCKLEVELS = "DoStockLevels";
        public const string IMGT_SET_PREFERRED_VENDOR = "SetPreferredVendor";
        public const string IMGT_SOFILTER_ITEMS = "SOFilterItems";
        public const string IMGT_SOINCLUDE_DROPSHIP = "SOIncludeDropship";
        public const string IMGT_SOINCLUDE_SPECIALORDER = "SOIncludeSpecialOrder";
        public const string IMGT_SOINCLUDE_BACKORDEREDQTYS = "SOIncludeBackOrderedQtys";
        public const string IMGT_SCCALL_FILTER_ITEMS = "SCCallFilterItems";
        public const string IMGT_SCINCLUDE_SCCALL_NEEDED = "SCIncludeSCCallNeeded";
        public const string IMGT_STOP_AT_TO = "StopAtTransferOrder";
        /// <summary>
        /// IMGT_PRINTER holds the same "Printer" text as DQ_PRINTER below.
        /// </summary>
        public const string IMGT_PRINTER = "Printer";
        public const string IMGT_COPIES = "Copies";
        public const string IMGT_PICK = "PickingList";
        public const string IMGT_PACK = "PackingList";

        /// <summary>
        /// These ids run without gaps from 0 to 5, so they can index a six-element array, and an
        /// int left at 0 selects FILT_ITEMS.
        /// </summary>
        public const int FILT_ITEMS = 0;
        public const int FILT_SO = 1;
        public const int FILT_WAREHOUSES = 2;
        public const int FILT_BIN = 3;
        public const int FILT_SC = 4;
        public const int FILT_BRANCH = 5;

        //docqueue parameters
        public const string DQ_SEND_METHOD = "SendMethod";
        /// <summary>
        /// DQ_EMAIL, EMAIL, METER_REQUEST_METHOD_EMAIL and AT_EMAIL all hold "Email", and
        /// DQ_SUBJECT and DQ_MESSAGE equal SUBJECT and MESSAGE, so each group addresses one
        /// parameter.
        /// </summary>
        public const string DQ_PRINT = "Print";
        public const string DQ_EMAIL = "Email";
        public const string DQ_FAX = "Fax";
        public const string DQ_EXPORT = "Export";
        public const string DQ_SUBJECT = "Subject";
        public const string DQ_MESSAGE = "Message";
        public const string DQ_PRINTER = "Printer";
        public const string DQ_DOC_TYPES = "DocTypes";
        public const string DQ_EINFO = "eInfoURL";
        public const string DQ_EINFOUSERSONLY = "eInfoUsersOnly";

        public const int NOERROR = 0;

        /// <summary>
        /// Base types start at 1, so 0 matches neither the customer nor the vendor base type.
        /// </summary>
        public const int DOCQ_BASETYPE_CUST = 1;
        public const int DOCQ_BASETYPE_VEND = 2;

        /// <summary>
        /// Each member is one bit from 0 to 8, so any set of the nine types fits in one int and
        /// combines with |; SalesInvoice | ServiceInvoice is 1 | 8 = 9, which cast to DOCQ_TYPE
        /// would read as PurchaseOrder, so convert member by member with 1 &lt;&lt; (DOCQ_TYPE
        /// value - 1) rather than casting.
        /// </summary>
        [Flags]
        public enum DOCQ_TYPE_BF
        {
            SalesInvoice = (1 << 0),
            SalesQuote = (1 << 1),
            SalesOrder = (1 << 2),
            ServiceInvoice = (1 << 3),
            ContractInvoice = (1 << 4),
            MiscChargeInvoice = (1 << 5),
            CustomerStatement = (1 << 6),
            ContractProposal = (1 << 7),
            PurchaseOrder = (1 << 8),
        }


        //Autotask export parameters
        public const string AT_CALLTYPEID = "CallTypeID";
        public const string AT_LASTREQUESTDATE = "LastRequestDate";
        public const string AT_AUTOTASKUSERNAME = "AutotaskUserName";
        public const string AT_AUTOTASKPASSWORD = "AutotaskPassword";
        public const string AT_EMAIL = "Email";
        /// <summary>
        /// AT_BILLCODEID and AT_CALLTYPEID share the texts of Obsolete.SPECIFICBILLCODEID and
        /// Obsolete.SPECIFICCALLTYPEID.
        /// </summary>
        public const string AT_BILLCODEID = "BillCodeID";
        public const string AT_ONHOLDECODEID = "OnHoldCodeID";
    }
}
