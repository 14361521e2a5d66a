/*
 * Models a service contract in two ways. A loaded one reads its number, active flag, final-bill
 * date and term from SCContracts, is checked and marked for final billing, and is then written
 * back with an event row. A new one is filled through the public fields and written whole with its
 * child collections in one transaction. _iContractID decides whether Save updates or inserts, and
 * _dtFinalBill links final billing to the renewal start date. SaveRenewal only runs after Renew.
 * Validation and final-bill saving need Load first, because Load is what sets the active flag and
 * the term.
 */
using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// A service contract (SCContracts). Final billing ends an active contract as of the calculation date; a
    /// renewal is a new contract for the customer with the same terms, starting the next day, that takes over the
    /// contract's equipment.
    /// </summary>
    public class CoSCContract
    {
        /// <summary>
        /// Any mode other than enumFinalBilling also requires a positive term in months, so
        /// enumRenewal and enumFinalBillingAndRenewal can fail with result 2 where plain final
        /// billing would pass.
        /// </summary>
        public enum enumValidateAndSetForFinalBillingAndOrRenewalMode
        {
            enumFinalBilling = 1,
            enumRenewal = 2,
            enumFinalBillingAndRenewal = 3
        }

        /// <summary>
        /// Set by Load, or by SaveNew after its commit; Save compares it with IDNull to choose
        /// between the update path and a full insert.
        /// </summary>
        private int _iContractID;
        private string _sNumber;
        /// <summary>
        /// Read by Load, cleared when the contract is accepted for final billing, set true by
        /// SaveNew, and written back by Save.
        /// </summary>
        private bool _bActive;
        /// <summary>
        /// DateNull means the contract has not been final billed. Validation refuses any other
        /// value, and Renew starts the day after it.
        /// </summary>
        private DateTime _dtFinalBill = DG.DB.Utils.Basic.DateNull;
        /// <summary>
        /// Validation and Renew require it to be above zero. SaveRenewal's SQL reads TermMonths
        /// from the database row, not from this field.
        /// </summary>
        private int _iTermMonths;
        /// <summary>
        /// Filled only by Renew; SaveRenewal inserts it as the new contract's StartDate.
        /// </summary>
        private DateTime _dtRenewStart = DG.DB.Utils.Basic.DateNull;
        /// <summary>
        /// Set by Renew; SaveRenewal throws InvalidOperationException while it is false.
        /// </summary>
        private bool _bRenewed;

        #region A new contract (written by Save when it has no ContractID yet)
        /// <summary>How the base rate's period is counted: in months or in days (cycles); the callers' spellings share a value.</summary>
        public enum enumBaseRatePeriodType
        {
            Month = 1, Months = 1,
            Days = 2, Cycle = 2
        }

        /// <summary>The number before the minor part; "(Next)" takes the next contract number when saved.</summary>
        public string ContractMajor = "(Next)";
        /// <summary>
        /// SaveNew resets an empty minor part to "01" and joins the parts with a dash, so a counter
        /// value of "1042" gives the number "1042-01".
        /// </summary>
        public string ContractMinor = "01";
        public int CustomerID = DG.DB.Utils.Basic.IDNull;
        public int ContactID = DG.DB.Utils.Basic.IDNull;
        public string Contact = "";
        public string Phone = "";
        public string Fax = "";
        public int BillToID = DG.DB.Utils.Basic.IDNull;
        public string BillToAttn = "";
        public string BillToAddress = "";
        public string BillToCity = "";
        public string BillToState = "";
        public string BillToZip = "";
        public string BillToCountry = "";
        public bool SyncBillToAddress;
        public bool Bill = true;
        /// <summary>
        /// SaveNew writes all the OvgBillTo fields below whatever this flag holds.
        /// </summary>
        public bool UseAlternateOvgBillTo;
        public int OvgBillToID = DG.DB.Utils.Basic.IDNull;
        public string OvgBillToAttn = "";
        public string OvgBillToAddress = "";
        public string OvgBillToCity = "";
        public string OvgBillToState = "";
        public string OvgBillToZip = "";
        public string OvgBillToCountry = "";
        public bool SyncOvgBillToAddress;
        public int OvgBillToTermID = DG.DB.Utils.Basic.IDNull;
        public int OvgBillToChargeAccountID = DG.DB.Utils.Basic.IDNull;
        public int OvgBillToChargeMethodID = DG.DB.Utils.Basic.IDNull;
        public bool OvgBillToTaxable;
        public int OvgBillToTaxCodeID = DG.DB.Utils.Basic.IDNull;
        public int OvgBillToTaxExemptCodeID = DG.DB.Utils.Basic.IDNull;
        public bool OvgBillToUseIndividualTaxCodes;
        public int OvgBillToReportDefinitionGroupID = DG.DB.Utils.Basic.IDNull;
        public bool AllowMeterEstimation;
        public int ContractCodeID = DG.DB.Utils.Basic.IDNull;
        public int BaseDistributionCodeID = DG.DB.Utils.Basic.IDNull;
        public int BillCodeID = DG.DB.Utils.Basic.IDNull;
        public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
        public bool Taxable;
        public int TaxExemptCodeID = DG.DB.Utils.Basic.IDNull;
        public bool UseIndividualTaxCodes;
        public int BillGroupID = DG.DB.Utils.Basic.IDNull;
        public DateTime StartDate = DG.DB.Utils.Basic.DateNull;
        public DateTime ExpDate = DG.DB.Utils.Basic.DateNull;
        /// <summary>The expiration date as loaded, to tell whether it was changed.</summary>
        public DateTime ExpDateInitial = DG.DB.Utils.Basic.DateNull;
        public int ReportDefinitionGroupID = DG.DB.Utils.Basic.IDNull;
        public int BaseBillingCycleID = DG.DB.Utils.Basic.IDNull;
        public DateTime BaseLastBillingDate = DG.DB.Utils.Basic.DateNull;
        public DateTime BaseNextBillingDate = DG.DB.Utils.Basic.DateNull;
        public bool Accrual;
        public int BaseAccrualCycleID = DG.DB.Utils.Basic.IDNull;
        public DateTime BaseLastAccrualDate = DG.DB.Utils.Basic.DateNull;
        public DateTime BaseNextAccrualDate = DG.DB.Utils.Basic.DateNull;
        public bool BaseArrears;
        public bool SumIndividualBaseRates;
        public currency BaseRate = 0;
        public int BaseRatePeriod = 1;
        /// <summary>
        /// Saved as its integer value, so Month and Months both store 1, and Days and Cycle both
        /// store 2.
        /// </summary>
        public enumBaseRatePeriodType BaseRatePeriodType = enumBaseRatePeriodType.Month;
        public int BasePreBillingNoDays;
        public int BasePreBillingNoMonths;
        public int OverageBillingCycleID = DG.DB.Utils.Basic.IDNull;
        public DateTime OverageLastBillingDate = DG.DB.Utils.Basic.DateNull;
        public DateTime OverageNextBillingDate = DG.DB.Utils.Basic.DateNull;
        public string LeaseSchedule = "";
        public bool GroupInvoices;
        public string PONumber = "";
        public string Remarks = "";
        public bool Renewable;
        public int RenewalCycleID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public int DivisionID = DG.DB.Utils.Basic.IDNull;
        public int BalanceSheetGroupID = DG.DB.Utils.Basic.IDNull;
        public int TermID = DG.DB.Utils.Basic.IDNull;
        public int SalesRepID = DG.DB.Utils.Basic.IDNull;
        public int JobID = DG.DB.Utils.Basic.IDNull;
        public int ChargeAccountID = DG.DB.Utils.Basic.IDNull;
        public int ChargeMethodID = DG.DB.Utils.Basic.IDNull;
        public bool EnableAgentUsageAlert;
        public bool PooledUsageLimit;
        public int ServiceHourCodeID = DG.DB.Utils.Basic.IDNull;
        public int ContractAdjCodeID = DG.DB.Utils.Basic.IDNull;
        /// <summary>1 equipment details, 2 service details.</summary>
        public int ExtendedTypeID = 1;
        public string OneTimeRemark = "";
        public bool PrintOneTimeRemark;
        public DateTime Activated = DG.DB.Utils.Basic.DateNull;

        /// <summary>
        /// Created with the object and never replaced. SaveNew writes every entry after the header
        /// insert, because each needs the new ContractID.
        /// </summary>
        private readonly CoSCContractDetails _details = new CoSCContractDetails();
        private readonly CoSCContractMeterGroups _meterGroups = new CoSCContractMeterGroups();
        private readonly CoSCContractMiscCharges _miscCharges = new CoSCContractMiscCharges();
        /// <summary>
        /// Cache behind BaseAccrualCycle, reloaded whenever BaseAccrualCycleID no longer matches
        /// it.
        /// </summary>
        private CoSCBillingCycle _oBaseAccrualCycle;

        public CoSCContractDetails Details { get { return _details; } }
        public CoSCContractMeterGroups ContractMeterGroups { get { return _meterGroups; } }
        public CoSCContractMiscCharges ContractMiscCharges { get { return _miscCharges; } }
        public int ContractID { get { return _iContractID; } }

        /// <summary>The accrual cycle (null while BaseAccrualCycleID is not set).</summary>
        public CoSCBillingCycle BaseAccrualCycle
        {
            get
            {
                // Zero or negative IDs return null without a database call, and the cached cycle
                // is kept.
                if (BaseAccrualCycleID <= 0)
                    return null;
                // Changing BaseAccrualCycleID triggers a fresh load on the next read, so a stale
                // cycle is never returned.
                if (_oBaseAccrualCycle == null || _oBaseAccrualCycle.ID != BaseAccrualCycleID)
                {
                    _oBaseAccrualCycle = new CoSCBillingCycle();
                    _oBaseAccrualCycle.Load(BaseAccrualCycleID);
                }
                return _oBaseAccrualCycle;
            }
        }
        #endregion

        /// <summary>
        /// Reads only the four columns this class uses for final billing and renewal; the public
        /// new-contract fields keep their defaults. A failed query and a missing row raise the same
        /// GeneralException, and the result set is closed in both cases.
        /// </summary>
        internal void Load(int iContractID)
        {
            SQLString sql = new SQLString("SELECT ContractNumber, Active, FinalBillDate, TermMonths FROM SCContracts WHERE ContractID = [@ID]");
            sql.addInt("ID", iContractID);
            Results rs = null;
            try
            {
                if (!Connection.GetResults(sql, out rs) || !rs.HasMoreRecords())
                    throw new DG.Exceptions.GeneralException("Contract " + iContractID + " does not exist.");
                _iContractID = iContractID;
                _sNumber = rs.FieldValueString("ContractNumber");
                _bActive = rs.FieldValueBool("Active");
                // A null FinalBillDate leaves _dtFinalBill at its current value, which is DateNull
                // for a fresh object, so the contract counts as not final billed.
                if (!rs.FieldValueIsNull("FinalBillDate")) _dtFinalBill = Convert.ToDateTime(rs.FieldValue("FinalBillDate"));
                _iTermMonths = rs.FieldValueInt("TermMonths");
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>
        /// Final billing: the contract must be active and not final billed yet; it then ends on the calculation
        /// date (saved by Save, since an event is to be logged). A renewal needs a term in months.
        /// </summary>
        public bool ValidateAndSetForFinalBillingAndOrRenewal(enumValidateAndSetForFinalBillingAndOrRenewalMode enmMode, bool bInteractive, DateTime dtCalculation,
            ref string sMessage, ref int iResult, ref bool bLogEvents)
        {
            // The message and the log flag are cleared first. iResult is written only on each
            // return path: 1 for inactive or already final billed, 2 for no term, 0 for success.
            sMessage = string.Empty;
            bLogEvents = false;
            // This check runs before the term check, so an inactive contract reports 1 even in a
            // renewal mode with no term. A second call after success also reports 1, because
            // _bActive is now false.
            if (!_bActive || !DG.DB.Utils.Basic.IsDateNull(_dtFinalBill))
            {
                sMessage = "The contract " + _sNumber + " is not active or has already had its final billing.";
                iResult = 1;
                return false;
            }
            if (enmMode != enumValidateAndSetForFinalBillingAndOrRenewalMode.enumFinalBilling && _iTermMonths <= 0)
            {
                sMessage = "The contract " + _sNumber + " has no term to renew for.";
                iResult = 2;
                return false;
            }
            // Changes only the object's fields; Save writes them. If the calculation date is day
            // D, Renew later sets the renewal start to D+1.
            _dtFinalBill = dtCalculation;
            _bActive = false;
            bLogEvents = true;
            iResult = 0;
            return true;
        }

        /// <summary>
        /// A new contract (no ContractID yet) is written whole (SaveNew); a loaded one gets its final billing and its
        /// event. Returns the ContractID.
        /// </summary>
        public int Save()
        {
            if (_iContractID == DG.DB.Utils.Basic.IDNull)
                return SaveNew();
            // Writes whatever Active and FinalBillDate hold, so after Load alone it stores the
            // loaded values unchanged. Each call then inserts another 'Final billing' event dated
            // _dtFinalBill.
            SQLString sql = new SQLString("UPDATE SCContracts SET Active = [@Active], FinalBillDate = [@FinalBill] WHERE ContractID = [@ID]");
            sql.addBool("Active", _bActive);
            sql.addDateTime("FinalBill", _dtFinalBill);
            sql.addInt("ID", _iContractID);
            Connection.Execute(sql);
            SQLString ev = new SQLString("INSERT INTO SCContractEvents (ContractID, EventDate, Description) VALUES ([@ID], [@Date], 'Final billing')");
            ev.addInt("ID", _iContractID);
            ev.addDateTime("Date", _dtFinalBill);
            Connection.Execute(ev);
            return _iContractID;
        }

        /// <summary>
        /// Writes a new contract in one transaction: the header (SCContracts; a "(Next)" major number takes the next
        /// contract number), its equipment details (SCContractDetails, linking each piece of equipment to the contract,
        /// with its start meter readings), meter groups with their overage tiers and meters, the available meters
        /// and the misc charges. Returns the new ContractID.
        /// </summary>
        private int SaveNew()
        {
            // BeginTrans sets bStarted; the same name and flag go to CommitTrans and
            // RollbackTrans.
            bool bStarted = false;
            Connection.BeginTrans("CoSCContract.SaveNew", ref bStarted);
            try
            {
                // Matching is case-insensitive, so "(next)" and an empty major part both take the
                // NextContractNumber counter value, and it replaces ContractMajor.
                if (ContractMajor.Length == 0 || ContractMajor.ToUpper() == "(NEXT)")
                    ContractMajor = DG.DB.Utils.Core.GetRegCounterEZ(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SCService, "NextContractNumber");
                if (ContractMinor.Length == 0)
                    ContractMinor = "01";
                _sNumber = ContractMajor + "-" + ContractMinor;
                // The header is always inserted as active, matching the Active column written
                // below.
                _bActive = true;

                SQLStatement stmt = new SQLStatement("SCContracts");
                stmt.addString("ContractNumber", _sNumber);
                stmt.addInt("CustomerID", CustomerID);
                stmt.addID("ContactID", ContactID);
                stmt.addString("Contact", Contact);
                stmt.addString("Phone", Phone);
                stmt.addString("Fax", Fax);
                stmt.addID("BillToID", BillToID);
                stmt.addString("BillToAttn", BillToAttn);
                stmt.addString("BillToAddress", BillToAddress);
                stmt.addString("BillToCity", BillToCity);
                stmt.addString("BillToState", BillToState);
                stmt.addString("BillToZip", BillToZip);
                stmt.addString("BillToCountry", BillToCountry);
                stmt.addBool("SyncBillToAddress", SyncBillToAddress);
                stmt.addBool("Bill", Bill);
                stmt.addBool("UseAlternateOvgBillTo", UseAlternateOvgBillTo);
                stmt.addID("OvgBillToID", OvgBillToID);
                stmt.addString("OvgBillToAttn", OvgBillToAttn);
                stmt.addString("OvgBillToAddress", OvgBillToAddress);
                stmt.addString("OvgBillToCity", OvgBillToCity);
                stmt.addString("OvgBillToState", OvgBillToState);
                stmt.addString("OvgBillToZip", OvgBillToZip);
                stmt.addString("OvgBillToCountry", OvgBillToCountry);
                stmt.addBool("SyncOvgBillToAddress", SyncOvgBillToAddress);
                stmt.addID("OvgBillToTermID", OvgBillToTermID);
                stmt.addID("OvgBillToChargeAccountID", OvgBillToChargeAccountID);
                stmt.addID("OvgBillToChargeMethodID", OvgBillToChargeMethodID);
                stmt.addBool("OvgBillToTaxable", OvgBillToTaxable);
                stmt.addID("OvgBillToTaxCodeID", OvgBillToTaxCodeID);
                stmt.addID("OvgBillToTaxExemptCodeID", OvgBillToTaxExemptCodeID);
                stmt.addBool("OvgBillToUseIndividualTaxCodes", OvgBillToUseIndividualTaxCodes);
                stmt.addID("OvgBillToReportDefinitionGroupID", OvgBillToReportDefinitionGroupID);
                stmt.addBool("AllowMeterEstimation", AllowMeterEstimation);
                stmt.addID("ContractCodeID", ContractCodeID);
                stmt.addID("BaseDistributionCodeID", BaseDistributionCodeID);
                stmt.addID("BillCodeID", BillCodeID);
                stmt.addID("TaxCodeID", TaxCodeID);
                stmt.addBool("Taxable", Taxable);
                stmt.addID("TaxExemptCodeID", TaxExemptCodeID);
                stmt.addBool("UseIndividualTaxCodes", UseIndividualTaxCodes);
                stmt.addID("BillingGroupID", BillGroupID);
                stmt.addDate("StartDate", StartDate);
                stmt.addZNDate("ExpDate", ExpDate);
                stmt.addID("ReportDefinitionGroupID", ReportDefinitionGroupID);
                stmt.addID("BaseBillingCycleID", BaseBillingCycleID);
                stmt.addZNDate("BaseLastBillingDate", BaseLastBillingDate);
                stmt.addZNDate("BaseNextBillingDate", BaseNextBillingDate);
                stmt.addBool("Accrual", Accrual);
                stmt.addID("BaseAccrualCycleID", BaseAccrualCycleID);
                stmt.addZNDate("BaseLastAccrualDate", BaseLastAccrualDate);
                stmt.addZNDate("BaseNextAccrualDate", BaseNextAccrualDate);
                stmt.addBool("BaseArrears", BaseArrears);
                stmt.addBool("SumIndividualBaseRates", SumIndividualBaseRates);
                stmt.addCurrency("BaseRate", BaseRate);
                stmt.addInt("BaseRatePeriod", BaseRatePeriod);
                stmt.addInt("BaseRatePeriodType", (int)BaseRatePeriodType);
                stmt.addInt("BasePreBillingNoDays", BasePreBillingNoDays);
                stmt.addInt("BasePreBillingNoMonths", BasePreBillingNoMonths);
                stmt.addID("OverageBillingCycleID", OverageBillingCycleID);
                stmt.addZNDate("OverageLastBillingDate", OverageLastBillingDate);
                stmt.addZNDate("OverageNextBillingDate", OverageNextBillingDate);
                stmt.addString("LeaseSchedule", LeaseSchedule);
                stmt.addBool("GroupInvoices", GroupInvoices);
                stmt.addString("PONumber", PONumber);
                stmt.addString("Remarks", Remarks);
                stmt.addBool("Renewable", Renewable);
                stmt.addID("RenewalCycleID", RenewalCycleID);
                stmt.addID("BranchID", BranchID);
                stmt.addID("DivisionID", DivisionID);
                stmt.addID("BalanceSheetGroupID", BalanceSheetGroupID);
                stmt.addID("TermID", TermID);
                stmt.addID("SalesRepID", SalesRepID);
                stmt.addID("JobID", JobID);
                stmt.addID("ChargeAccountID", ChargeAccountID);
                stmt.addID("ChargeMethodID", ChargeMethodID);
                stmt.addBool("EnableAgentUsageAlert", EnableAgentUsageAlert);
                stmt.addBool("PooledUsageLimit", PooledUsageLimit);
                stmt.addID("ServiceHourCodeID", ServiceHourCodeID);
                stmt.addID("ContractAdjCodeID", ContractAdjCodeID);
                stmt.addInt("ExtendedTypeID", ExtendedTypeID);
                stmt.addString("OneTimeRemark", OneTimeRemark);
                stmt.addBool("PrintOneTimeRemark", PrintOneTimeRemark);
                stmt.addZNDate("Activated", Activated);
                stmt.addBool("Active", true);
                // Creator and updator are the current application user; CreateDate and LastUpdate
                // come from the database's GETDATE().
                stmt.addString("CreatorID", DG.Environment.Common.AppUserName);
                stmt.addString("UpdatorID", DG.Environment.Common.AppUserName);
                stmt.addPreparedString("CreateDate", "GETDATE()");
                stmt.addPreparedString("LastUpdate", "GETDATE()");
                // The true argument makes ExecuteStatement return the new ContractID, which every
                // child save below needs.
                int iNewID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);

                // Details are saved before meter groups and available meters. An exception in any
                // child save reaches the catch and undoes the header insert too.
                for (int i = 0; i < _details.Count; i++)
                    _details[i].Save(iNewID);
                for (int i = 0; i < _meterGroups.Count; i++)
                    _meterGroups[i].Save(iNewID);
                // Counts are recalculated before the available meters are saved, so the stored
                // figures match the details just written.
                _details.AvailableMeters.ReCalculateCounts();
                _details.AvailableMeters.Save(iNewID, DG.DB.Utils.Basic.IDNull);
                for (int i = 0; i < _miscCharges.Count; i++)
                {
                    // Misc charges take the contract ID through ParentID before their own Save,
                    // unlike the other children, which receive it as an argument.
                    _miscCharges[i].ParentID = iNewID;
                    _miscCharges[i].Save();
                }

                Connection.CommitTrans("CoSCContract.SaveNew", ref bStarted);
                // The ID and ExpDateInitial are set only after commit, so after a rollback the
                // object still counts as new.
                _iContractID = iNewID;
                ExpDateInitial = ExpDate;
                return iNewID;
            }
            catch
            {
                // The original exception is rethrown after the rollback.
                Connection.RollbackTrans("CoSCContract.SaveNew", bStarted);
                throw;
            }
        }

        /// <summary>Sets up the renewal: it starts the day after the final billing (today when there was none).</summary>
        public void Renew()
        {
            // Renew does not depend on the validation step; it repeats the term check itself and
            // throws instead of returning a code.
            if (_iTermMonths <= 0)
                throw new DG.Exceptions.ValidationFieldValueException("The contract " + _sNumber + " has no term to renew for.");
            // The time of day is dropped before adding a day: a final bill on day D at 15:30 gives
            // D+1 at midnight. With no final bill date the start is tomorrow, today plus one day.
            _dtRenewStart = (DG.DB.Utils.Basic.IsDateNull(_dtFinalBill) ? DateTime.Today : _dtFinalBill.Date).AddDays(1);
            _bRenewed = true;
        }

        /// <summary>Saves the renewal set up by Renew as a new contract; returns its ContractID.</summary>
        public int SaveRenewal(int iContractID)
        {
            // The source contract comes from the argument, not from _iContractID, while the start
            // date comes from this object's Renew call.
            if (!_bRenewed)
                throw new InvalidOperationException("Renew was not called.");
            bool bStarted = false;
            Connection.BeginTrans("SCRenewal", ref bStarted);
            try
            {
                // Copies only the listed columns from the source row. The number gets "-R"
                // appended, Active is 1 and PreviousContractID points back to the source. The
                // expiry is the start plus TermMonths months minus one day, so a 12-month renewal
                // starting on the first of a month ends on the last day of the month before the
                // same date next year.
                SQLString ins = new SQLString("INSERT INTO SCContracts (ContractNumber, CustomerID, BillCodeID, ContractTypeID, ExpCopies, Renewable, TermMonths, StartDate, ExpDate, Active, PreviousContractID) " +
                    "SELECT CONCAT(ContractNumber, '-R'), CustomerID, BillCodeID, ContractTypeID, ExpCopies, Renewable, TermMonths, [@Start], DATE_SUB(DATE_ADD([@Start], INTERVAL TermMonths MONTH), INTERVAL 1 DAY), 1, ContractID " +
                    "FROM SCContracts WHERE ContractID = [@ID]");
                ins.addDate("Start", _dtRenewStart);
                ins.addInt("ID", iContractID);
                Connection.Execute(ins);
                // Read straight after the insert, inside the same transaction, to get the new
                // contract's ID.
                int iNew = Convert.ToInt32(Connection.GetSingleDBValue("SELECT LAST_INSERT_ID()"));
                // Every SCEquipments row of the source contract moves to the renewal, so the
                // source contract has no equipment left afterwards.
                SQLString eq = new SQLString("UPDATE SCEquipments SET ContractID = [@New] WHERE ContractID = [@ID]");
                eq.addInt("New", iNew);
                eq.addInt("ID", iContractID);
                Connection.Execute(eq);
                Connection.CommitTrans("SCRenewal", ref bStarted);
                return iNew;
            }
            catch
            {
                Connection.RollbackTrans("SCRenewal", ref bStarted);
                throw;
            }
        }
    }
}
