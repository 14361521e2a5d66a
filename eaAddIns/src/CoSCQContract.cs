/*
 * Holds a quoted service contract (header fields, equipment details, meter groups and meters) and
 * moves it between the SCQContracts tables and a live CoSCContract. Load and Import fill the
 * object from stored-procedure result sets read in a fixed order: header, details, meter groups,
 * meters. Save writes the header, then each detail, then the groups and meters inside one
 * transaction, and on failure puts back the in-memory IDs it assigned.
 * IsReadyForConversionToContract validates the quote and fills in missing defaults, saving again
 * when it changed anything. ConvertToContract then builds a new CoSCContract in memory from the
 * same state, and SaveConvertedContractID records the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.DB;
using DG.DB.Utils;
using DG.EA.BL;
using DG.Utils;
using DG.Utils.Obsolete.Conversion;
using DG.Exceptions;
using DG.Common.Utils;
using DG.Environment;
using DG.Resources;

namespace eaAddIns
{
    public class CoSCQContract : CoObject, ICoDirtyable
    {
        /// <summary>
        /// Section key passed to Strings.MessageStringGet and Strings.StringGet, so every
        /// validation message produced by this class is looked up under this one name.
        /// </summary>
        private const string ME_NAME = "CoSCQContract";

        #region Member variables
        #region From the database

        /// <summary>
        /// Backing value for ContractNumber, read and written as the ContractNumber column;
        /// ConvertToContract splits it into major and minor parts by position, so its format
        /// matters beyond display.
        /// </summary>
        public string _sContractNumber = "";
        private string _sDescription = "";
        /// <summary>
        /// Header fields map onto SCQContracts columns of the same or similar name in Load and
        /// Save. ID fields start at Basic.IDNull and most of them are written with addZNInt; dates
        /// start at Basic.DateNull.
        /// </summary>
        public int CustomerID = Basic.IDNull;
        public string Contact = string.Empty;
        public string Phone = string.Empty;
        public string Fax = string.Empty;
        public int BillToID = Basic.IDNull;
        public string BillToAttn = string.Empty;
        public string BillToAddress = string.Empty;
        public string BillToCity = string.Empty;
        public string BillToState = string.Empty;
        public string BillToZip = string.Empty;
        public string BillToCountry = string.Empty;
        public bool SyncBillToAddress = true;
        /// <summary>
        /// The initializer is replaced by 1 (Draft) in InitializeFields. Save writes whatever is
        /// here, SaveConvertedContractID writes 2, Reactivate and SetToCopyMode set 1 again, and
        /// Load reads the stored value.
        /// </summary>
        public int QContractStatusID = Basic.IDNull;//Draft by default
        /// <summary>
        /// Load reads both sub-status IDs, but Save does not write them, so changing them in memory
        /// has no effect on the stored row through this class.
        /// </summary>
        public int QContractErrorStatusID = Basic.IDNull;
        public int QContractWarningStatusID = Basic.IDNull;
        public string Notes = "";
        /// <summary>
        /// Private so that changes go through ContractCodeID, whose setter also drops the cached
        /// ContractCode object.
        /// </summary>
        private int _lContractCodeID = Basic.IDNull;
        public int BillCodeID = Basic.IDNull;
        public int TaxCodeID = Basic.IDNull;
        public int TaxExemptCodeID = Basic.IDNull;
        public int BillGroupID = Basic.IDNull;
        /// <summary>
        /// The constructor replaces both dates: StartDate with the server date and ExpDate with one
        /// year later. Save writes StartDate with addDate and ExpDate with addZNDate.
        /// </summary>
        public DateTime StartDate = Basic.DateNull;
        public DateTime ExpDate = Basic.DateNull;
        /// <summary>
        /// Together with BaseBillingCycleID this decides BaseBillingIsSetup; ConvertToContract
        /// copies it into the new contract's BaseLastBillingDate and derives the next base billing
        /// date from it by one cycle.
        /// </summary>
        public DateTime BaseStartBillingDate = Basic.DateNull;
        public int BaseBillingCycleID = Basic.IDNull;

        /// <summary>
        /// Neither this date nor BaseAccrualCycleID is read by Load or written by Save here;
        /// BaseAccrualCycleID only drives the BaseAccrualCycle cache.
        /// </summary>
        public DateTime BaseNextAccrualDate = Basic.DateNull;
        public int BaseAccrualCycleID = Basic.IDNull;

        public currency BaseRate = 0;
        /// <summary>
        /// Becomes OverageLastBillingDate on conversion and is also the base date from which each
        /// copied meter group with its own overage cycle gets its next overage billing date.
        /// </summary>
        public DateTime OverageStartBillingDate = Basic.DateNull;
        public int OverageBillingCycleID = Basic.IDNull;
        public string LeaseSchedule = string.Empty;
        public string PONumber = string.Empty;
        /// <summary>
        /// The constructor overrides this initializer with 2, so a new quote starts at 2; Load then
        /// replaces it with the stored value.
        /// </summary>
        public int MiscChargeTaxFlagID = 1;
        public bool MiscChargeBillingEnabled = true;
        public string MiscChargeDescription = string.Empty;
        public double MiscChargeQuantity = 1;
        public int MiscChargeGLID = Basic.IDNull;
        public int MiscChargeDeptID = Basic.IDNull;
        /// <summary>
        /// ConvertToContract casts this value straight to MiscChargeBillWiths for the misc charge
        /// line, so it has to stay within that enum's values.
        /// </summary>
        public int MiscChargeBillCycleFlag = 1;
        public string Remarks = string.Empty;
        public int RenewalCycleID = Basic.IDNull;
        public int BranchID = Basic.IDNull;
        public int DivisionID = Basic.IDNull;
        public int BalanceSheetGroupID = Basic.IDNull;
        public int TermID = Basic.IDNull;
        public int SalesRepID = Basic.IDNull;
        public int ReportGroupID = Basic.IDNull;
        public int ServiceHourCodeID = Basic.IDNull;
        public int ContractAdjCodeID = Basic.IDNull;
        public int MiscChargeCodeID = Basic.IDNull;
        public int OvgBillToID = Basic.IDNull;
        public string OvgBillToAttn = string.Empty;
        public string OvgBillToAddress = string.Empty;
        public string OvgBillToCity = string.Empty;
        public string OvgBillToState = string.Empty;
        public string OvgBillToZip = string.Empty;
        public string OvgBillToCountry = string.Empty;
        public bool SyncOvgBillToAddress = true;
        public int OvgBillToTermID = Basic.IDNull;
        public int OvgBillToChargeMethodID = Basic.IDNull;
        public int OvgBillToChargeAccountID = Basic.IDNull;
        public int OvgBillToTaxCodeID = Basic.IDNull;
        public int OvgBillToTaxExemptCodeID = Basic.IDNull;
        public int OvgBillToReportDefinitionGroupID = Basic.IDNull;

        /// <summary>
        /// Load sets this back to true, and PooledUsageLimit to false, when asked for a new
        /// contract, so a reused instance does not carry values from an earlier load.
        /// </summary>
        public bool EnableAgentUsageAlert = true;

        /// <summary>
        /// The fields from here on have no initializer. The constructor sets Bill, Taxable,
        /// Renewable, BaseRatePeriod, BaseRatePeriodType and MiscChargeTaxFlag; the rest keep their
        /// type defaults until Load or Import runs.
        /// </summary>
        public bool Bill;
        public bool Taxable;
        /// <summary>
        /// When this or OvgBillToUseIndividualTaxCodes is set, each detail keeps its own TaxCodeID.
        /// Save writes it, IsReadyForConversionToContract fills it per location and
        /// ConvertToContract copies it; otherwise Save stores 0 for the detail tax code.
        /// </summary>
        public bool UseIndividualTaxCodes;
        public bool BaseArrears;
        public int BasePreBillingNoDays;
        public int BasePreBillingNoMonths;
        public bool SumIndividualBaseRates;
        /// <summary>
        /// Must be at least 1 before conversion; the error chosen when it is not depends on whether
        /// BaseRatePeriodType is Month.
        /// </summary>
        public int BaseRatePeriod;
        public CoSCContract.enumBaseRatePeriodType BaseRatePeriodType;
        public bool GroupInvoices;
        public int MiscChargeTaxFlag;
        public double MiscChargeRate;
        /// <summary>
        /// ConvertToContract turns this flag into the misc charge's Recurring or OneTime frequency.
        /// BillFrequencyID is loaded and saved, but that conversion does not use it.
        /// </summary>
        public bool MiscContinuous;
        public MiscChargeBillFrequencies BillFrequencyID;
        public bool Renewable;
        public int JobID;
        public bool UseAlternateOvgBillTo;
        public bool OvgBillToTaxable;
        public bool OvgBillToUseIndividualTaxCodes;
        public bool AllowMeterEstimation;
        public bool PooledUsageLimit;
        #endregion
        #region Other
        private int _lTempContractID = Basic.IDNull;	// For when the contract hasn't been saved yet, necessary to save meters
        private int _lContactID = Basic.IDNull;		// May want to store and read later, so set the member instead of the properties
        private int _lChargeMethodID = Basic.IDNull;
        private int _lChargeAccountID = Basic.IDNull;
        private DateTime _dInitLoadDate = Basic.DateNull;	// If we have to load the account number we have to save the initial load date
        private string _sOneTimeRemark = string.Empty;
        #endregion
        #endregion

        #region Properties
        public int ContractCodeID
        {
            get { return _lContractCodeID; }
            // Only a real change clears the cached _oQContractCode, so the next ContractCode read
            // reloads it for the new ID; assigning the same ID keeps the loaded object.
            set { if (value != _lContractCodeID) { _oQContractCode = null; _lContractCodeID = value; } }
        }

        public bool Billed
        {
            get { return _bBilled; }
        }

        /// <summary>
        /// Determines if the location is part of the Contract Customer branch
        /// </summary>
        /// <param name="iContractCustomerID"></param>
        /// <param name="iLocationID"></param>
        /// <returns></returns>
        public bool IsValidLocation(int iContractCustomerID, int iLocationID)
        {
            // Create a potentially empty list of contract-valid locations
            if (_colValidLocations == null)
                _colValidLocations = new List<int>();
            // Element 0 of the cache holds the customer it was built for, and a call for any other
            // customer clears the list so it is rebuilt below. Example: after a call for customer
            // 100 with child locations 101 and 102 the list is [100, 101, 102]; a later call for
            // customer 200 empties it and starts again.
            if (_colValidLocations.Count > 0 && _colValidLocations[0] != iContractCustomerID)
                _colValidLocations.Clear();

            // The list is empty then we have to generate the values
            if (_colValidLocations.Count == 0)
            {
                // Enter the billTo in the first position
                _colValidLocations.Add(iContractCustomerID);

                // Retrieve the desired database records
                SQLString oSQL = new SQLString();
                // Child locations are customers whose LocationID points at the contract customer;
                // the parent row itself is excluded because it already sits at index 0.
                oSQL.Append("SELECT CustomerID FROM ARCustomers WHERE LocationID = [@ParentCustomerID] "
                                 + "AND CustomerID <> [@ParentCustomerID]");
                oSQL.addID("@ParentCustomerID", iContractCustomerID);

                Results oRs = null;
                // If the query fails, the list keeps only the customer and, being no longer empty,
                // is not queried again for that customer on later calls. The Results object is
                // closed either way.
                if (Connection.ExecuteSQLStringWithRs(oSQL, out oRs))
                {
                    // Add the locations to the list
                    while (oRs.HasMoreRecords())
                    {
                        // Each child customer is appended after the parent, so the later Exists
                        // check accepts the contract customer itself as well as any of its
                        // locations, for example 100, 101 or 102 in the case above.
                        _colValidLocations.Add(oRs.FieldValueID("CustomerID"));
                        oRs.MoveNext();
                    }
                }
                Connection.CloseResults(oRs);
            }

            // Return whether this location ID is in the list
            return _colValidLocations.Exists(iLocationID.Equals);
        }
        #region BulkCreationMode
        /// <summary>
        /// When true, Save skips the dbo.SC_QContractUpdateSubStatuses call it otherwise makes
        /// after committing. IsReadyForConversionToContract takes its own bulk flag as a parameter
        /// and does not read this property.
        /// </summary>
        public bool InBulkCreationMode
        {
            get { return _inBulkCreationMode; }
            set { _inBulkCreationMode = value; }
        }
        #endregion
        #region Links

        public int ChargeMethodID
        {
            get { return _lChargeMethodID; }
            set { _lChargeMethodID = value; }
        }

        public int ChargeAccountID
        {
            get { return _lChargeAccountID; }
            set { _lChargeAccountID = value; }
        }
        #endregion

        /// <summary>
        /// ConvertToContract copies this remark and, when it is not empty, also sets
        /// PrintOneTimeRemark on the new contract.
        /// </summary>
        public string OneTimeRemark
        {
            get { return _sOneTimeRemark; }
            set { _sOneTimeRemark = value; }
        }

        /// <summary>
        /// Reading this property creates an empty collection on first use. Code that needs to know
        /// whether groups were ever loaded, such as Save and HasOverageMeterGroups, therefore tests
        /// _oQContractMeterGroups directly.
        /// </summary>
        public CoSCQContractMeterGroups ContractMeterGroups
        {
            get
            {
                if (_oQContractMeterGroups == null)
                    _oQContractMeterGroups = new CoSCQContractMeterGroups();
                return _oQContractMeterGroups;
            }
        }

        #region DB fields

        /// <summary>
        /// Returns a blank CoSCContractCode without touching the database when the code ID is not
        /// positive; otherwise it loads the code once and keeps it until ContractCodeID changes.
        /// ConvertToContract reads BaseDistributionCodeID from it.
        /// </summary>
        public CoSCContractCode ContractCode
        {
            get
            {
                if (_oQContractCode == null)
                {
                    _oQContractCode = new CoSCContractCode();

                    if (_lContractCodeID > 0)
                        _oQContractCode.Load(_lContractCodeID, true);
                }

                return _oQContractCode;
            }
        }

        #endregion

        /// <summary>
        /// Static, so one CoGLAcctProtection loaded for the SCContracts.MiscChargeGLID column is
        /// shared by every instance. The finalizer of any instance sets it to null, which forces a
        /// reload on the next read.
        /// </summary>
        public static Core.CoGLAcctProtection AcctProtection_MiscChargeGLID
        {
            get
            {
                if (_objAcctProtection_MiscChargeGLID == null)
                {
                    _objAcctProtection_MiscChargeGLID = new Core.CoGLAcctProtection();
                    _objAcctProtection_MiscChargeGLID.Load("SCContracts", "MiscChargeGLID");
                }

                return _objAcctProtection_MiscChargeGLID;
            }
        }

        #endregion
        #region Public properties
        /// <summary>
        /// Save does not consult this flag; it decides which details to write from each detail's
        /// own IsDirty and ID.
        /// </summary>
        public bool IsDirty
        {
            get { return _bIsDirty; }
            set { _bIsDirty = value; }
        }

        /// <summary>
        /// Created empty on first use. Details.AllMeters holds the meters of every detail, and both
        /// details and meter groups reach their meters through entries in their Meters lists that
        /// index AllMeters.
        /// </summary>
        public CoSCQContractDetails Details
        {
            get
            {
                if (_objDetails == null)
                    _objDetails = new CoSCQContractDetails();
                return _objDetails;
            }
        }
        #endregion

        #region ICoObject Members

        /// <summary>
        /// Same value as ID. Save compares it with Basic.IDNull to choose between UPDATE and
        /// INSERT, and IsReadyForConversionToContract compares it with Save's return value.
        /// </summary>
        public int QContractID
        {
            get { return _iQContractID; }
        }

        #endregion
        #region ICoCode Members

        public int ID	// for ICoCode
        {
            get { return _iQContractID; }
        }

        /// <summary>
        /// Returns ContractNumber, which turns a null or empty number into an empty string.
        /// </summary>
        public string TextID
        {
            get { return ContractNumber; }
        }

        public string Description
        {
            get { return _sDescription; }
            set { _sDescription = value; }
        }
        #endregion

        #region Links

        public int ContactID
        {
            get { return _lContactID; }
            set { _lContactID = value; }
        }
        #endregion

        #region Cycle Classes

        /// <summary>
        /// Reloads only when OverageBillingCycleID differs from the cached cycle's ID, so repeated
        /// reads reuse one object; a non-positive ID returns null. ValidateMeterGroupOverageCycles
        /// and ConvertToContract both read it.
        /// </summary>
        public CoSCBillingCycle OverageBillingCycle
        {
            get
            {
                CoSCBillingCycle objResult = null;

                if (OverageBillingCycleID > 0)
                {
                    if (_oOverageCycle == null)
                    {
                        _oOverageCycle = new CoSCBillingCycle();
                        _oOverageCycle.Load(OverageBillingCycleID);
                    }
                    else if (_oOverageCycle.ID != OverageBillingCycleID)
                    {
                        _oOverageCycle = null;

                        _oOverageCycle = new CoSCBillingCycle();
                        _oOverageCycle.Load(OverageBillingCycleID);
                    }
                    objResult = _oOverageCycle;
                }
                else
                {
                    if (_oOverageCycle != null)
                        objResult = null;
                }

                return objResult;
            }
        }

        /// <summary>
        /// Same caching rule as OverageBillingCycle, except that a non-positive RenewalCycleID also
        /// drops the cached object.
        /// </summary>
        public CoSCBillingCycle RenewalCycle
        {
            get
            {
                CoSCBillingCycle objResult = null;

                if (RenewalCycleID > 0)
                {
                    if (_oRenewalCycle == null)
                    {
                        _oRenewalCycle = new CoSCBillingCycle();
                        _oRenewalCycle.Load(RenewalCycleID);
                    }
                    else if (_oRenewalCycle.ID != RenewalCycleID)
                    {
                        _oRenewalCycle = null;

                        _oRenewalCycle = new CoSCBillingCycle();
                        _oRenewalCycle.Load(RenewalCycleID);
                    }
                    objResult = _oRenewalCycle;
                }
                else
                {
                    if (_oRenewalCycle != null)
                        _oRenewalCycle = null;
                }

                return objResult;
            }
        }

        /// <summary>
        /// Cached as above. ConvertToContract uses it to compute the next base billing date and to
        /// measure the cycle length for the accrual threshold.
        /// </summary>
        public CoSCBillingCycle BaseBillingCycle
        {
            get
            {
                CoSCBillingCycle objResult = null;

                if (BaseBillingCycleID > 0)
                {
                    if (_oBaseBillingCycle == null)
                    {
                        _oBaseBillingCycle = new CoSCBillingCycle();
                        _oBaseBillingCycle.Load(BaseBillingCycleID);
                    }
                    else if (_oBaseBillingCycle.ID != BaseBillingCycleID)
                    {
                        _oBaseBillingCycle = null;

                        _oBaseBillingCycle = new CoSCBillingCycle();
                        _oBaseBillingCycle.Load(BaseBillingCycleID);
                    }
                    objResult = _oBaseBillingCycle;
                }
                else
                {
                    if (_oBaseBillingCycle != null)
                        _oBaseBillingCycle = null;
                }

                return objResult;
            }
        }

        /// <summary>
        /// Cached the same way from BaseAccrualCycleID, which neither Load nor Save touches in this
        /// class.
        /// </summary>
        public CoSCBillingCycle BaseAccrualCycle
        {
            get
            {
                CoSCBillingCycle objResult = null;

                if (BaseAccrualCycleID > 0)
                {
                    if (_oBaseAccrualCycle == null)
                    {
                        _oBaseAccrualCycle = new CoSCBillingCycle();
                        _oBaseAccrualCycle.Load(BaseAccrualCycleID);
                    }
                    else if (_oBaseAccrualCycle.ID != BaseAccrualCycleID)
                    {
                        _oBaseAccrualCycle = null;

                        _oBaseAccrualCycle = new CoSCBillingCycle();
                        _oBaseAccrualCycle.Load(BaseAccrualCycleID);
                    }

                    objResult = _oBaseAccrualCycle;
                }
                else
                {
                    if (_oBaseAccrualCycle != null)
                        _oBaseAccrualCycle = null;
                }

                return objResult;
            }
        }

        #endregion

        #region Data access
        public void Clear()
        {
        }

        /// <summary>
        /// Delegates to Details.Create. Save writes a detail whose QContractDetailID is 0 even when
        /// it is not marked dirty, so nothing more is needed to have it inserted.
        /// </summary>
        public CoSCQContractDetail CreateContractDetail()
        {
            return Details.Create();
        }

        /// <summary>
        /// Fills the object from the SC_QContract_Load procedure, whose result sets must arrive as
        /// header, details, meter groups, then meters. Each NextResults call advances to the next
        /// set, so a missing set stops the loads after it. If ExecuteCommandWithRs reports failure,
        /// the fields keep their previous values.
        /// </summary>
        public void Load(int iQContractID)
        {
            Results oRs = null;

            // A new contract has nothing to load
            if (iQContractID == Basic.IDNull)
            {
                // A new contract gets ID 0 rather than Basic.IDNull. The two flags are reset so a
                // reused instance does not keep values from an earlier load.
                _iQContractID = 0;
                EnableAgentUsageAlert = true;
                PooledUsageLimit = false;
                return;
            }

            Command oCommand = new Command();
            oCommand.SetProcedure("SC_QContract_Load");
            oCommand.AddInt("@vi_QContractID", iQContractID);
            if (Connection.ExecuteCommandWithRs(oCommand, out oRs))
            {
                _iQContractID = oRs.FieldValueInt("QContractID");
                CustomerID = oRs.FieldValueInt("CustomerID");
                _sContractNumber = oRs.NZFieldValueString("ContractNumber");
                _sDescription = oRs.FieldValueString("Description");
                ContactID = oRs.NZFieldValueInt("ContactID");
                Contact = oRs.FieldValueString("Contact");
                Phone = oRs.FieldValueString("Phone");
                Fax = oRs.FieldValueString("Fax");
                BillToID = oRs.NZFieldValueInt("BillToID");
                BillToAttn = oRs.FieldValueString("BillToAttn");
                BillToAddress = oRs.FieldValueString("BillToAddress");
                BillToCity = oRs.FieldValueString("BillToCity");
                BillToState = oRs.FieldValueString("BillToState");
                BillToZip = oRs.FieldValueString("BillToZip");
                BillToCountry = oRs.FieldValueString("BillToCountry");
                SyncBillToAddress = oRs.FieldValueBool("SyncBillToAddress");
                Bill = oRs.FieldValueBool("Bill");
                UseAlternateOvgBillTo = oRs.FieldValueBool("UseAlternateOvgBillTo");
                OvgBillToID = oRs.NZFieldValueInt("OvgBillToID");
                OvgBillToAttn = oRs.FieldValueString("OvgBillToAttn");
                OvgBillToAddress = oRs.FieldValueString("OvgBillToAddress");
                OvgBillToCity = oRs.FieldValueString("OvgBillToCity");
                OvgBillToState = oRs.FieldValueString("OvgBillToState");
                OvgBillToZip = oRs.FieldValueString("OvgBillToZip");
                OvgBillToCountry = oRs.FieldValueString("OvgBillToCountry");
                SyncOvgBillToAddress = oRs.FieldValueBool("SyncOvgBillToAddress");
                OvgBillToTermID = oRs.NZFieldValueInt("OvgBillToTermID");
                OvgBillToChargeAccountID = oRs.NZFieldValueInt("OvgBillToChargeAccountID");
                OvgBillToChargeMethodID = oRs.NZFieldValueInt("OvgBillToChargeMethodID");
                OvgBillToTaxable = oRs.FieldValueBool("OvgBillToTaxable");
                OvgBillToTaxCodeID = oRs.NZFieldValueInt("OvgBillToTaxCodeID");
                OvgBillToTaxExemptCodeID = oRs.NZFieldValueInt("OvgBillToTaxExemptCodeID");
                OvgBillToUseIndividualTaxCodes = oRs.FieldValueBool("OvgBillToUseIndividualTaxCodes");
                OvgBillToReportDefinitionGroupID = oRs.NZFieldValueInt("OvgBillToReportDefinitionGroupID");
                AllowMeterEstimation = oRs.FieldValueBool("AllowMeterEstimation");
                // Assigned through the property rather than the field, so a cached ContractCode
                // from before the load is discarded when the ID differs.
                ContractCodeID = oRs.NZFieldValueInt("ContractCodeID");
                BillCodeID = oRs.NZFieldValueInt("BillCodeID");
                TaxCodeID = oRs.NZFieldValueInt("TaxCodeID");
                Taxable = oRs.FieldValueBool("Taxable");
                TaxExemptCodeID = oRs.NZFieldValueInt("TaxExemptCodeID");
                UseIndividualTaxCodes = oRs.FieldValueBool("UseIndividualTaxCodes");
                BillGroupID = oRs.NZFieldValueInt("BillGroupID");
                StartDate = oRs.FieldValueDateTime("StartDate");
                ExpDate = oRs.NZFieldValueDateTime("ExpDate");
                BaseStartBillingDate = oRs.NZFieldValueDateTime("BaseStartBillingDate");
                BaseBillingCycleID = oRs.NZFieldValueInt("BaseBillingCycleID");
                BaseArrears = oRs.FieldValueBool("BaseArrears");
                SumIndividualBaseRates = oRs.FieldValueBool("SumIndividualBaseRates");
                BaseRate = oRs.FieldValueCurrency("BaseRate");
                BaseRatePeriod = oRs.FieldValueInt("BaseRatePeriod");
                // The stored integer is cast straight to the enum, so values outside its members
                // are kept as they are rather than rejected.
                BaseRatePeriodType = (CoSCContract.enumBaseRatePeriodType)oRs.FieldValueInt("BaseRatePeriodType");
                BasePreBillingNoDays = oRs.FieldValueInt("BasePreBillingNoDays");
                BasePreBillingNoMonths = oRs.FieldValueInt("BasePreBillingNoMonths");
                OverageStartBillingDate = oRs.NZFieldValueDateTime("OverageStartBillingDate");
                OverageBillingCycleID = oRs.NZFieldValueInt("OverageBillingCycleID");
                LeaseSchedule = oRs.NZFieldValueString("LeaseSchedule");
                GroupInvoices = oRs.FieldValueBool("GroupInvoices");
                PONumber = ConvertNull.Zns(oRs.FieldValueString("PONumber"));
                MiscChargeCodeID = oRs.NZFieldValueInt("MiscChargeCodeID");
                MiscChargeDescription = ConvertNull.Zns(oRs.FieldValueString("MiscChargeDescription"));
                MiscChargeQuantity = oRs.NZFieldValueDouble("MiscChargeQuantity");
                MiscChargeRate = oRs.NZFieldValueDouble("MiscChargeRate");
                MiscChargeTaxFlagID = oRs.NZFieldValueInt("MiscChargeTaxFlagID");
                MiscChargeTaxFlag = oRs.NZFieldValueInt("MiscChargeTaxFlag");
                MiscChargeGLID = oRs.NZFieldValueInt("MiscChargeGLID");
                MiscChargeDeptID = oRs.NZFieldValueInt("MiscChargeDeptID");
                // The table column is BillingEnabled; it maps to MiscChargeBillingEnabled here and
                // in Save.
                MiscChargeBillingEnabled = oRs.NZFieldValueBool("BillingEnabled");
                MiscChargeBillCycleFlag = oRs.FieldValueInt("MiscChargeBillCycleFlag");
                MiscContinuous = oRs.FieldValueBool("MiscContinuous");
                BillFrequencyID = (MiscChargeBillFrequencies)oRs.NZFieldValueInt("BillFrequencyID");
                Remarks = ConvertNull.Zns(oRs.FieldValueString("Remarks"));
                Renewable = oRs.FieldValueBool("Renewable");
                RenewalCycleID = oRs.NZFieldValueInt("RenewalCycleID");
                BranchID = oRs.NZFieldValueInt("BranchID");
                DivisionID = oRs.NZFieldValueInt("DivisionID");
                TermID = oRs.NZFieldValueInt("TermID");
                SalesRepID = oRs.NZFieldValueInt("SalesRepID");
                // The column ReportDefinitionGroupID maps to the ReportGroupID field here and in
                // Save.
                ReportGroupID = oRs.NZFieldValueInt("ReportDefinitionGroupID");
                JobID = oRs.NZFieldValueInt("JobID");
                ChargeAccountID = oRs.NZFieldValueInt("ChargeAccountID");
                ChargeMethodID = oRs.NZFieldValueInt("ChargeMethodID");
                EnableAgentUsageAlert = oRs.FieldValueBool("EnableAgentUsageAlert");
                PooledUsageLimit = oRs.FieldValueBool("PooledUsageLimit");
                ServiceHourCodeID = oRs.NZFieldValueInt("ServiceHourCodeID");
                MiscChargeCodeID = oRs.NZFieldValueInt("MiscChargeCodeID");
                ContractAdjCodeID = oRs.NZFieldValueInt("ContractAdjCodeID");
                Notes = oRs.FieldValueString("Notes");
                QContractStatusID = oRs.FieldValueInt("QContractStatusID");
                QContractErrorStatusID = oRs.FieldValueInt("QContractErrorStatusID");
                QContractWarningStatusID = oRs.FieldValueInt("QContractWarningStatusID");
                OneTimeRemark = oRs.FieldValueString("OneTimeRemark");

                if (oRs.NextResults())
                    Details.Load(oRs);

                if (oRs.NextResults())
                    ContractMeterGroups.Load(oRs);

                // Meters are read last and receive this contract, after the details and meter
                // groups they belong to are already in memory.
                if (oRs.NextResults())
                    Details.AllMeters.Load(oRs, this);

                Connection.CloseResults(oRs);
            }
        }

        public string ContractNumber
        {
            get
            {
                // Null and empty both come back as an empty string, so callers of ContractNumber
                // and TextID never get null; the setter stores the value as given, null included.
                if (_sContractNumber == null || _sContractNumber.Length <= 0)
                    return "";
                return _sContractNumber;
            }
            set { _sContractNumber = value; }
        }

        /// <summary>
        /// Marks this quote as converted by storing the new contract's ID and status 2, then runs
        /// dbo.SC_QContractUpdateSubStatuses inside the same transaction, so a failure there also
        /// rolls back the status change. The procedure's failure is wrapped in an
        /// ApplicationException, with the original as inner exception, before the outer catch rolls
        /// back and reissues it.
        /// </summary>
        public void SaveConvertedContractID(int iContractID)
        {
            bool bTransStarted = false;
            try
            {
                Connection.BeginTrans("CoSCQContractSaveSCQContracts", ref bTransStarted);

                SQLStatement oStatement = new SQLStatement();
                oStatement.Reset("SCQContracts");
                oStatement.addInt("ContractID", iContractID);
                oStatement.addInt("QContractStatusID", 2);	// Converted Status
                oStatement.addString("UpdatorID", Common.AppUserName);
                oStatement.addPreparedString("LastUpdate", "GETDATE()");
                oStatement.Where.Append("QContractID = [@QContractID]");
                oStatement.Where.addInt("@QContractID", QContractID);
                Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Update, false);

                try
                {
                    Command oCommand = new Command();
                    oCommand.SetProcedure("dbo.SC_QContractUpdateSubStatuses");
                    Connection.ExecuteCommand(oCommand);
                }
                catch (Exception exSubStatus)
                {
                    throw new ApplicationException("Failed to update sub-status values: " + exSubStatus.Message, exSubStatus);
                }

                Connection.CommitTrans("CoSCQContractSaveSCQContracts", ref bTransStarted);
            }
            catch (Exception ex)
            {
                Connection.RollbackTrans("CoSCQContractSaveSCQContracts", bTransStarted);
                DG.Exceptions.Utils.ReissueException(ex);
            }
        }

        /// <summary>
        /// Reverses a conversion: ContractID is written through addZNInt with Basic.IDNull and the
        /// status returns to 1 (Draft). Unlike SaveConvertedContractID, it does not run the
        /// sub-status procedure. It returns true after the commit; the false return is reached only
        /// if ReissueException returns instead of throwing.
        /// </summary>
        public bool Reactivate()
        {
            bool bTransStarted = false;
            try
            {
                Connection.BeginTrans("CoSCQContractSaveSCQContracts", ref bTransStarted);

                SQLStatement oStatement = new SQLStatement();
                oStatement.Reset("SCQContracts");
                oStatement.addZNInt("ContractID", Basic.IDNull);
                oStatement.addInt("QContractStatusID", 1);	// Draft Status
                oStatement.addString("UpdatorID", Common.AppUserName);
                oStatement.addPreparedString("LastUpdate", "GETDATE()");
                oStatement.Where.Append("QContractID = [@QContractID]");
                oStatement.Where.addInt("@QContractID", QContractID);
                Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Update, false);

                Connection.CommitTrans("CoSCQContractSaveSCQContracts", ref bTransStarted);
                return true;
            }
            catch (Exception ex)
            {
                Connection.RollbackTrans("CoSCQContractSaveSCQContracts", bTransStarted);
                DG.Exceptions.Utils.ReissueException(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes the header, then the details, meter groups and meters in one transaction, and
        /// returns the header ID: the existing one on update, the new one on insert. Details record
        /// the new IDs in QContractDetailID_Temp and EquipmentID_Temp, and meter groups and meters
        /// carry their own _Temp fields. After the commit those markers are cleared; on failure
        /// they show which in-memory IDs to put back, so a retry inserts the same rows again.
        /// </summary>
        public int Save()
        {
            int iResult = 0;
            bool bTransStarted = false;
            SQLStatement oStatement = null;
            SQLString oSQL = null;
            int iSavedID = Basic.IDNull;

            try
            {
                // Add rights are checked for an unsaved quote and Edit rights otherwise; the check
                // runs before the transaction is opened.
                if (_iQContractID == Basic.IDNull)
                    Core.CheckRights("SCQContracts", Core.CO_RIGHTS_ENUM.Add);
                else
                    Core.CheckRights("SCQContracts", Core.CO_RIGHTS_ENUM.Edit);

                oSQL = new SQLString();
                Connection.BeginTrans("CoSCQContractSaveSCQContracts", ref bTransStarted);

                #region Contract header
                // The same SQLStatement is reset and reused for every table below, so each block
                // must call Reset before adding its own columns and where clause.
                oStatement = new SQLStatement();
                oStatement.Reset("SCQContracts");
                oStatement.addInt("CustomerID", CustomerID);
                oStatement.addString("ContractNumber", _sContractNumber);
                oStatement.addString("Description", _sDescription);
                oStatement.addZNInt("ContactID", ContactID);
                oStatement.addString("Contact", Contact);
                oStatement.addString("Phone", Phone);
                oStatement.addString("Fax", Fax);
                oStatement.addZNInt("BillToID", BillToID);
                oStatement.addString("BillToAttn", BillToAttn);
                oStatement.addString("BillToAddress", BillToAddress);
                oStatement.addString("BillToCity", BillToCity);
                oStatement.addString("BillToState", BillToState);
                oStatement.addString("BillToZip", BillToZip);
                oStatement.addString("BillToCountry", BillToCountry);
                oStatement.addBool("SyncBillToAddress", SyncBillToAddress);
                oStatement.addBool("UseAlternateOvgBillTo", UseAlternateOvgBillTo);
                oStatement.addBool("Bill", Bill);
                oStatement.addZNInt("OvgBillToID", OvgBillToID);
                oStatement.addString("OvgBillToAttn", OvgBillToAttn);
                oStatement.addString("OvgBillToAddress", OvgBillToAddress);
                oStatement.addString("OvgBillToCity", OvgBillToCity);
                oStatement.addString("OvgBillToState", OvgBillToState);
                oStatement.addString("OvgBillToZip", OvgBillToZip);
                oStatement.addString("OvgBillToCountry", OvgBillToCountry);
                oStatement.addBool("SyncOvgBillToAddress", SyncOvgBillToAddress);
                oStatement.addZNInt("OvgBillToTermID", OvgBillToTermID);
                oStatement.addZNInt("OvgBillToChargeMethodID", OvgBillToChargeMethodID);
                oStatement.addZNInt("OvgBillToChargeAccountID", OvgBillToChargeAccountID);
                oStatement.addBool("OvgBillToTaxable", OvgBillToTaxable);
                oStatement.addZNInt("OvgBillToTaxCodeID", OvgBillToTaxCodeID);
                oStatement.addZNInt("OvgBillToTaxExemptCodeID", OvgBillToTaxExemptCodeID);
                oStatement.addBool("OvgBillToUseIndividualTaxCodes", OvgBillToUseIndividualTaxCodes);
                oStatement.addZNInt("OvgBillToReportDefinitionGroupID", OvgBillToReportDefinitionGroupID);
                oStatement.addBool("AllowMeterEstimation", AllowMeterEstimation);
                oStatement.addZNInt("ContractCodeID", ContractCodeID);
                oStatement.addZNInt("BillCodeID", BillCodeID);
                oStatement.addZNInt("TaxCodeID", TaxCodeID);
                oStatement.addBool("Taxable", Taxable);
                oStatement.addZNInt("TaxExemptCodeID", TaxExemptCodeID);
                oStatement.addBool("UseIndividualTaxCodes", UseIndividualTaxCodes);
                oStatement.addZNInt("BillGroupID", BillGroupID);
                oStatement.addDate("StartDate", StartDate);
                oStatement.addZNDate("ExpDate", ExpDate);
                oStatement.addZNDate("BaseStartBillingDate", BaseStartBillingDate);
                oStatement.addZNInt("BaseBillingCycleID", BaseBillingCycleID);
                oStatement.addBool("BaseArrears", BaseArrears);
                oStatement.addBool("SumIndividualBaseRates", SumIndividualBaseRates);
                oStatement.addCurrency("BaseRate", BaseRate);
                oStatement.addInt("BaseRatePeriod", BaseRatePeriod);
                oStatement.addInt("BaseRatePeriodType", (int)BaseRatePeriodType);
                oStatement.addInt("BasePreBillingNoDays", BasePreBillingNoDays);
                oStatement.addInt("BasePreBillingNoMonths", BasePreBillingNoMonths);
                oStatement.addZNDate("OverageStartBillingDate", OverageStartBillingDate);
                oStatement.addZNInt("OverageBillingCycleID", OverageBillingCycleID);
                oStatement.addString("LeaseSchedule", LeaseSchedule);
                oStatement.addBool("GroupInvoices", GroupInvoices);
                oStatement.addString("PONumber", PONumber);
                oStatement.addInt("MiscChargeTaxFlagID", MiscChargeTaxFlagID);
                oStatement.addInt("MiscChargeTaxFlag", MiscChargeTaxFlag);
                oStatement.addBool("BillingEnabled", MiscChargeBillingEnabled);
                oStatement.addInt("MiscChargeBillCycleFlag", MiscChargeBillCycleFlag);
                oStatement.addString("MiscChargeDescription", MiscChargeDescription);
                oStatement.addDouble("MiscChargeQuantity", MiscChargeQuantity);
                oStatement.addDouble("MiscChargeRate", MiscChargeRate);
                oStatement.addZNInt("MiscChargeGLID", MiscChargeGLID);
                oStatement.addZNInt("MiscChargeDeptID", MiscChargeDeptID);
                oStatement.addBool("MiscContinuous", MiscContinuous);
                oStatement.addInt("BillFrequencyID", (int)BillFrequencyID);
                oStatement.addString("Remarks", Remarks);
                oStatement.addBool("Renewable", Renewable);
                oStatement.addZNInt("RenewalCycleID", RenewalCycleID);
                oStatement.addZNInt("BranchID", BranchID);
                oStatement.addZNInt("DivisionID", DivisionID);
                oStatement.addZNInt("TermID", TermID);
                oStatement.addZNInt("SalesRepID", SalesRepID);
                oStatement.addZNInt("ReportDefinitionGroupID", ReportGroupID);
                oStatement.addZNInt("JobID", JobID);
                oStatement.addZNInt("ServiceHourCodeID", ServiceHourCodeID);
                oStatement.addZNInt("MiscChargeCodeID", MiscChargeCodeID);
                oStatement.addZNInt("ChargeMethodID", ChargeMethodID);
                oStatement.addZNInt("ChargeAccountID", ChargeAccountID);
                oStatement.addBool("PooledUsageLimit", PooledUsageLimit);
                oStatement.addBool("EnableAgentUsageAlert", EnableAgentUsageAlert);
                oStatement.addZNInt("ContractAdjCodeID", ContractAdjCodeID);
                oStatement.addString("OneTimeRemark", OneTimeRemark);
                oStatement.addInt("QContractStatusID", QContractStatusID);
                oStatement.addString("Notes", Notes);
                oStatement.addString("UpdatorID", Common.AppUserName);
                oStatement.addPreparedString("LastUpdate", "GETDATE()");

                // Update when the quote already has an ID, with iSavedID staying the current ID.
                // Otherwise the insert returns the new key, which the detail rows and the meter
                // group and meter saves below use as their QContractID.
                if (QContractID > Basic.IDNull)
                {
                    iSavedID = _iQContractID;
                    oStatement.Where.Append("QContractID = [@QContractID]");
                    oStatement.Where.addInt("@QContractID", QContractID);
                    Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Update, false);
                }
                else
                {
                    // Creator fields are written only on insert, so an update keeps the original
                    // creator and creation time.
                    oStatement.addString("CreatorID", Common.AppUserName);
                    oStatement.addPreparedString("CreateDate", "GETDATE()");
                    iSavedID = Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Insert);
                }
                #endregion

                #region Details
                for (int i = 0; i < Details.Count; i++)
                {
                    // A detail is written when it is dirty or has never been saved (ID 0) and is
                    // not deleted. Deleted details with an ID other than Basic.IDNull are removed
                    // in the else branch, and any other deleted detail is skipped.
                    if ((Details[i].IsDirty || Details[i].QContractDetailID == 0) && !Details[i].Deleted)
                    {
                        Details[i].Saving = true;

                        // Create the new equipment record first
                        if (Details[i].CreateEquipOnSave)
                        {
                            // A detail remark first becomes an SCContractDetailNotes row. The new
                            // note's key, and NoteFlag 1, are set on the equipment before it is
                            // saved so that the equipment row refers to the note.
                            if (Details[i].Remarks.Length > 0)
                            {
                                int iNoteID = 0;
                                oStatement.Reset("SCContractDetailNotes");
                                oStatement.addString("Note", Details[i].Remarks);
                                oStatement.addString("CreatorID", Common.AppUserName);
                                oStatement.addString("UpdatorID", Common.AppUserName);
                                oStatement.addPreparedString("CreateDate", "GetDate()");
                                oStatement.addPreparedString("LastUpdate", "GetDate()");
                                iNoteID = Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Insert, true);
                                Details[i].Equipment.NoteID = iNoteID;
                                Details[i].Equipment.NoteFlag = 1;
                            }

                            // The number is read back from the equipment after its Save, so
                            // whatever number the equipment holds after saving becomes the
                            // detail's number; the catch block resets it to (Next) if the
                            // transaction fails.
                            Details[i].Equipment.EquipmentNumber = Details[i].EquipmentNumber;
                            Details[i].EquipmentID_Temp = Basic.IDNull;
                            // EquipmentID_Temp marks equipment created in this save. It decides
                            // which ID the detail row stores, keeps the location sync below from
                            // running, and tells the catch block which equipment to reset.
                            Details[i].EquipmentID_Temp = Details[i].Equipment.Save();
                            Details[i].EquipmentID = Details[i].EquipmentID_Temp;
                            Details[i].EquipmentNumber = Details[i].Equipment.EquipmentNumber;
                            // Called once the equipment has its new ID, passing the detail and its
                            // index in the list.
                            Details.ReSyncEquipmentMeters(Details[i], this, i);
                        }

                        oStatement.Reset("SCQContractDetails");
                        oStatement.addInt("QContractID", iSavedID);
                        if (Details[i].EquipmentID_Temp != Basic.IDNull)
                            oStatement.addZNInt("EquipmentID", Details[i].EquipmentID_Temp);
                        else
                            oStatement.addZNInt("EquipmentID", Details[i].EquipmentID);
                        oStatement.addInt("EquipmentSourceMethod", Details[i].EquipmentSourceMethod);
                        oStatement.addString("EquipmentNumber", Details[i].EquipmentNumber);
                        oStatement.addInt("EquipmentInstance", Details[i].EquipmentInstance);
                        oStatement.addString("SerialNumber", Details[i].SerialNumber);
                        oStatement.addZNInt("ItemID", Details[i].ItemID);
                        oStatement.addString("Item", Details[i].Item);
                        oStatement.addZNInt("MakeID", Details[i].MakeID);
                        oStatement.addString("Make", Details[i].Make);
                        oStatement.addZNInt("ModelID", Details[i].ModelID);
                        oStatement.addString("Model", Details[i].Model);
                        oStatement.addDouble("Quantity", Details[i].Quantity);
                        oStatement.addCurrency("UnitBaseRate", Details[i].UnitBaseRate);
                        // BaseRate is cast through double to currency and rounded with
                        // Numeric.RoundCurrency before it is stored, while UnitBaseRate is stored
                        // as it is.
                        oStatement.addCurrency("BaseRate", Numeric.RoundCurrency((currency)(double)Details[i].BaseRate));
                        oStatement.addZNDate("StartDate", Details[i].StartDate);
                        oStatement.addZNDate("BillStartDate", Details[i].BillStartDate);
                        oStatement.addZNInt("LocationID", Details[i].LocationID);
                        oStatement.addString("LocationNumber", Details[i].LocationNumber);
                        oStatement.addString("Location", Details[i].Location);
                        oStatement.addBool("SyncLocationAddress", Details[i].SyncLocationAddress);
                        oStatement.addString("Address", Details[i].Address);
                        oStatement.addString("City", Details[i].City);
                        oStatement.addString("State", Details[i].State);
                        oStatement.addString("Zip", Details[i].Zip);
                        oStatement.addString("Country", Details[i].Country);
                        // The detail tax code is stored only when individual tax codes are enabled
                        // on either bill-to; otherwise 0 is passed.
                        oStatement.addZNInt("TaxCodeID", (UseIndividualTaxCodes || OvgBillToUseIndividualTaxCodes) ? Details[i].TaxCodeID : 0);
                        oStatement.addString("Remarks", Details[i].Remarks);
                        oStatement.addString("IPAddress", Details[i].IPAddress);
                        oStatement.addString("MACAddress", Details[i].MACAddress);
                        oStatement.addZNInt("BillCodeID", Details[i].BillCodeID);
                        oStatement.addZNInt("BaseDistributionCodeID", Details[i].BaseDistributionCodeID);
                        oStatement.addZNInt("DivisionID", Details[i].DivisionID);
                        oStatement.addZNInt("BranchID", Details[i].BranchID);
                        oStatement.addZNInt("BalanceSheetGroupID", Details[i].BalanceSheetGroupID);
                        oStatement.addZNInt("ServiceHourCodeID", Details[i].ServiceHourCodeID);
                        oStatement.addString("UpdatorID", Common.AppUserName);
                        oStatement.addString("ConfigQuoteName", Details[i].ConfigQuoteName);
                        oStatement.addString("SONumber", Details[i].SONumber);
                        oStatement.addString("InvoiceNumber", Details[i].InvoiceNumber);
                        oStatement.addZNInt("ConfigQuoteDetailID", Details[i].ConfigQuoteDetailID);
                        oStatement.addZNInt("SODetailBinID", Details[i].SODetailBinID);
                        oStatement.addZNInt("FulfillDetailBinID", Details[i].FulfillDetailBinID);
                        oStatement.addPreparedString("LastUpdate", "GETDATE()");

                        // An existing detail is updated by both the quote ID and its own ID. A new
                        // one is inserted with CreatorID and CreateDate, and its key goes into
                        // both QContractDetailID and QContractDetailID_Temp so that a failed
                        // commit can undo it.
                        if (Details[i].QContractDetailID > 0)
                        {
                            oStatement.Where.Append("QContractID = [@QContractID] AND QContractDetailID = [@QContractDetailID]");
                            oStatement.Where.addInt("@QContractID", QContractID);
                            oStatement.Where.addInt("@QContractDetailID", Details[i].QContractDetailID);
                            Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Update, false);
                        }
                        else
                        {
                            oStatement.addString("CreatorID", Common.AppUserName);
                            oStatement.addPreparedString("CreateDate", "GETDATE()");
                            Details[i].QContractDetailID_Temp = Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Insert, true);
                            Details[i].QContractDetailID = Details[i].QContractDetailID_Temp;
                        }

                        // Keep the location of existing equipment in sync
                        if (Details[i].Location != Details[i].LocationOrig
                            && Details[i].EquipmentID != Basic.IDNull
                            && Details[i].EquipmentID_Temp == Basic.IDNull)
                        {
                            // Runs only for equipment that existed before this save and whose
                            // Location text changed from LocationOrig; equipment created in this
                            // save is excluded through EquipmentID_Temp.
                            oStatement.Reset("SCEquipments");
                            oStatement.addString("Location", Details[i].Location);
                            oStatement.Where.Append("EquipmentID = [@EquipmentID]");
                            oStatement.Where.addInt("@EquipmentID", Details[i].EquipmentID);
                            Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Update, false);
                        }
                    }
                    else if (Details[i].Deleted && Details[i].QContractDetailID != Basic.IDNull)
                    {
                        // Both statements run in one batch: the detail's meters first, then the
                        // detail row, so no meter row is left referring to a removed detail.
                        oSQL.Reset();
                        oSQL.Append("DELETE FROM SCQContractDetailMeters WHERE QContractDetailID = [@QContractDetailID] \r\n DELETE FROM SCQContractDetails WHERE QContractDetailID = [@QContractDetailID] \r\n");
                        oSQL.addInt("@QContractDetailID", Details[i].QContractDetailID);
                        Connection.ExecuteSQLString(oSQL);
                    }
                }
                #endregion

                // Meter groups are saved only if the collection was ever created, which avoids
                // creating an empty one just to save it. The meters are saved last, after the
                // details and groups, under the same header ID.
                if (_oQContractMeterGroups != null)
                    _oQContractMeterGroups.Save(iSavedID);

                Details.AllMeters.Save(iSavedID);

                _lTempContractID = iSavedID;
                iResult = iSavedID;
                oStatement = null;
                oSQL = null;

                Connection.CommitTrans("CoSCQContractSaveSCQContracts", ref bTransStarted);
                // The object's own ID is replaced only after CommitTrans succeeds, so a failure
                // before this point leaves the quote looking unsaved in memory.
                _iQContractID = iSavedID;

                // The saved IDs are final now
                for (int i = 0; i < Details.Count; i++)
                {
                    // With the commit done, clearing every _Temp marker means a later failed save
                    // no longer treats these rows as new and will not wipe their IDs.
                    if (Details[i].QContractDetailID_Temp != Basic.IDNull)
                        Details[i].QContractDetailID_Temp = Basic.IDNull;
                    if (Details[i].EquipmentID_Temp != Basic.IDNull)
                        Details[i].EquipmentID_Temp = Basic.IDNull;
                }
                // Reading ContractMeterGroups here creates the collection if it was never loaded,
                // in which case the loop has nothing to do.
                for (int i = 0; i < ContractMeterGroups.Count; i++)
                {
                    if (ContractMeterGroups[i].QContractMeterGroupID_Temp != Basic.IDNull)
                        ContractMeterGroups[i].QContractMeterGroupID_Temp = Basic.IDNull;
                }
                for (int i = 0; i < Details.AllMeters.Count; i++)
                {
                    if (Details.AllMeters[i].QContractDetailMeterID_Temp != Basic.IDNull)
                        Details.AllMeters[i].QContractDetailMeterID_Temp = Basic.IDNull;
                }

                // The sub-status procedure runs after the commit, outside the transaction, and is
                // skipped in bulk creation mode. A failure is wrapped and reaches the outer catch,
                // where the already cleared _Temp markers leave every ID untouched.
                if (!_inBulkCreationMode)
                {
                    try
                    {
                        Command oCommand = new Command();
                        oCommand.SetProcedure("dbo.SC_QContractUpdateSubStatuses");
                        Connection.ExecuteCommand(oCommand);
                    }
                    catch (Exception exSubStatus)
                    {
                        throw new ApplicationException("Failed to update sub-status values: " + exSubStatus.Message, exSubStatus);
                    }
                }
            }
            catch (Exception ex)
            {
                // Undo the IDs that were assigned during the failed save
                for (int i = 0; i < Details.Count; i++)
                {
                    // Only rows whose _Temp marker is still set were inserted by the failed
                    // transaction, so only those lose their IDs; rows that existed before keep
                    // theirs.
                    if (Details[i].QContractDetailID_Temp != Basic.IDNull)
                    {
                        Details[i].QContractDetailID_Temp = Basic.IDNull;
                        Details[i].QContractDetailID = Basic.IDNull;
                    }
                    // Equipment created in this save is reset to the (Next) number and has its ID
                    // cleared with IDReset, unless the detail has since been marked deleted.
                    if (Details[i].EquipmentID_Temp != Basic.IDNull && !Details[i].Deleted)
                    {
                        Details[i].EquipmentID_Temp = Basic.IDNull;
                        Details[i].EquipmentNumber = "(Next)";
                        Details[i].Equipment.IDReset();
                    }
                }
                for (int i = 0; i < ContractMeterGroups.Count; i++)
                {
                    if (ContractMeterGroups[i].QContractMeterGroupID_Temp != Basic.IDNull)
                    {
                        ContractMeterGroups[i].ID = Basic.IDNull;
                        ContractMeterGroups[i].QContractMeterGroupID_Temp = Basic.IDNull;
                    }
                }
                for (int i = 0; i < Details.AllMeters.Count; i++)
                {
                    if (Details.AllMeters[i].QContractDetailMeterID_Temp != Basic.IDNull)
                    {
                        Details.AllMeters[i].QContractDetailMeterID = Basic.IDNull;
                        Details.AllMeters[i].QContractDetailMeterID_Temp = Basic.IDNull;
                    }
                }

                // The rollback follows the in-memory reset, and the exception is then handed to
                // ReissueException.
                Connection.RollbackTrans("CoSCQContractSaveSCQContracts", bTransStarted);
                DG.Exceptions.Utils.ReissueException(ex);
            }

            return iResult;
        }

        /// <summary>
        /// Returns at once for an ID of zero or less, before any rights check. Rows are removed
        /// child first in one transaction: the meter delete finds its rows through
        /// SCQContractDetails, so it has to run while the details still exist, and the header row
        /// goes last.
        /// </summary>
        public void Delete(int iQContractID)
        {
            bool bTransStarted = false;
            try
            {
                if (iQContractID <= 0)
                    return;

                Core.CheckRights("SCQContracts", Core.CO_RIGHTS_ENUM.Delete);

                SQLStatement oStatement = new SQLStatement();
                Connection.BeginTrans("SC_DeleteContract", ref bTransStarted);

                oStatement.Reset("SCQContractDetailMeters");
                oStatement.Where.Append("QContractDetailID IN (SELECT QContractDetailID FROM SCQContractDetails WHERE QContractID = [@ContractID])");
                oStatement.Where.addInt("@ContractID", iQContractID);
                Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Delete, false);

                oStatement.Reset("SCQContractMeterGroups");
                oStatement.Where.Append("QContractID = [@ContractID]");
                oStatement.Where.addInt("@ContractID", iQContractID);
                Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Delete, false);

                oStatement.Reset("SCQContractDetails");
                oStatement.Where.Append("QContractID = [@ContractID]");
                oStatement.Where.addInt("@ContractID", iQContractID);
                Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Delete, false);

                oStatement.Reset("SCQContracts");
                oStatement.Where.Append("QContractID = [@ContractID]");
                oStatement.Where.addInt("@ContractID", iQContractID);
                Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.Delete, false);

                Connection.CommitTrans("SC_DeleteContract", ref bTransStarted);
            }
            catch (Exception ex)
            {
                Connection.RollbackTrans("SC_DeleteContract", bTransStarted);
                DG.Exceptions.Utils.ReissueException(ex);
            }
        }
        #endregion

        #region Private Variables
        private int _iQContractID = Basic.IDNull;		// New contract, use (Next) for _sContractNumber

        private CoSCQContractDetails _objDetails = null;

        /// <summary>
        /// Cache for IsValidLocation: index 0 is the customer the list was built for, and the
        /// remaining entries are that customer's location customers.
        /// </summary>
        private List<int> _colValidLocations = null;
        /// <summary>
        /// Stays null until ContractMeterGroups is read, which Load and Import both do; null
        /// therefore means the groups have never been touched on this instance.
        /// </summary>
        private CoSCQContractMeterGroups _oQContractMeterGroups;

        /// <summary>
        /// Backing field for the static AcctProtection_MiscChargeGLID property, shared across all
        /// instances.
        /// </summary>
        private static Core.CoGLAcctProtection _objAcctProtection_MiscChargeGLID = null;

        private bool _bBilled = false;
        private CoSCBillingCycle _oBaseBillingCycle;
        private CoSCBillingCycle _oBaseAccrualCycle;
        private CoSCBillingCycle _oOverageCycle;
        private CoSCBillingCycle _oRenewalCycle;
        private CoSCContractCode _oQContractCode;
        private bool _bIsDirty;
        private bool _inBulkCreationMode;
        #endregion

        #region Enums

        #endregion

        #region Construction and Destruction
        /// <summary>
        /// InitializeFields runs first, so the Draft status and the one-year date range are set
        /// before the remaining defaults. BranchID comes from the default branch of the GL branches
        /// list.
        /// </summary>
        public CoSCQContract()
        {
            InitializeFields();

            BaseRatePeriod = 1;
            BaseRatePeriodType = CoSCContract.enumBaseRatePeriodType.Month;
            BranchID = CoDBUtilities.cocn.GL.Branches.DefaultBranchID; // RA-16810
            Renewable = true;
            Taxable = true;
            Bill = true;
            MiscChargeTaxFlagID = 2; // 2 = Use MiscTaxCodeID
            MiscChargeTaxFlag = 1; // 1 = Taxable
            MiscChargeBillingEnabled = true;
        }

        /// <summary>
        /// Checks to mark sure the basecycle and overage cycle times are compatible
        /// </summary>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public bool ValidateMeterGroupOverageCycles(CoSCQContractMeterGroup oContractMeterGroup
                                                       , ref string strErrorMessage)
        {
            // A group without its own overage cycle is accepted. Otherwise the contract's cycle is
            // read through OverageBillingCycle, so the contract is expected to have one. A
            // contract cycle with both days and months, or a group that reuses the contract's own
            // cycle ID, is rejected.
            if (oContractMeterGroup.OverageBillingCycleID != Basic.IDNull)
            {
                // Check whether the contract overage cycle mixes days and months or is the same as the meter group cycle
                if ((OverageBillingCycle.Days > 0 && OverageBillingCycle.NumberOfMonths() > 0)
                    || OverageBillingCycleID == oContractMeterGroup.OverageBillingCycleID)
                {
                    // All three failure paths write the same message followed by the group's name
                    // into strErrorMessage and return false.
                    strErrorMessage = Strings.MessageStringGet(ME_NAME, "ContractMeterGroupsOverageBillingCycleIsNotValid")
                                      + ":    " + oContractMeterGroup.ContractMeterGroup;
                    return false;
                }

                // Check compatibility of the cycles
                if (OverageBillingCycle.Days > 0)
                {
                    // A day-based contract cycle needs a group cycle whose days are a nonzero
                    // multiple of it. With 30 contract days, 90 passes and 45 fails, because 45 %
                    // 30 is 15.
                    if ((oContractMeterGroup.OverageBillingCycle.Days == 0)
                        || (oContractMeterGroup.OverageBillingCycle.Days % OverageBillingCycle.Days != 0))
                    {
                        strErrorMessage = Strings.MessageStringGet(ME_NAME, "ContractMeterGroupsOverageBillingCycleIsNotValid")
                                          + ":    " + oContractMeterGroup.ContractMeterGroup;
                        return false;
                    }
                }
                else
                {
                    // A month-based contract cycle uses NumberOfMonths in the same way. With 3
                    // contract months, 12 passes and 4 fails; a group cycle of 0 months fails.
                    if ((oContractMeterGroup.OverageBillingCycle.NumberOfMonths() == 0)
                        || (oContractMeterGroup.OverageBillingCycle.NumberOfMonths() % OverageBillingCycle.NumberOfMonths() != 0))
                    {
                        strErrorMessage = Strings.MessageStringGet(ME_NAME, "ContractMeterGroupsOverageBillingCycleIsNotValid")
                                          + ":    " + oContractMeterGroup.ContractMeterGroup;
                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// StartDate comes from the server clock through General.GetServerDate, and ExpDate is one
        /// year later through AddYears.
        /// </summary>
        private void InitializeFields()
        {
            _iQContractID = Basic.IDNull;
            QContractStatusID = 1;	// Draft Status
            StartDate = General.GetServerDate();
            ExpDate = StartDate.AddYears(1);
        }
        #endregion

        /// <summary>
        /// Determines if the *whole* equipment list is valid for conversion.
        /// Returns: true if there is no error, False if there are errors in the list. Whatever is in sError is returned.
        /// </summary> 
        public bool IsReadyForConversionToContract(bool forBulkCreationMode, bool expirationExpected, StringBuilder errors, StringBuilder warnings)
        {
            // Set whenever a check below fills in a missing value: a tax code, a balance sheet
            // group or new equipment. If it ends true and no errors were found, the quote is saved
            // before returning.
            bool bContractIsDirty = false;

            // Initialize
            if (errors.Length > 0)
                errors.Remove(0, errors.Length);
            // Both buffers are emptied first, so on return they hold only this run's messages.
            if (warnings.Length > 0)
                warnings.Remove(0, warnings.Length);

            // There is no point in looking at the details in Bulk Creation mode if one is about to Reset SO/SI IDs
            // but for the very first detail!!
            #region Equipment List
            if (forBulkCreationMode)
            {
                bool bDetailHasReferenceToSourceTransaction = false;

                // In bulk mode one non-deleted detail linked to a sales order bin or a quote
                // detail is enough. The loop stops at the first one, and the resulting error skips
                // the whole per-detail check below.
                for (int i = 0; i < Details.Count && !bDetailHasReferenceToSourceTransaction; i++)
                {
                    if (!Details[i].Deleted)
                    {
                        if (Details[i].SODetailBinID != Basic.IDNull || Details[i].ConfigQuoteDetailID != Basic.IDNull)
                            bDetailHasReferenceToSourceTransaction = true;
                    }
                }

                if (bDetailHasReferenceToSourceTransaction)
                    errors.Append(Strings.MessageStringGet(ME_NAME, "SCQAtLeastOneDetailEquipmentRecordContainsPoteniallyUnresolvedSourceTransactionLinks"
                                                              , QContractID.ToString()));
            }
            // The per-detail checks run only when the bulk check found nothing.
            if (errors.Length == 0)
            {
                #region Details Loop
                // Check Entire list first because if we reset the detail ID's AFTER this validation, it is too late to catch database errors.
                Dictionary<string, int> dictionaryOfMetersWithoutMeterGroups = new Dictionary<string, int>();
                for (int i = 0; i < Details.Count; i++)
                {
                    CoSCQContractDetail oContractDetail = Details[i];
                    if (!oContractDetail.Deleted)
                    {
                        // Each failing detail appends the same general message, so the text can
                        // repeat once per bad detail. Warnings never affect the return value.
                        if (oContractDetail.GetStatus(false, this) != "")
                            errors.Append(Strings.StringGet(ME_NAME, "AllEquipmentMustValidateBeforeProceeding"));
                        if (oContractDetail.GetWarnings(this).Length > 0)
                            warnings.Append(Environment.NewLine + Strings.StringGet(ME_NAME, "WarningsExistOnEquipment"));

                        #region Tax Code for each customer
                        // With individual tax codes, a detail takes the tax code of the first
                        // earlier detail at the same LocationID, or else the location customer's
                        // code from the database. Either way the contract is marked dirty so the
                        // values are saved.
                        if (UseIndividualTaxCodes || OvgBillToUseIndividualTaxCodes)
                        {
                            bool bCustomerTaxCodeIsSet = false;

                            // Cycle through the earlier records to see if any of them are the same as this one
                            for (int j = 0; j < i; j++)
                                if (Details[j].LocationID == oContractDetail.LocationID)
                                {
                                    oContractDetail.TaxCodeID = Details[j].TaxCodeID;
                                    oContractDetail.TaxCode = Details[j].TaxCode;
                                    bContractIsDirty = true;
                                    bCustomerTaxCodeIsSet = true;
                                    break;
                                }

                            // If we haven't found a match yet then we have to look it up from the database
                            if (!bCustomerTaxCodeIsSet)
                            {
                                // Load the tax code for the contract detail customer id
                                SQLString sSQL = new SQLString();
                                // The inner join returns no row when the location customer has no
                                // tax code. That leaves bCustomerTaxCodeIsSet false and adds the
                                // missing-tax-code error below.
                                sSQL.Append("SELECT tc.TaxCodeID,");
                                sSQL.Append("         tc.Description ");
                                sSQL.Append("FROM ARCustomers c");
                                sSQL.Append(" INNER JOIN ShTaxCodes tc ON tc.TaxCodeID = c.TaxCodeID");
                                sSQL.Append(" WHERE c.CustomerID = [@CustomerID]");
                                sSQL.addID("@CustomerID", oContractDetail.LocationID);

                                Results oRs = null;
                                if (Connection.ExecuteSQLStringWithRs(sSQL, out oRs))
                                {
                                    oContractDetail.TaxCodeID = oRs.NZFieldValueID("TaxCodeID");
                                    oContractDetail.TaxCode = oRs.NZFieldValueString("Description");

                                    bContractIsDirty = true;
                                    bCustomerTaxCodeIsSet = true;
                                }
                                Connection.CloseResults(oRs);
                            }

                            // If still nothing then the customer does not have a tax code
                            if (!bCustomerTaxCodeIsSet)
                                errors.Append(Environment.NewLine + Strings.MessageStringGet(ME_NAME
                                                                                , "CustomerXXIsMissingATaxCode"
                                                                                , Details[i].LocationNumber + "-" + Details[i].LocationName));
                        }
                        #endregion
                        #region Meter reading validation
                        // The first non-deleted meter with a reading date sets the reference
                        // reading date and override billing date; every later meter of the same
                        // detail that differs in either one adds a mismatch error.
                        DateTime dtFirstMeterReadingDate = Basic.DateNull;
                        DateTime dtFirstOverrideReadingDate = Basic.DateNull;
                        bool bMeterWarningExists = false;
                        for (int j = 0; j < oContractDetail.Meters.Count; j++)
                        {
                            CoSCQContractDetailMeter oContractMeter = Details.AllMeters[oContractDetail.Meters[j]];

                            // Get the expected monthly count here, since it is quicker to do it here than in the meters class
                            if (oContractMeter.QContractMeterGroupIndex == DG.Utils.Consts.INDEX_INVALID)
                            {
                                // Meters without a meter group are counted per MeterType across
                                // all details for the warning built after the loop. Example: two
                                // ungrouped meters of type A on one detail and one on another give
                                // A = 3.
                                int iExpectedMonthlyCount = 0;
                                string sMeterType = oContractMeter.MeterType;
                                if (dictionaryOfMetersWithoutMeterGroups.ContainsKey(sMeterType))
                                {
                                    iExpectedMonthlyCount = dictionaryOfMetersWithoutMeterGroups[sMeterType];
                                    iExpectedMonthlyCount++;
                                    dictionaryOfMetersWithoutMeterGroups[sMeterType] = iExpectedMonthlyCount;
                                }
                                else
                                {
                                    iExpectedMonthlyCount++;
                                    dictionaryOfMetersWithoutMeterGroups.Add(sMeterType, iExpectedMonthlyCount);
                                }
                            }

                            // Get meter warnings
                            if (oContractMeter.GetWarnings(this).Length > 0)
                                bMeterWarningExists = true;

                            // Compare the first date to every other date
                            if (!oContractMeter.Deleted && oContractMeter.ReadingDate != Basic.DateNull)
                            {
                                if (dtFirstMeterReadingDate != Basic.DateNull)
                                {
                                    // Example: meters read on the same day but with different
                                    // override billing dates still count as mismatching.
                                    if (oContractMeter.ReadingDate != dtFirstMeterReadingDate
                                        || oContractMeter.OverrideBillingDate != dtFirstOverrideReadingDate)
                                        errors.Append(Environment.NewLine + Strings.StringGet(ME_NAME, "TheMetersOnEquipmentHaveMismatchingMeterReadingDates"
                                                                                , Ops.None
                                                                                , oContractDetail.EquipmentNumber + "-" + oContractDetail.SerialNumber));
                                }
                                else
                                {
                                    // Initialize the first date
                                    dtFirstMeterReadingDate = oContractMeter.ReadingDate;
                                    dtFirstOverrideReadingDate = oContractMeter.OverrideBillingDate;
                                }
                            }
                            oContractMeter = null;
                        }
                        if (bMeterWarningExists)
                            warnings.Append(Environment.NewLine + Strings.StringGet(ME_NAME, "WarningsExistOnMeters"));

                        // Make sure that all the required readings are set up
                        CoMTMeterReadingGroup oMeterReadingGroup = new CoSCContractDetail()
                                                                      {
                                                                          EquipmentID = oContractDetail.EquipmentID
                                                                      }.GetStartMeterReadingGroup();

                        // A throwaway CoSCContractDetail that holds only the equipment ID supplied
                        // the start meter reading group above. The quote's readings are copied
                        // into that group and counted so that its own validation can be reused.
                        int iMeterReadingCount = 0;
                        for (int j = 0; j < oContractDetail.Meters.Count; j++)
                        {
                            CoSCQContractDetailMeter oContractMeter = Details.AllMeters[oContractDetail.Meters[j]];

                            // Only meters that have a reading date and whose MeterID exists in the
                            // group are copied; the group's reading and override dates end up as
                            // those of the last matching meter.
                            if (oContractMeter.ReadingDate != Basic.DateNull && oMeterReadingGroup != null)
                            {
                                CoMTMeterReading oMeterReading = oMeterReadingGroup.GetMeterReadingByMeterID(oContractMeter.MeterID);
                                if (oMeterReading != null)
                                {
                                    oMeterReadingGroup.ReadingDate = oContractMeter.ReadingDate;
                                    oMeterReadingGroup.OverrideBillingDate = oContractMeter.OverrideBillingDate;
                                    oMeterReading.Display = oContractMeter.MeterDisplay;
                                    oMeterReading.IsEstimate = oContractMeter.ReadingIsEstimate;
                                    iMeterReadingCount++;
                                }
                                oMeterReading = null;
                            }
                            oContractMeter = null;
                        }

                        // If meter readings exist then validate that all meters have readings
                        if (oMeterReadingGroup != null && iMeterReadingCount > 0)
                        {
                            // Validation is skipped when no reading was copied, so equipment
                            // without start readings passes. Otherwise every reading must validate
                            // and the group's required readings must be present.
                            string message = "";
                            if (!oMeterReadingGroup.AreAllReadingsValidated(ref message))
                                errors.Append(Environment.NewLine + oContractDetail.EquipmentNumberForGUI + "\r\n" + message);
                            else if (!oMeterReadingGroup.RequirementsAreMet)
                                errors.Append(Environment.NewLine + oContractDetail.EquipmentNumberForGUI + ": Not all required meter readings are set.");
                        }
                        oMeterReadingGroup = null;
                        #endregion
                    }

                    #region Check for Duplicate Equipment
                    // Each detail is compared only with the details after it, so a repeated
                    // EquipmentID is reported from its earlier occurrence.
                    for (int j = i + 1; j < Details.Count; j++)
                    {
                        if (Details[j].EquipmentID == oContractDetail.EquipmentID)
                        {
                            errors.Append(Environment.NewLine + oContractDetail.EquipmentNumberForGUI + ": This equipment number is duplicated.");
                            break;
                        }
                    }
                    #endregion
                    oContractDetail = null;
                }

                // Detail list warnings
                if (dictionaryOfMetersWithoutMeterGroups.Count > 0)
                {
                    // Builds text such as " A - (3) B - (1)" from the counts, with no decimals,
                    // and appends it after the warning header.
                    StringBuilder sbTemp = new StringBuilder();
                    foreach (string sKey in new List<string>(dictionaryOfMetersWithoutMeterGroups.Keys))
                    {
                        sbTemp.Append(" " + sKey + " - (" + Format.DoubleToString(dictionaryOfMetersWithoutMeterGroups[sKey], 0) + ")");
                    }
                    warnings.Append(Environment.NewLine + Strings.StringGet(ME_NAME, "SCQTheFollowingNumberOfMetersByMeterTypeAreNotAssociatedToMeterGroups"
                                                                  , Ops.NoReplace) + sbTemp.ToString());
                }
                dictionaryOfMetersWithoutMeterGroups.Clear();
                dictionaryOfMetersWithoutMeterGroups = null;

                #endregion
            }
            #endregion

            #region Meter Group List
            // Meter group checks run even when the detail checks already failed, so their messages
            // go into the same buffers.
            for (int i = 0; i < this.ContractMeterGroups.Count; i++)
            {
                CoSCQContractMeterGroup oContractMeterGroup = this.ContractMeterGroups[i];
                if (!oContractMeterGroup.Deleted)
                {
                    if (oContractMeterGroup.GetStatus(this) != "")
                        errors.Append(Environment.NewLine + Strings.StringGet(ME_NAME, "AllMeterGroupsMustValidateBeforeProceeding"));
                    if (oContractMeterGroup.GetWarnings(this).Length > 0)
                        warnings.Append(Environment.NewLine + Strings.StringGet(ME_NAME, "WarningsExistOnMeterGroups"));
                }
                oContractMeterGroup = null;
            }
            #endregion

            #region Balance Sheet Group
            // Defaults are filled only while no error exists. With multiple balance sheet groups
            // the group is looked up from branch and division, and a failed lookup appends the
            // text returned in sGroupName; otherwise the main group is used. Save does not write
            // the header BalanceSheetGroupID, so this default reaches ConvertToContract only
            // through the in-memory value.
            if (errors.Length == 0)	// No values should be set at this point, but we want to save time if they are
                if (BalanceSheetGroupID == Basic.IDNull)
                {
                    // Try to default the balance sheet from the CoA
                    if (CoConnection.Instance.GL.BalanceSheetGroups.ShowMultipleBalanceSheetGroups)
                    {
                        string sGroupName = "";
                        BalanceSheetGroupID = CoConnection.Instance.GL.BalanceSheetGroups.GetBalanceSheetGroupID(BranchID, DivisionID, ref sGroupName);
                        if(BalanceSheetGroupID == Basic.IDNull)
                            errors.Append(Environment.NewLine + sGroupName);
                    }
                    else // Use the main
                    {
                        BalanceSheetGroupID = CoConnection.Instance.GL.BalanceSheetGroups.MainBalanceSheetGroupID;
                    }

                    bContractIsDirty = true;
                }

            // Do the same for the equipment
            if(errors.Length == 0)
                for (int i = 0; i < Details.Count; i++)
                {
                    // Details get the same defaulting from their own branch and division, and each
                    // failure message is prefixed with the equipment number.
                    CoSCQContractDetail oContractDetail = Details[i];
                    if (oContractDetail.BalanceSheetGroupID == Basic.IDNull)
                    {
                        if (CoConnection.Instance.GL.BalanceSheetGroups.ShowMultipleBalanceSheetGroups)
                        {
                            string sGroupName = "";
                            oContractDetail.BalanceSheetGroupID = CoConnection.Instance.GL.BalanceSheetGroups.GetBalanceSheetGroupID(oContractDetail.BranchID, oContractDetail.DivisionID, ref sGroupName);
                            if(oContractDetail.BalanceSheetGroupID == Basic.IDNull)
                                errors.Append(Environment.NewLine + oContractDetail.EquipmentNumberForGUI + " " + sGroupName);
                        }
                        else // Use the main
                        {
                            oContractDetail.BalanceSheetGroupID = CoConnection.Instance.GL.BalanceSheetGroups.MainBalanceSheetGroupID;
                        }
                        bContractIsDirty = true;
                    }
                    oContractDetail = null;
                }
            #endregion

            #region Base Rate Period
            // Example: BaseRatePeriod 0 with type Month gives the one-month message; with any
            // other type, the one-day message.
            if (errors.Length == 0)
                if (BaseRatePeriod < 1)
                {
                    if (BaseRatePeriodType == CoSCContract.enumBaseRatePeriodType.Month)
                        errors.Append(Environment.NewLine + Strings.MessageStringGet(ME_NAME, "TheBaseRatePeriodMustBeAtLeastOneMonth"));
                    else
                        errors.Append(Environment.NewLine + Strings.MessageStringGet(ME_NAME, "TheBaseRatePeriodMustBeAtLeastDay"));
                }
            #endregion

            #region Equipment Records
            if (errors.Length == 0)
            {
                // validate equipment changes
                bool bNewEquipment = false;
                // Every detail without equipment is marked CreateEquipOnSave and dirty, so the
                // Save at the end creates its equipment record.
                // PrepareAndValidateNewEquipmentForSave fills those records in first.
                for (int i = 0; i < Details.Count; i++)
                {
                    CoSCQContractDetail oContractDetail = Details[i];
                    if (oContractDetail.EquipmentID == Basic.IDNull)
                    {
                        oContractDetail.CreateEquipOnSave = true;
                        oContractDetail.IsDirty = true;
                        bNewEquipment = true;
                    }
                }
                if (bNewEquipment)
                {
                    string sMessage = "";
                    if (PrepareAndValidateNewEquipmentForSave(ref sMessage))
                        bContractIsDirty = true;
                    else
                        errors.Append(Environment.NewLine + sMessage);
                }
            }
            #endregion

            // Save runs only when no error exists and something was filled in. For a quote that
            // already has an ID, a successful Save returns that same ID, so any other result adds
            // an error.
            if (errors.Length == 0 & bContractIsDirty)
                if (Save() != QContractID)
                    errors.Append(Strings.MessageStringGet(ME_NAME, "SCQFailedToSaveChangesMadeInVerificationForConversion"));

            return (errors.Length == 0);
        }

        /// <summary>
        /// Builds a new CoSCContract in memory from this quote and saves nothing. Equipment IDs,
        /// tax codes and balance sheet groups are read as they stand, and
        /// IsReadyForConversionToContract is what fills them in. Non-deleted details with their
        /// meters and non-deleted meter groups are copied, and billing dates are derived from the
        /// configured cycles.
        /// </summary>
        public CoSCContract ConvertToContract(ref string sErrorMessage)
        {
            // Transfer contract info
            CoSCContract contract = new CoSCContract();

            contract.CustomerID = CustomerID;
            contract.ContactID = ContactID;
            contract.Contact = this.Contact;
            contract.Phone = this.Phone;
            contract.Fax = this.Fax;
            contract.BillToID = this.BillToID;
            #region Contract Number
            // An empty number leaves the major part as (Next). A number whose third-to-last
            // character is '-' is split there, so "AB100-02" gives major "AB100" and minor "02";
            // anything else becomes the major part whole. A stored (Next), in any letter case, is
            // not copied.
            if (_sContractNumber == null ||_sContractNumber.Length == 0)
            {
                contract.ContractMajor = "(Next)";
            }
            else
            {
                if (_sContractNumber.ToUpper() != "(NEXT)")
                {
                    if (_sContractNumber[_sContractNumber.Length - 3] == '-')
                    {
                        contract.ContractMajor = _sContractNumber.Substring(0, _sContractNumber.Length - 3);
                        contract.ContractMinor = _sContractNumber.Substring(_sContractNumber.Length - 2);
                    }
                    else
                    {
                        contract.ContractMajor = _sContractNumber;
                    }
                }
            }
            #endregion

            contract.BillToAttn = this.BillToAttn;
            contract.BillToAddress = this.BillToAddress;
            contract.BillToCity = this.BillToCity;
            contract.BillToState = this.BillToState;
            contract.BillToZip = this.BillToZip;
            contract.BillToCountry = this.BillToCountry;
            contract.SyncBillToAddress = this.SyncBillToAddress;
            contract.Bill = this.Bill;
            contract.UseAlternateOvgBillTo = this.UseAlternateOvgBillTo;
            contract.OvgBillToID = this.OvgBillToID;
            contract.OvgBillToAttn = this.OvgBillToAttn;
            contract.OvgBillToAddress = this.OvgBillToAddress;
            contract.OvgBillToCity = this.OvgBillToCity;
            contract.OvgBillToState = this.OvgBillToState;
            contract.OvgBillToZip = this.OvgBillToZip;
            contract.OvgBillToCountry = this.OvgBillToCountry;
            contract.SyncOvgBillToAddress = this.SyncOvgBillToAddress;
            contract.OvgBillToTermID = this.OvgBillToTermID;
            contract.OvgBillToChargeAccountID = OvgBillToChargeAccountID;
            contract.OvgBillToChargeMethodID = this.OvgBillToChargeMethodID;
            contract.OvgBillToTaxable = this.OvgBillToTaxable;
            contract.OvgBillToTaxCodeID = OvgBillToTaxCodeID;
            contract.OvgBillToTaxExemptCodeID = OvgBillToTaxExemptCodeID;
            contract.OvgBillToUseIndividualTaxCodes = this.OvgBillToUseIndividualTaxCodes;
            contract.OvgBillToReportDefinitionGroupID = this.OvgBillToReportDefinitionGroupID;
            contract.AllowMeterEstimation = this.AllowMeterEstimation;
            contract.ContractCodeID = ContractCodeID;
            contract.BaseDistributionCodeID = ContractCode.BaseDistributionCodeID; // RA-22012 Default from Contract Code
            contract.BillCodeID = BillCodeID;
            contract.TaxCodeID = TaxCodeID;
            contract.Taxable = this.Taxable;
            contract.TaxExemptCodeID = TaxExemptCodeID;
            contract.UseIndividualTaxCodes = this.UseIndividualTaxCodes;
            contract.BillGroupID = BillGroupID;
            contract.StartDate = StartDate;
            contract.ExpDate = ExpDate;
            contract.ExpDateInitial = ExpDate;	// So later, when it comes time to save, it doesn't look like it has changed
            contract.ReportDefinitionGroupID = ReportGroupID;

            contract.BaseBillingCycleID = BaseBillingCycleID;
            contract.BaseLastBillingDate = BaseStartBillingDate;
            // The next base billing date is one base cycle after BaseStartBillingDate.
            if (BaseBillingCycleID != Basic.IDNull) //Assumes BaseLastBillingDate, BaseBillingCycleID are set
            {
                contract.BaseNextBillingDate = BaseBillingCycle.AddCycle(contract.BaseLastBillingDate);

                // Accrual is switched on when the registry threshold is not negative and the base
                // cycle's length in months exceeds it, counting years as 12 months and days as
                // days / 31. Example: with threshold 6, a yearly cycle gives 12 > 6 and accrual is
                // on, while a quarterly cycle gives 3 and Accrual is false. A negative threshold
                // always turns accrual off.
                if (CoDBUtilities.ClientRegistry.SCAccrueBaseGreaterOrEqualXMonths >= 0
                    && BaseBillingCycle.Months + BaseBillingCycle.Years * 12 + BaseBillingCycle.Days / 31.0 
                                  > CoDBUtilities.ClientRegistry.SCAccrueBaseGreaterOrEqualXMonths)
                {
                    contract.BaseAccrualCycleID = CoDBUtilities.ClientRegistry.SCDefaultAccrualCycleID;
                    contract.Accrual = true;
                    if (contract.BaseAccrualCycleID != Basic.IDNull)
                    {
                        // With an AccrualStartDay setting above zero, the last accrual date is
                        // that day in the start date's month and year, built as month/day/year
                        // text and parsed with DateTime.Parse; otherwise the contract start date
                        // is used. The next accrual date is one accrual cycle later.
                        int iDay = Core.GetRegValueEZInt(Core.REG_SUBKEY_ENUM.SCService, "AccrualStartDay");
                        if (iDay > 0) //Assumes BaseLastBillingDate, BaseBillingCycleID are set
                            contract.BaseLastAccrualDate = DateTime.Parse(
                                contract.StartDate.Month.ToString() + "/"
                                +iDay.ToString() + "/" + contract.StartDate.Year.ToString());  
                        else
                            contract.BaseLastAccrualDate = contract.StartDate;

                        contract.BaseNextAccrualDate = contract.BaseAccrualCycle.AddCycle(contract.BaseLastAccrualDate);
                    }
                }
                else
                {
                    contract.Accrual = false;                    
                }                
            }

            contract.BaseArrears = BaseArrears;
            contract.SumIndividualBaseRates = SumIndividualBaseRates;
            contract.BaseRate = (this.BaseRate);
            contract.BaseRatePeriod = BaseRatePeriod;
            contract.BaseRatePeriodType = BaseRatePeriodType;
            contract.BasePreBillingNoDays = BasePreBillingNoDays;
            contract.BasePreBillingNoMonths = BasePreBillingNoMonths;

            contract.OverageBillingCycleID = OverageBillingCycleID;
            contract.OverageLastBillingDate = OverageStartBillingDate; //Assumes we cant set up overages without a billing date
            if (OverageBillingCycleID != Basic.IDNull)
            {
                contract.OverageNextBillingDate = OverageBillingCycle.AddCycle(contract.OverageLastBillingDate);
            }
            contract.LeaseSchedule = this.LeaseSchedule;
            contract.GroupInvoices = this.GroupInvoices;
            contract.PONumber = this.PONumber;
            contract.Remarks = this.Remarks;
            contract.Renewable = this.Renewable;
            contract.RenewalCycleID = RenewalCycleID;
            contract.BranchID = this.BranchID;
            contract.DivisionID = this.DivisionID;
            contract.BalanceSheetGroupID = this.BalanceSheetGroupID;
            contract.TermID = TermID;
            contract.SalesRepID = SalesRepID;
            contract.JobID = JobID;
            contract.ChargeAccountID = ChargeAccountID;
            contract.ChargeMethodID = ChargeMethodID;
            contract.EnableAgentUsageAlert = EnableAgentUsageAlert;
            contract.PooledUsageLimit = PooledUsageLimit;
            contract.PooledUsageLimit = PooledUsageLimit;
            contract.ServiceHourCodeID = ServiceHourCodeID;
            contract.ContractAdjCodeID = ContractAdjCodeID;
            contract.ExtendedTypeID = 1;	// 1 = Equipment details (2 = Service details, but we're strictly equipment at this time)
            contract.OneTimeRemark = OneTimeRemark;
            // A non-empty one-time remark is also flagged to print.
            if (contract.OneTimeRemark.Length != 0)
                contract.PrintOneTimeRemark = true;
            // Activated is stamped with the server date at the moment of conversion, not with the
            // quote's StartDate.
            contract.Activated = General.GetServerDate();

            // Misc charge information
            if (MiscChargeCodeID != Basic.IDNull)
            {
                // A single misc charge line is added only when a charge code is set. Its frequency
                // comes from MiscContinuous, and MiscChargeBillCycleFlag is cast directly to
                // MiscChargeBillWiths.
                CoSCMiscChargeDetail oNewItem = new CoSCMiscChargeDetail();
                oNewItem.BillFrequencyID = (MiscContinuous ? MiscChargeBillFrequencies.Recurring : MiscChargeBillFrequencies.OneTime);
                oNewItem.BillingEnabled = MiscChargeBillingEnabled;
                oNewItem.BillWithID = (MiscChargeBillWiths)MiscChargeBillCycleFlag;
                oNewItem.ChargeCodeID = MiscChargeCodeID;
                oNewItem.Description = MiscChargeDescription;
                oNewItem.Quantity = MiscChargeQuantity;
                oNewItem.Rate = MiscChargeRate;
                contract.ContractMiscCharges.Add(oNewItem);
            }

            // Transfer contract meter groups and meters records

            int iNonDeletedMeterCount = 0;
            // iNonDeletedMeterCount counts every meter copied, both the ungrouped ones here and
            // the grouped ones in the meter group loop, and is checked against
            // AllMeters.NonDeletedCount at the end.
            for (int i = 0; i < Details.Count; i++)
            {
                CoSCQContractDetail detail = Details[i];
                if (!detail.Deleted)
                {
                    #region Equipment Details
                    // Transfer Contract Details
                    CoSCContractDetail loopContractDetail = new CoSCContractDetail();
                    loopContractDetail.EquipmentID = detail.EquipmentID;
                    loopContractDetail.EquipmentNumber = detail.EquipmentNumber;

                    // An instance of 0 becomes 1; any other value is kept.
                    loopContractDetail.DetailInstance = (detail.EquipmentInstance == 0 ? 1 : detail.EquipmentInstance);
                    loopContractDetail.EquipItem = detail.Item;
                    loopContractDetail.ItemDesc = detail.ItemDesc;
                    loopContractDetail.EquipItemDesc = detail.ItemDesc;
                    loopContractDetail.Make = detail.Make;
                    loopContractDetail.Model = detail.Model;
                    loopContractDetail.SerialNumber = detail.SerialNumber;
                    loopContractDetail.BaseRate = detail.BaseRate;
                    // The detail tax code is copied only under individual tax codes, matching what
                    // Save stores.
                    if (UseIndividualTaxCodes || OvgBillToUseIndividualTaxCodes)
                        loopContractDetail.TaxCodeID = detail.TaxCodeID;
                    loopContractDetail.BillCodeID = detail.BillCodeID;
                    loopContractDetail.ServiceHourCodeID = detail.ServiceHourCodeID;
                    loopContractDetail.StartDate = detail.StartDate;
                    loopContractDetail.BillStartDate = detail.BillStartDate;
                    loopContractDetail.LocationID = detail.LocationID;
                    loopContractDetail.LocationName = detail.LocationName;
                    loopContractDetail.Address = detail.Address;
                    loopContractDetail.City = detail.City;
                    loopContractDetail.State = detail.State;
                    loopContractDetail.Zip = detail.Zip;
                    loopContractDetail.Country = detail.Country;
                    loopContractDetail.SyncLocationAddress = detail.SyncLocationAddress;
                    loopContractDetail.IPAddress = detail.IPAddress;
                    loopContractDetail.MACAddress = detail.MACAddress;
                    loopContractDetail.BranchID = detail.BranchID;
                    loopContractDetail.DivisionID = detail.DivisionID;
                    loopContractDetail.BalanceSheetGroupID = detail.BalanceSheetGroupID;
                    loopContractDetail.BaseDistributionCodeID = detail.BaseDistributionCodeID;

                    // Transfer Contract Detail Meter Records
                    CoMTMeterReadingGroup oMTRG = loopContractDetail.GetStartMeterReadingGroup();
                    int iMeterReadingCount = 0;
                    for (int j = 0; j < detail.Meters.Count; j++)
                    {
                        CoSCQContractDetailMeter qMeter = Details.AllMeters[detail.Meters[j]];
                        qMeter.NewContractDetail = loopContractDetail;	// This assignment is required for later meter group link collection assignments

                        // Add the meter to addition available meters
                        if (qMeter.QContractMeterGroupIndex == DG.Utils.Consts.INDEX_INVALID)
                        {
                            // Ungrouped meters go to the contract's AvailableMeters, with Parent
                            // pointing at that list. Grouped meters are copied later in the meter
                            // group loop, which relies on the NewContractDetail assigned just
                            // above.
                            CoSCContractDetailMeter loopContractDetailMeter = new CoSCContractDetailMeter();
                            loopContractDetailMeter.MeterID = qMeter.MeterID;
                            loopContractDetailMeter.MeterType = qMeter.MeterType;
                            loopContractDetailMeter.EquipmentID = qMeter.QContractDetail.EquipmentID;
                            loopContractDetailMeter.ContractDetail = qMeter.NewContractDetail;
                            loopContractDetailMeter.ExpectedMonthlyVolume = qMeter.ExpectedMonthlyVolume;
                            loopContractDetailMeter.Active = true;
                            loopContractDetailMeter.ActualMonthlyVolume = 0;
                            loopContractDetailMeter.Parent = (ICoDirtyable)contract.Details.AvailableMeters;	// So we can resave it if necessary
                            loopContractDetailMeter.SequentialMeter = qMeter.SequentialMeter;

                            contract.Details.AvailableMeters.Add(loopContractDetailMeter);
                            iNonDeletedMeterCount++;

                            loopContractDetailMeter = null;
                        }

                        // Save meter reading date(s)
                        if (qMeter.ReadingDate != Basic.DateNull && oMTRG != null)
                        {
                            CoMTMeterReading oMeterReading = oMTRG.GetMeterReadingByMeterID(qMeter.MeterID);
                            if (oMeterReading != null)
                            {
                                oMTRG.ReadingDate = qMeter.ReadingDate;
                                oMTRG.OverrideBillingDate = qMeter.OverrideBillingDate;
                                oMeterReading.Display = qMeter.MeterDisplay;
                                oMeterReading.IsEstimate = qMeter.ReadingIsEstimate;
                                iMeterReadingCount++;
                            }
                            oMeterReading = null;
                        }
                        qMeter = null;
                    }

                    if (oMTRG != null && iMeterReadingCount > 0)
                        loopContractDetail.StartMeterReadingDate = oMTRG.ReadingDate;
                    oMTRG = null;

                    // Add it to the contract detail list
                    contract.Details.Add(loopContractDetail);
                    loopContractDetail = null;
                    #endregion
                }
                detail = null;
            }

            // Transfer Contract Meter Groups
            for (int i = 0; i < this.ContractMeterGroups.Count; i++)
            {
                // Meter groups are copied after all details because each grouped meter needs the
                // NewContractDetail assigned in the detail loop.
                CoSCQContractMeterGroup qContractMeterGroup = this.ContractMeterGroups[i];
                if (!qContractMeterGroup.Deleted)
                {
                    #region Meter Group Details
                    CoSCContractMeterGroup loopContractMeterGroup = new CoSCContractMeterGroup();
                    loopContractMeterGroup.ContractMeterGroup = qContractMeterGroup.ContractMeterGroup;
                    loopContractMeterGroup.Description = qContractMeterGroup.Description;
                    loopContractMeterGroup.OverageMethodID = qContractMeterGroup.OverageMethodID;
                    loopContractMeterGroup.CreditRate = qContractMeterGroup.CreditRate;
                    loopContractMeterGroup.ApplyToExpiration = qContractMeterGroup.ApplyToExpiration;
                    loopContractMeterGroup.UseOverages = qContractMeterGroup.UseOverages;
                    loopContractMeterGroup.CoveredCopies = qContractMeterGroup.CoveredCopies;
                    loopContractMeterGroup.OverageDistID = qContractMeterGroup.OverageTypeID;
                    loopContractMeterGroup.BillMeterGroupBaseAmount = qContractMeterGroup.BillMeterGroupBaseAmount;
                    loopContractMeterGroup.BaseRatePerCopy = qContractMeterGroup.BaseRatePerCopy;
                    loopContractMeterGroup.RoundBaseAmountDigits = qContractMeterGroup.RoundBaseAmountDigits;
                    loopContractMeterGroup.BaseDistID = qContractMeterGroup.BaseDistID;
                    loopContractMeterGroup.OverageBillingCycleID = qContractMeterGroup.OverageBillingCycleID;
                    if (loopContractMeterGroup.OverageBillingCycleID != Basic.IDNull)
                    {
                        loopContractMeterGroup.OverageLastBillingDate = contract.OverageLastBillingDate; //Assumes we cant set up overages without a contract billing date
                        // The group's next overage date is one of the group's own cycles after the
                        // contract's overage start date.
                        loopContractMeterGroup.OverageNextBillingDate = qContractMeterGroup.OverageBillingCycle.AddCycle(contract.OverageLastBillingDate);
                    }

                    // Each group gets exactly one overage tier carrying the group's overage rate
                    // and an upper range of 2000000000; the same rate is also stored as text in
                    // OverageRate.
                    CoSCContractMeterGroupOverage qLoopContractOverageInfo = new CoSCContractMeterGroupOverage();
                    qLoopContractOverageInfo.DetailID = 1;	// 1 sets overage tax code to default tax code
                    qLoopContractOverageInfo.Rate = qContractMeterGroup.OverageRate;
                    qLoopContractOverageInfo.RangeEnding = 2000000000;
                    loopContractMeterGroup.OverageRate = qContractMeterGroup.OverageRate.ToString();
                    loopContractMeterGroup.Overages.Add(qLoopContractOverageInfo);

                    #region Copy Meters Into Meter Group
                    for (int j = 0; j < qContractMeterGroup.Meters.Count; j++)
                    {
                        CoSCQContractDetailMeter qMeter = Details.AllMeters[qContractMeterGroup.Meters[j]];

                        #region Add Meters To Meter Group
                        CoSCContractDetailMeter loopContractDetailMeter = new CoSCContractDetailMeter();
                        loopContractDetailMeter.MeterID = qMeter.MeterID;
                        loopContractDetailMeter.MeterType = qMeter.MeterType;
                        loopContractDetailMeter.EquipmentID = qMeter.QContractDetail.EquipmentID;
                        loopContractDetailMeter.ContractDetail = qMeter.NewContractDetail;
                        loopContractDetailMeter.ExpectedMonthlyVolume = qMeter.ExpectedMonthlyVolume;
                        loopContractDetailMeter.Active = true;
                        loopContractDetailMeter.ActualMonthlyVolume = 0;
                        loopContractDetailMeter.Parent = (ICoDirtyable)loopContractMeterGroup;	// So we can resave this meter group in the contract when it gets added
                        loopContractDetailMeter.SequentialMeter = qMeter.SequentialMeter;

                        loopContractMeterGroup.Meters.Add(loopContractDetailMeter);
                        iNonDeletedMeterCount++;

                        loopContractDetailMeter = null;
                        #endregion
                    }
                    // Counts are recalculated once, after all of the group's meters have been
                    // added.
                    loopContractMeterGroup.Meters.ReCalculateCounts();
                    #endregion

                    contract.ContractMeterGroups.Add(loopContractMeterGroup);
                    #endregion
                }
                qContractMeterGroup = null;
            }
            // A mismatch between the meters copied and the quote's non-deleted meters throws
            // instead of returning the contract.
            if (iNonDeletedMeterCount != Details.AllMeters.NonDeletedCount)
                throw new ApplicationException("All meters were not added to the contract."); // for debugging
            return contract;
        }

        /// <summary>
        /// Fills each detail's pending equipment record (no equipment ID, not deleted,
        /// CreateEquipOnSave set) from its location customer and from the detail; Save writes these
        /// records later. The result is true when sMessage is empty on return.
        /// </summary>
        public bool PrepareAndValidateNewEquipmentForSave(ref string sMessage)
        {
            // Check registry for how the EHT fields are to be set
            bool bParentComesFromLocationInfo = Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.SCSCQContract, "EHTTreatCustomerAsLocation");

            //Set up fake detail customer   
            CoARCustomer customer = null;

            //Run through the details to create new equipment records
            for (int i = 0; i < Details.Count; i++)
            {
                // Declared inside the loop, so it is Basic.IDNull at every iteration and the
                // customer is loaded again for each detail that needs equipment.
                int lLastLocationID = Basic.IDNull;
                if (Details[i].EquipmentID == Basic.IDNull
                    && !Details[i].Deleted
                    && Details[i].CreateEquipOnSave)
                {
                    CoSCQContractDetail detail = Details[i];
                    CoSCEquipment equip = detail.Equipment;

                    // Get the selected the customer
                    if (lLastLocationID != Details[i].LocationID)
                    {
                        // Gather the detail customer information for later EHT entry
                        lLastLocationID = Details[i].LocationID;
                        // The loaded customer supplies the equipment bill code, taken from the
                        // customer's branch, and the equipment history tracking fields; the
                        // EHTTreatCustomerAsLocation registry setting read above is passed to that
                        // call.
                        customer = new CoARCustomer();
                        customer.Load((Results)null, lLastLocationID);
                    }

                    // Set bill code ID to equipment's customer branch's bill code
                    equip.BillCodeID = CoDBUtilities.cocn.GL.Branches.GetBranch(customer.BranchID).BillCodeID;

                    // Set EHT values
                    CoDBUtilities.EquipmentHistoryTracking_SetInfoFromCustomer(equip, customer, bParentComesFromLocationInfo);

                    // Set up and validate equipment record
                    equip.Location = detail.Location;
                    // The detail values are copied onto the equipment before
                    // ResetModelDefaultValues, which runs last, after ModelID has been set.
                    equip.ItemID = detail.ItemID;
                    equip.SerialNumber = detail.SerialNumber;
                    equip.ModelID = detail.ModelID;
                    equip.IPAddress = detail.IPAddress;
                    equip.MACAddress = detail.MACAddress;
                    equip.ResetModelDefaultValues(); // Model Default Values are applied to new equipment rows
                }
            }
            customer = null;

            return (sMessage.Length == 0);
        }

        #region Import List options
        /// <summary>
        /// Each import procedure gets the current detail and meter group counts as its last-index
        /// values, and Import then reads its result sets.
        /// </summary>
        public int ImportFromSalesOrder(int iSOID)
        {
            Command oCommand = new Command();
            oCommand.SetProcedure("SC_QContract_ImportFromSalesOrder");
            oCommand.AddInt("@vi_SOID", iSOID);
            oCommand.AddInt("@vi_LastQContractDetailIndex", Details.Count);
            oCommand.AddInt("@vi_LastQContractMeterGroupIndex", ContractMeterGroups.Count);
            return Import(oCommand);
        }
        /// <summary>
        /// Same as ImportFromSalesOrder, keyed by a sales invoice.
        /// </summary>
        public int ImportFromSalesInvoice(int iInvoiceID)
        {
            Command oCommand = new Command();
            oCommand.SetProcedure("SC_QContract_ImportFromSalesInvoice");
            oCommand.AddInt("@vi_InvoiceID", iInvoiceID);
            oCommand.AddInt("@vi_LastQContractDetailIndex", Details.Count);
            oCommand.AddInt("@vi_LastQContractMeterGroupIndex", ContractMeterGroups.Count);
            return Import(oCommand);
        }
        /// <summary>
        /// Same as ImportFromSalesOrder, keyed by a configured quote.
        /// </summary>
        public int ImportFromDQMQuote(int iID)
        {
            Command oCommand = new Command();
            oCommand.SetProcedure("SC_QContract_ImportFromDQMQuote");
            oCommand.AddInt("@vi_ConfigQuoteID", iID);
            oCommand.AddInt("@vi_LastQContractDetailIndex", Details.Count);
            oCommand.AddInt("@vi_LastQContractMeterGroupIndex", ContractMeterGroups.Count);
            return Import(oCommand);
        }
        /// <summary>
        /// Reads a header result set, then details, meter groups and meters in the same order as
        /// Load, adding them after what is already loaded. The header overwrites only the customer,
        /// description, bill-to, tax, branch, term and sales rep fields. Returns how many imported
        /// details remain after duplicates are removed, or 0 if the command fails.
        /// </summary>
        public int Import(Command cmd)
        {
            Results oRs = null;
            int iImportedDetails = 0;
            // The counts before the import mark where the new entries start: everything at or
            // after these indices came from this import, and the count arithmetic below depends on
            // the loads adding entries at the end.
            int iLastQContractDetailIndex = Details.Count;// pass into this method for validation purposes...
            int iLastQContractMeterGroupIndex = ContractMeterGroups.Count;// pass into this method for validation purposes...
            if (Connection.ExecuteCommandWithRs(cmd, out oRs))
            {
                #region Load into object
                CustomerID = oRs.NZFieldValueInt("CustomerID");
                _sDescription = oRs.FieldValueString("Description");
                BillToID = oRs.NZFieldValueInt("BillToID");
                BillToAttn = oRs.FieldValueString("BillToAttn");
                BillToAddress = oRs.FieldValueString("BillToAddress");
                BillToCity = oRs.FieldValueString("BillToCity");
                BillToState = oRs.FieldValueString("BillToState");
                BillToZip = oRs.FieldValueString("BillToZip");
                BillToCountry = oRs.FieldValueString("BillToCountry");
                TaxCodeID = oRs.NZFieldValueInt("TaxCodeID");
                Taxable = oRs.FieldValueBool("Taxable");
                TaxExemptCodeID = oRs.NZFieldValueInt("TaxExemptCodeID");
                BranchID = oRs.FieldValueInt("BranchID");
                TermID = oRs.NZFieldValueInt("TermID");
                SalesRepID = oRs.NZFieldValueInt("SalesRepID");
                #endregion

                if (oRs.NextResults())
                    Details.Load(oRs);

                if (oRs.NextResults())
                    ContractMeterGroups.Load(oRs);

                if (oRs.NextResults())
                    Details.AllMeters.Load(oRs, this);

                Connection.CloseResults(oRs);

                #region Eliminate duplicates
                Details.FindIDs(this);

                // Remove imported details that duplicate details already in the list
                iImportedDetails = Details.Count - iLastQContractDetailIndex;
                // An imported detail is dropped when it matches a non-deleted existing detail by
                // quote detail, sales order bin or fulfil bin ID (when that ID is not
                // Basic.IDNull). It is also dropped on matching item and non-empty serial for a
                // serialized item, or on matching make, model and non-empty serial when the
                // existing detail has no item. Example: imported item 5 with serial S1 against an
                // existing item 5 with serial S1 is removed if the item is serialized.
                for (int i = iLastQContractDetailIndex; i < Details.Count; i++)
                {
                    CoSCQContractDetail detail = Details[i];
                    for (int j = 0; j < iLastQContractDetailIndex; j++)
                    {
                        CoSCQContractDetail localDetail = Details[j];
                        if (!localDetail.Deleted)
                        {
                            if ((detail.ConfigQuoteDetailID == localDetail.ConfigQuoteDetailID && detail.ConfigQuoteDetailID != Basic.IDNull)
                                || (detail.SODetailBinID == localDetail.SODetailBinID && detail.SODetailBinID != Basic.IDNull)
                                || (detail.FulfillDetailBinID == localDetail.FulfillDetailBinID && detail.FulfillDetailBinID != Basic.IDNull)
                                || (detail.ItemID == localDetail.ItemID && detail.SerialNumber == localDetail.SerialNumber
                                    && detail.ItemSerialized && detail.SerialNumber.Length > 0)
                                || (detail.Make == localDetail.Make && detail.Model == localDetail.Model
                                        && detail.SerialNumber == localDetail.SerialNumber
                                        && detail.SerialNumber.Length > 0
                                        && localDetail.ItemID == Basic.IDNull))
                            {
                                // iImportedDetails is reduced with each removal, so the return
                                // value counts only the details that were kept.
                                Details.Remove(i);
                                iImportedDetails--;
                                break;
                            }
                        }
                        localDetail = null;
                    }
                    detail = null;
                }

                // Do the same for the Meter Groups list
                ContractMeterGroups.RemoveOrphans(this, iLastQContractMeterGroupIndex);
                #endregion
            }
            return iImportedDetails;
        }
        #endregion

        #region Copy Methods
        /// <summary>
        /// Turns the loaded quote into an unsaved copy: the groups and then the details lose their
        /// keys, the header ID returns to Basic.IDNull and the status to Draft. The next Save
        /// therefore inserts everything and checks Add rights.
        /// </summary>
        public void SetToCopyMode()
        {
            // Invalidate the IDs so it knows to save them all as new records
            for (int i = 0; i < ContractMeterGroups.Count; i++)
            {
                ContractMeterGroups[i].ID = Basic.IDNull;
                ContractMeterGroups[i].QContractID = Basic.IDNull;
            }

            // Must do this after the meter groups are set so it knows which meters to wipe IDs from
            Details.SetToCopyMode();

            // Reset the primary key and default contract status
            _iQContractID = Basic.IDNull;
            QContractStatusID = 1;	// Draft Status
        }
        #endregion

        #region deconstructor
        /// <summary>
        /// Drops references, including the static GL account protection shared by all instances, so
        /// the next read of AcctProtection_MiscChargeGLID after any instance is finalized loads it
        /// again.
        /// </summary>
        ~CoSCQContract()
        {
            _objDetails = null;

            _objAcctProtection_MiscChargeGLID = null;

            _oQContractMeterGroups = null;

            _colValidLocations = null;
        }
        #endregion
        /// <summary>
        /// Reports true for every quote, whatever its details hold.
        /// </summary>
        public bool HasMeters()
        {
            return true;
        }
        /// <summary>
        /// When the groups were never loaded, it counts rows in SCContractMeterGroups with
        /// UseOverages = 1 for this object's ID as ContractID, and returns false without a query
        /// when the ID is zero or less. Once the groups are loaded, the in-memory collection
        /// answers instead.
        /// </summary>
        public bool HasOverageMeterGroups()
        {
            if (_oQContractMeterGroups == null)
            {
                // Test directly in the DB since no class list is available
                return _iQContractID > 0
                               && (Connection.GetSingleDBValueNZInt("COUNT(m.UseOverages)"
                                                                , "SCContractMeterGroups m "
                                                                , "m.UseOverages = 1 AND m.ContractID = " + _iQContractID.ToString()) > 0);
            }
            else
                return ContractMeterGroups.AtLeaseOneNonDeletedUseOverageMeterGroupExists;
        }

        #region Base and Overage Billing being setup properties
        /// <summary>
        /// True only when both the base cycle and the base start billing date are set;
        /// ConvertToContract derives the next base billing date from this pair.
        /// </summary>
        public bool BaseBillingIsSetup
        {
            get
            {
                return (BaseBillingCycleID != Basic.IDNull && BaseStartBillingDate != Basic.DateNull);
            }
        }
        /// <summary>
        /// The same pair test for overage billing, whose values become OverageLastBillingDate and
        /// the basis of OverageNextBillingDate on conversion.
        /// </summary>
        public bool OverageBillingIsSetup
        {
            get
            {
                return (OverageBillingCycleID != Basic.IDNull && OverageStartBillingDate != Basic.DateNull);
            }
        }
        #endregion
    }
}
