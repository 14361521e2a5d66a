using System;
using System.Collections.Generic;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// Service operations of CoConnection.Instance.SC. Accruals move a contract's unearned revenue to earned one
    /// accrual cycle at a time: they are first queued (SCQAccruals, what the audit report shows), then posted
    /// (SCAccruals).
    /// </summary>
    public class CoSCConnection
    {
        private readonly CoSCContracts _contracts = new CoSCContracts();
        /// <summary>The service contracts, by ContractID.</summary>
        public CoSCContracts Contracts { get { return _contracts; } }

        /// <summary>Puts the call on hold with the code from dtDate (SIF import).</summary>
        public void OnHoldSetCall(int iCallID, int iOnHoldCodeID, DateTime dtDate)
        {
            SQLString sql = new SQLString("UPDATE SCCalls SET OnHoldCodeID = [@CodeID], OnHoldDate = [@Date], Status = 'H' WHERE CallID = [@ID]");
            sql.addInt("CodeID", iOnHoldCodeID);
            sql.addDateTime("Date", dtDate);
            sql.addInt("ID", iCallID);
            Connection.Execute(sql);
        }

        public void DeleteAllQAccruals()
        {
            Connection.Execute("DELETE FROM SCQAccruals");
        }

        /// <summary>Queues one cycle's accrual of each contract: its accrual amount, at most its unearned balance.</summary>
        public void InsertAutoQAccruals(DateTime dtDate, List<int> colContractIDs)
        {
            foreach (int iID in colContractIDs)
            {
                SQLString sql = new SQLString("INSERT INTO SCQAccruals (ContractID, AccrualDate, Amount, AccruedThru) " +
                    "SELECT c.ContractID, [@Date], LEAST(c.BaseAccrualAmount, c.UnearnedBalance), " +
                    "DATE_SUB(DATE_ADD(c.BaseNextAccrualDate, INTERVAL IFNULL(bc.Months, 1) MONTH), INTERVAL 1 DAY) " +
                    "FROM SCContracts c LEFT JOIN SCBillingCycles bc ON bc.BillingCycleID = c.BaseAccrualCycleID WHERE c.ContractID = [@ID]");
                sql.addDate("Date", dtDate);
                sql.addInt("ID", iID);
                Connection.Execute(sql);
            }
        }

        /// <summary>Posts the queued accruals in the batch and periods, takes them off the unearned balance and moves the next accrual date on a cycle.</summary>
        public void PostQAccrualsToAccruals(DateTime dtDate, int iDatePeriod, int iPostPeriod, string sBatch)
        {
            bool bStarted = false;
            Connection.BeginTrans("SCAccruals", ref bStarted);
            try
            {
                SQLString ins = new SQLString("INSERT INTO SCAccruals (AccrualNumber, ContractID, Batch, AccrualDate, Amount, AccruedThru, DatePeriod, PostPeriod) " +
                    "SELECT CONCAT([@Batch], '-', ContractID), ContractID, [@Batch], [@Date], Amount, AccruedThru, [@DatePeriod], [@PostPeriod] FROM SCQAccruals");
                ins.addString("Batch", sBatch);
                ins.addDate("Date", dtDate);
                ins.addInt("DatePeriod", iDatePeriod);
                ins.addInt("PostPeriod", iPostPeriod);
                Connection.Execute(ins);
                Connection.Execute("UPDATE SCContracts c INNER JOIN SCQAccruals q ON q.ContractID = c.ContractID " +
                    "SET c.UnearnedBalance = c.UnearnedBalance - q.Amount, c.BaseNextAccrualDate = DATE_ADD(q.AccruedThru, INTERVAL 1 DAY)");
                Connection.Execute("DELETE FROM SCQAccruals");
                Connection.CommitTrans("SCAccruals", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("SCAccruals", ref bStarted);
                throw;
            }
        }

        /// <summary>
        /// The IDs the query gives (its first column), in its order, split into progress steps of iStepSize records:
        /// records 1 to iStepSize are step 0 (shown from 1), the next iStepSize step 1, and so on.
        /// </summary>
        public List<DG.Utils.ProgressIndicatorUtils.StepRecord> GetProgressIndicatorRecordsFromQuery(SQLString sql, int iStepSize)
        {
            var colRecords = new List<DG.Utils.ProgressIndicatorUtils.StepRecord>();
            if (iStepSize <= 0) iStepSize = 1;
            Results rs = null;
            try
            {
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                    for (int i = 0; rs.HasMoreRecords(); rs.MoveNext(), i++)
                        colRecords.Add(new DG.Utils.ProgressIndicatorUtils.StepRecord(rs.FieldValueInt(0), i / iStepSize, (i / iStepSize) * iStepSize + 1));
            }
            finally { Connection.CloseResults(rs); }
            return colRecords;
        }
    

        #region Work orders
        private readonly CoSCWorkOrders _workOrders = new CoSCWorkOrders();
        /// <summary>The work orders, by WorkOrderID.</summary>
        public CoSCWorkOrders WorkOrders { get { return _workOrders; } }
        #endregion

        #region Contract billing queue
        // The billing queue: SCQBillings (one billing per contract, by its creator) and SCQBillingContracts (its status:
        // NULL/'' not valid, 'W' warning, 'V' validated, 'R' ready to post), SCQBillingEquipments and SCQBillingMeters
        // (the meters of the contract's equipment, begin = last billed, end = the current reading). Posting makes an
        // A/R invoice per contract (base charge plus the copies over the contract's allowance at its overage rate),
        // SCBillings/SCBillingContracts rows in the batch and moves the contract and its meters on.

        /// <summary>The queued contract rows (SCQBillingContracts.BillingContractID) the caller's FROM (q, qc) and WHERE pick.</summary>
        private static List<int> QueueRows(string sFrom, string sWhere)
        {
            List<int> ids = new List<int>();
            Results rs = null;
            try
            {
                if (Connection.GetResults("SELECT qc.BillingContractID " + sFrom + " " + sWhere, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext()) ids.Add(rs.FieldValueInt("BillingContractID"));
            }
            finally { Connection.CloseResults(rs); }
            return ids;
        }

        private static void SetQueueStatus(List<int> ids, string sFromStatus, string sToStatus)
        {
            foreach (int id in ids)
            {
                SQLString sql = new SQLString("UPDATE SCQBillingContracts SET Status = [@To] WHERE BillingContractID = [@ID] AND IFNULL(Status, '') = [@From]");
                sql.addString("To", sToStatus);
                sql.addString("From", sFromStatus);
                sql.addInt("ID", id);
                Connection.Execute(sql);
            }
        }

        /// <summary>
        /// Queues a billing of each contract for the date, by the user: the base charge of one billing cycle from the
        /// contract's next billing date. A contract already in the queue keeps its queued billing.
        /// </summary>
        public void InsertAutoQBillings(DateTime dtBillingDate, int iBranchID, List<int> colContractIDs)
        {
            foreach (int iContractID in colContractIDs)
            {
                SQLString sql = new SQLString("SELECT COUNT(*) FROM SCQBillingContracts WHERE ContractID = [@ID]");
                sql.addInt("ID", iContractID);
                if (Connection.GetSingleDBValueNZInt(sql) > 0) continue;

                bool bStarted = false;
                Connection.BeginTrans("SCQBilling", ref bStarted);
                try
                {
                    sql = new SQLString("INSERT INTO SCQBillings (CreatorID, BillingDate, BranchID) SELECT [@User], [@Date], IFNULL(c.BranchID, [@BranchID]) FROM SCContracts c WHERE c.ContractID = [@ID]");
                    sql.addString("User", DG.Environment.Common.AppUserName);
                    sql.addDate("Date", dtBillingDate);
                    sql.addZNInt("BranchID", iBranchID);
                    sql.addInt("ID", iContractID);
                    Connection.Execute(sql);
                    int iBillingID = Convert.ToInt32(Connection.GetSingleDBValue("SELECT LAST_INSERT_ID()"));
                    sql = new SQLString("INSERT INTO SCQBillingContracts (BillingID, ContractID, ContractDetailID, CreatorID, ContractStatusID, BaseAmount, OverageAmount, BillFrom, BillThru) " +
                        "SELECT [@BillingID], c.ContractID, 0, [@User], c.ContractStatusID, c.BaseAmount, 0, c.BaseNextBillingDate, " +
                        "DATE_SUB(DATE_ADD(c.BaseNextBillingDate, INTERVAL IFNULL(bc.Months, 1) MONTH), INTERVAL 1 DAY) " +
                        "FROM SCContracts c LEFT JOIN SCBillingCycles bc ON bc.BillingCycleID = c.BaseBillingCycleID WHERE c.ContractID = [@ID]");
                    sql.addInt("BillingID", iBillingID);
                    sql.addString("User", DG.Environment.Common.AppUserName);
                    sql.addInt("ID", iContractID);
                    Connection.Execute(sql);
                    Connection.CommitTrans("SCQBilling", ref bStarted);
                }
                catch
                {
                    Connection.RollbackTrans("SCQBilling", ref bStarted);
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads the meters of the queued billings again (of iBillingID only, when given): each meter of the contract's
        /// active equipment, from its last billed reading to its latest valid reading since then up to the billing date
        /// (none: no end reading). The overage is then the copies over the allowance at the overage rate.
        /// </summary>
        public void RefreshMeters(int iBillingID, string sFrom, string sWhere)
        {
            List<int> billings = new List<int>();
            Results rs = null;
            try
            {
                if (Connection.GetResults("SELECT DISTINCT q.BillingID " + sFrom + " " + sWhere +
                    (iBillingID != DG.DB.Utils.Basic.IDNull ? " AND q.BillingID = " + iBillingID.ToString() : ""), out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext()) billings.Add(rs.FieldValueInt("BillingID"));
            }
            finally { Connection.CloseResults(rs); }

            foreach (int id in billings)
            {
                SQLString sql = new SQLString("DELETE bm FROM SCQBillingMeters bm INNER JOIN SCQBillingEquipments be ON be.BillingEquipmentID = bm.BillingEquipmentID WHERE be.BillingID = [@ID]");
                sql.addInt("ID", id);
                Connection.Execute(sql);
                sql = new SQLString("DELETE FROM SCQBillingEquipments WHERE BillingID = [@ID]");
                sql.addInt("ID", id);
                Connection.Execute(sql);
                sql = new SQLString("INSERT INTO SCQBillingEquipments (BillingID, ContractDetailID, EquipmentID) " +
                    "SELECT qc.BillingID, qc.ContractDetailID, e.EquipmentID FROM SCQBillingContracts qc INNER JOIN SCEquipments e ON e.ContractID = qc.ContractID AND e.Active = 1 " +
                    "WHERE qc.BillingID = [@ID]");
                sql.addInt("ID", id);
                Connection.Execute(sql);
                sql = new SQLString("INSERT INTO SCQBillingMeters (BillingEquipmentID, MeterID, BeginMeter, EndMeter, EndMeterDate, EndMeterReadingIsEstimate) " +
                    "SELECT be.BillingEquipmentID, m.MeterID, IFNULL(m.LastBilledMeter, IFNULL(e.InitialMeter, 0)), r.Display, g.ReadingDate, IFNULL(r.IsEstimate, 0) " +
                    "FROM SCQBillingEquipments be INNER JOIN SCQBillings q ON q.BillingID = be.BillingID INNER JOIN SCEquipments e ON e.EquipmentID = be.EquipmentID " +
                    "INNER JOIN MTMeters m ON m.EquipmentID = be.EquipmentID " +
                    "LEFT JOIN MTMeterReadings r ON r.MeterReadingID = (SELECT r2.MeterReadingID FROM MTMeterReadings r2 INNER JOIN MTMeterReadingGroups g2 ON g2.MeterReadingGroupID = r2.MeterReadingGroupID " +
                    "  WHERE r2.MeterID = m.MeterID AND r2.IsValid = 1 AND g2.ReadingDate <= q.BillingDate AND (m.LastBilledDate IS NULL OR g2.ReadingDate > m.LastBilledDate) " +
                    "  ORDER BY g2.ReadingDate DESC, r2.MeterReadingID DESC LIMIT 1) " +
                    "LEFT JOIN MTMeterReadingGroups g ON g.MeterReadingGroupID = r.MeterReadingGroupID WHERE be.BillingID = [@ID]");
                sql.addInt("ID", id);
                Connection.Execute(sql);
                sql = new SQLString("UPDATE SCQBillingContracts qc INNER JOIN SCContracts c ON c.ContractID = qc.ContractID " +
                    "SET qc.OverageAmount = ROUND(GREATEST(0, IFNULL((SELECT SUM(bm.EndMeter - bm.BeginMeter) FROM SCQBillingMeters bm INNER JOIN SCQBillingEquipments be ON be.BillingEquipmentID = bm.BillingEquipmentID " +
                    "  WHERE be.BillingID = qc.BillingID AND bm.EndMeter IS NOT NULL), 0) - c.CopiesAllowed) * c.OverageRate, 2) WHERE qc.BillingID = [@ID]");
                sql.addInt("ID", id);
                Connection.Execute(sql);
            }
        }

        /// <summary>
        /// Validates the queued contracts not yet ready: a meter without a current reading, or read below its last billed
        /// reading, is an error (status empty); a contract that expires before the end of the billed cycle is a warning
        /// ('W'); else the billing is validated ('V').
        /// </summary>
        public void ValidateBillingQueue(int iBillingID, string sFrom, string sWhere)
        {
            foreach (int id in QueueRows(sFrom, sWhere + (iBillingID != DG.DB.Utils.Basic.IDNull ? " AND q.BillingID = " + iBillingID.ToString() : "")))
            {
                SQLString sql = new SQLString("SELECT qc.Status, qc.BillThru, c.ExpDate, c.ContractNumber FROM SCQBillingContracts qc INNER JOIN SCContracts c ON c.ContractID = qc.ContractID WHERE qc.BillingContractID = [@ID]");
                sql.addInt("ID", id);
                Results rs = null;
                string sStatus, sMsg = "";
                try
                {
                    if (!Connection.ExecuteSQLStringWithRs(sql, out rs) || rs.NZFieldValueString("Status") == "R") continue;
                    sStatus = "V";
                    if (!rs.FieldValueIsNull("ExpDate") && !rs.FieldValueIsNull("BillThru") && Convert.ToDateTime(rs.FieldValue("ExpDate")) < Convert.ToDateTime(rs.FieldValue("BillThru")))
                    {
                        sStatus = "W";
                        sMsg = "The contract expires before the end of the billing cycle.";
                    }
                }
                finally { Connection.CloseResults(rs); }

                sql = new SQLString("SELECT e.EquipmentNumber, bm.BeginMeter, bm.EndMeter FROM SCQBillingContracts qc INNER JOIN SCQBillingEquipments be ON be.BillingID = qc.BillingID " +
                    "INNER JOIN SCQBillingMeters bm ON bm.BillingEquipmentID = be.BillingEquipmentID INNER JOIN SCEquipments e ON e.EquipmentID = be.EquipmentID " +
                    "WHERE qc.BillingContractID = [@ID] ORDER BY bm.BillingMeterID");
                sql.addInt("ID", id);
                string sErrors = "";
                try
                {
                    if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                        for (; rs.HasMoreRecords(); rs.MoveNext())
                        {
                            if (rs.FieldValueIsNull("EndMeter"))
                                sErrors += "Equipment " + rs.NZFieldValueString("EquipmentNumber") + " has no current meter reading. ";
                            else if (rs.NZFieldValueDouble("EndMeter") < rs.NZFieldValueDouble("BeginMeter"))
                                sErrors += "Equipment " + rs.NZFieldValueString("EquipmentNumber") + " was read below its last billed reading. ";
                        }
                }
                finally { Connection.CloseResults(rs); }
                if (sErrors != "")
                {
                    sStatus = "";
                    sMsg = sErrors.Trim();
                }

                sql = new SQLString("UPDATE SCQBillingContracts SET Status = [@Status], StatusMsg = [@Msg] WHERE BillingContractID = [@ID]");
                sql.addString("Status", sStatus);
                sql.addString("Msg", sMsg, 1000);
                sql.addInt("ID", id);
                Connection.Execute(sql);
            }
        }

        /// <summary>
        /// Estimates the readings the queued meters lack (AverageCycleLengths): the meter's use per day between its last
        /// valid reading and an earlier one between iMinDays and iMaxDays before it (the nearest to iPrefDays before it),
        /// carried forward to the billing date. No estimate is made when the last reading is more than
        /// iMaxDaysBillingDateAndLastReading days old, or the meter already has iNoOfSequentialEstimates estimates in a row.
        /// The estimate is stored as a reading (IsEstimate) dated the billing date. Returns the number of estimates made.
        /// </summary>
        public int BillingQueueInsertMeterEstimates(int iEstimateMethod, int iNoOfSequentialEstimates, double dMinDaysOfHistory, double dPrefDaysOfHistory,
            double dMaxDaysOfHistory, int iMaxDaysBillingDateAndLastReading, string sWhere)
        {
            if (iEstimateMethod != (int)CoBL.EstimateMethods.AverageCycleLengths)
                return 0;
            List<KeyValuePair<int, DateTime>> meters = new List<KeyValuePair<int, DateTime>>();
            Results rs = null;
            try
            {
                if (Connection.GetResults("SELECT bm.MeterID, q.BillingDate FROM SCQBillingMeters bm INNER JOIN SCQBillingEquipments be ON be.BillingEquipmentID = bm.BillingEquipmentID " +
                    "INNER JOIN SCQBillings q ON q.BillingID = be.BillingID INNER JOIN SCQBillingContracts qc ON qc.BillingID = q.BillingID " + sWhere + " AND bm.EndMeter IS NULL", out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        meters.Add(new KeyValuePair<int, DateTime>(rs.FieldValueInt("MeterID"), Convert.ToDateTime(rs.FieldValue("BillingDate"))));
            }
            finally { Connection.CloseResults(rs); }

            int iCount = 0;
            foreach (KeyValuePair<int, DateTime> m in meters)
            {
                // The meter's valid readings up to the billing date, newest first.
                List<Tuple<DateTime, double, bool>> readings = new List<Tuple<DateTime, double, bool>>();
                SQLString sql = new SQLString("SELECT g.ReadingDate, r.Display, IFNULL(r.IsEstimate, 0) AS IsEstimate FROM MTMeterReadings r INNER JOIN MTMeterReadingGroups g ON g.MeterReadingGroupID = r.MeterReadingGroupID " +
                    "WHERE r.MeterID = [@MeterID] AND r.IsValid = 1 AND g.ReadingDate <= [@Date] ORDER BY g.ReadingDate DESC, r.MeterReadingID DESC");
                sql.addInt("MeterID", m.Key);
                sql.addDate("Date", m.Value);
                try
                {
                    if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                        for (; rs.HasMoreRecords(); rs.MoveNext())
                            readings.Add(Tuple.Create(Convert.ToDateTime(rs.FieldValue("ReadingDate")), rs.NZFieldValueDouble("Display"), rs.FieldValueBool("IsEstimate")));
                }
                finally { Connection.CloseResults(rs); }
                if (readings.Count < 2) continue;

                Tuple<DateTime, double, bool> last = readings[0];
                if (iMaxDaysBillingDateAndLastReading > 0 && (m.Value.Date - last.Item1.Date).TotalDays > iMaxDaysBillingDateAndLastReading) continue;
                int iSequential = 0;
                while (iSequential < readings.Count && readings[iSequential].Item3) iSequential++;
                if (iNoOfSequentialEstimates > 0 && iSequential >= iNoOfSequentialEstimates) continue;

                Tuple<DateTime, double, bool> first = null;
                for (int i = 1; i < readings.Count; i++)
                {
                    double dDays = (last.Item1 - readings[i].Item1).TotalDays;
                    if (dDays < dMinDaysOfHistory || (dMaxDaysOfHistory > 0 && dDays > dMaxDaysOfHistory)) continue;
                    if (first == null || Math.Abs(dDays - dPrefDaysOfHistory) < Math.Abs((last.Item1 - first.Item1).TotalDays - dPrefDaysOfHistory))
                        first = readings[i];
                }
                if (first == null || (last.Item1 - first.Item1).TotalDays <= 0) continue;

                double dPerDay = (last.Item2 - first.Item2) / (last.Item1 - first.Item1).TotalDays;
                double dEstimate = Math.Round(last.Item2 + Math.Max(0, dPerDay) * (m.Value.Date - last.Item1.Date).TotalDays);

                CoMTMeterReadingGroup oGroup = new CoMTMeterReadingGroup { ReadingDate = m.Value.Date, Source = "Estimate" };
                oGroup.Readings.Add(new CoMTMeterReading { MeterID = m.Key, Display = dEstimate, IsEstimate = true });
                oGroup.Save();
                iCount++;
            }
            return iCount;
        }

        /// <summary>Lets the queued billings with warnings go on as validated.</summary>
        public void OverrideWarningsInBillingQueue(string sFrom, string sWhere)
        {
            SetQueueStatus(QueueRows(sFrom, sWhere), "W", "V");
        }

        /// <summary>Moves the validated billings to ready.</summary>
        public void MoveValidatedToReady(string sFrom, string sWhere, DateTime dtBillingDate)
        {
            SetQueueStatus(QueueRows(sFrom, sWhere), "V", "R");
        }

        /// <summary>Changes the status of the queued billings (FROM SCQBillings q, SCQBillingContracts qc + sWhere) from one status to another.</summary>
        public void ChangeQueueStatus(string sQueueSource, string sFromStatus, string sToStatus, string sWhere)
        {
            SetQueueStatus(QueueRows("FROM SCQBillings q INNER JOIN SCQBillingContracts qc ON qc.BillingID = q.BillingID", sWhere), sFromStatus, sToStatus);
        }

        /// <summary>
        /// Posts the ready billings the FROM/WHERE pick, in the batch: per contract an A/R invoice dated dtBillingDate in
        /// the periods given (a base charge line and, when copies went over the allowance, an overage line), its SCBillings
        /// and SCBillingContracts rows; the contract is billed through the end of the cycle and its meters up to the
        /// readings billed. The queue rows stay (the caller deletes them). Returns the number of invoices posted.
        /// </summary>
        public int PostQBillingsToBillings(DateTime dtBillingDate, int iDatePeriod, int iPostPeriod, string sBatch, string sFrom, string sWhere, int iProposalID, bool bProposal)
        {
            List<int> rows = QueueRows(sFrom, sWhere);
            int iPosted = 0;
            bool bStarted = false;
            Connection.BeginTrans("SCPostBillings", ref bStarted);
            try
            {
                foreach (int id in rows)
                {
                    SQLString sql = new SQLString("SELECT qc.BillingID, qc.ContractID, qc.BaseAmount, qc.OverageAmount, qc.BillFrom, qc.BillThru, q.BranchID, c.CustomerID, c.CopiesAllowed, " +
                        "(SELECT SUM(bm.EndMeter - bm.BeginMeter) FROM SCQBillingEquipments be INNER JOIN SCQBillingMeters bm ON bm.BillingEquipmentID = be.BillingEquipmentID WHERE be.BillingID = qc.BillingID) AS Copies " +
                        "FROM SCQBillingContracts qc INNER JOIN SCQBillings q ON q.BillingID = qc.BillingID INNER JOIN SCContracts c ON c.ContractID = qc.ContractID WHERE qc.BillingContractID = [@ID]");
                    sql.addInt("ID", id);
                    Results rs = null;
                    int iBillingID, iContractID, iCustomerID, iBranchID;
                    currency cBase, cOverage;
                    double dCopies, dAllowed;
                    DateTime dtFrom, dtThru;
                    try
                    {
                        if (!Connection.ExecuteSQLStringWithRs(sql, out rs)) continue;
                        iBillingID = rs.FieldValueInt("BillingID");
                        iContractID = rs.FieldValueInt("ContractID");
                        iCustomerID = rs.NZFieldValueInt("CustomerID");
                        iBranchID = rs.NZFieldValueInt("BranchID");
                        cBase = rs.NZFieldValueCurrency("BaseAmount");
                        cOverage = rs.NZFieldValueCurrency("OverageAmount");
                        dCopies = rs.NZFieldValueDouble("Copies");
                        dAllowed = rs.NZFieldValueDouble("CopiesAllowed");
                        dtFrom = Convert.ToDateTime(rs.FieldValue("BillFrom"));
                        dtThru = Convert.ToDateTime(rs.FieldValue("BillThru"));
                    }
                    finally { Connection.CloseResults(rs); }

                    int iInvoiceID = CoConnection.Instance.AR.CreateInvoice(iCustomerID, iCustomerID, iBranchID, dtBillingDate, cBase + cOverage, 0, iContractID, iDatePeriod, iPostPeriod);
                    CoConnection.Instance.AR.AddInvoiceDetail(iInvoiceID, DG.DB.Utils.Basic.IDNull, "Base charge " + dtFrom.ToShortDateString() + " - " + dtThru.ToShortDateString(), 1, cBase, cBase);
                    if (cOverage != (currency)0)
                        CoConnection.Instance.AR.AddInvoiceDetail(iInvoiceID, DG.DB.Utils.Basic.IDNull, "Copies over the allowance", dCopies - dAllowed, (currency)0, cOverage);

                    sql = new SQLString("INSERT INTO SCBillings (InvoiceID, Batch, BillingDate, DatePeriod, PostPeriod, CreatorID) VALUES ([@InvoiceID], [@Batch], [@Date], [@DatePeriod], [@PostPeriod], [@User])");
                    sql.addInt("InvoiceID", iInvoiceID);
                    sql.addString("Batch", sBatch);
                    sql.addDate("Date", dtBillingDate);
                    sql.addInt("DatePeriod", iDatePeriod);
                    sql.addInt("PostPeriod", iPostPeriod);
                    sql.addString("User", DG.Environment.Common.AppUserName);
                    Connection.Execute(sql);
                    sql = new SQLString("INSERT INTO SCBillingContracts (InvoiceID, ContractID, BillFrom, BillThru, BaseAmount, OverageAmount, Copies) VALUES ([@InvoiceID], [@ContractID], [@From], [@Thru], [@Base], [@Overage], [@Copies])");
                    sql.addInt("InvoiceID", iInvoiceID);
                    sql.addInt("ContractID", iContractID);
                    sql.addDate("From", dtFrom);
                    sql.addDate("Thru", dtThru);
                    sql.addCurrency("Base", cBase);
                    sql.addCurrency("Overage", cOverage);
                    sql.addDouble("Copies", dCopies);
                    Connection.Execute(sql);
                    sql = new SQLString("UPDATE SCContracts SET BaseBilledThruDate = [@Thru], BaseLastBillingDate = [@Date], BaseNextBillingDate = DATE_ADD([@Thru], INTERVAL 1 DAY) WHERE ContractID = [@ContractID]");
                    sql.addDate("Thru", dtThru);
                    sql.addDate("Date", dtBillingDate);
                    sql.addInt("ContractID", iContractID);
                    Connection.Execute(sql);
                    sql = new SQLString("UPDATE MTMeters m INNER JOIN SCQBillingMeters bm ON bm.MeterID = m.MeterID INNER JOIN SCQBillingEquipments be ON be.BillingEquipmentID = bm.BillingEquipmentID " +
                        "SET m.LastBilledMeter = bm.EndMeter, m.LastBilledDate = bm.EndMeterDate WHERE be.BillingID = [@BillingID] AND bm.EndMeter IS NOT NULL");
                    sql.addInt("BillingID", iBillingID);
                    Connection.Execute(sql);
                    iPosted++;
                }
                Connection.CommitTrans("SCPostBillings", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("SCPostBillings", ref bStarted);
                throw;
            }
            return iPosted;
        }
        #endregion

        /// <summary>
        /// The base amount of a contract for its coverage period (dtCoverFrom up to dtCoverThru): the base rate
        /// is the price of dRatePeriod months (or days), so the period's whole months, then its remaining days
        /// (a part of the month they fall in), are priced at that rate. The billing period and the cycle
        /// (start, months, days) frame the coverage: coverage outside the billing period is not billed, and a
        /// coverage of no length is one cycle from dtCycleStart.
        /// </summary>
        public currency CalcBaseProratedAmount(DateTime dtBillFrom, DateTime dtBillThru, DateTime dtCoverFrom, DateTime dtCoverThru, DateTime dtCycleStart,
            int iCycleMonths, int iCycleDays, double dRatePeriod, CoSCContract.enumBaseRatePeriodType enmRatePeriodType, currency cRate)
        {
            if (dRatePeriod <= 0)
                dRatePeriod = 1;
            DateTime dtFrom = dtCoverFrom > dtBillFrom ? dtCoverFrom : dtBillFrom;
            DateTime dtThru = dtCoverThru < dtBillThru ? dtCoverThru : dtBillThru;
            if (DG.DB.Utils.Basic.IsDateNull(dtFrom) || dtThru <= dtFrom)
            {
                dtFrom = dtCycleStart;
                dtThru = dtCycleStart.AddMonths(iCycleMonths).AddDays(iCycleDays);
            }
            if (dtThru <= dtFrom)
                return 0;

            double dUnits;
            if (enmRatePeriodType == CoSCContract.enumBaseRatePeriodType.Days)
            {
                dUnits = (dtThru - dtFrom).TotalDays;
            }
            else
            {
                int iMonths = (dtThru.Year - dtFrom.Year) * 12 + dtThru.Month - dtFrom.Month;
                if (dtFrom.AddMonths(iMonths) > dtThru)
                    iMonths--;
                DateTime dtRest = dtFrom.AddMonths(iMonths);
                dUnits = iMonths + (dtThru - dtRest).TotalDays / DateTime.DaysInMonth(dtRest.Year, dtRest.Month);
            }
            return (currency)Math.Round((decimal)cRate * (decimal)(dUnits / dRatePeriod), 2);
        }
    }
}
