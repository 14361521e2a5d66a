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
    }
}
