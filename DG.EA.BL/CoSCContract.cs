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
        public enum enumValidateAndSetForFinalBillingAndOrRenewalMode
        {
            enumFinalBilling = 1,
            enumRenewal = 2,
            enumFinalBillingAndRenewal = 3
        }

        private int _iContractID;
        private string _sNumber;
        private bool _bActive;
        private DateTime _dtFinalBill = DG.DB.Utils.Basic.DateNull;
        private int _iTermMonths;
        private DateTime _dtRenewStart = DG.DB.Utils.Basic.DateNull;
        private bool _bRenewed;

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
            sMessage = string.Empty;
            bLogEvents = false;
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
            _dtFinalBill = dtCalculation;
            _bActive = false;
            bLogEvents = true;
            iResult = 0;
            return true;
        }

        /// <summary>Writes the final billing and its event.</summary>
        public void Save()
        {
            SQLString sql = new SQLString("UPDATE SCContracts SET Active = [@Active], FinalBillDate = [@FinalBill] WHERE ContractID = [@ID]");
            sql.addBool("Active", _bActive);
            sql.addDateTime("FinalBill", _dtFinalBill);
            sql.addInt("ID", _iContractID);
            Connection.Execute(sql);
            SQLString ev = new SQLString("INSERT INTO SCContractEvents (ContractID, EventDate, Description) VALUES ([@ID], [@Date], 'Final billing')");
            ev.addInt("ID", _iContractID);
            ev.addDateTime("Date", _dtFinalBill);
            Connection.Execute(ev);
        }

        /// <summary>Sets up the renewal: it starts the day after the final billing (today when there was none).</summary>
        public void Renew()
        {
            if (_iTermMonths <= 0)
                throw new DG.Exceptions.ValidationFieldValueException("The contract " + _sNumber + " has no term to renew for.");
            _dtRenewStart = (DG.DB.Utils.Basic.IsDateNull(_dtFinalBill) ? DateTime.Today : _dtFinalBill.Date).AddDays(1);
            _bRenewed = true;
        }

        /// <summary>Saves the renewal set up by Renew as a new contract; returns its ContractID.</summary>
        public int SaveRenewal(int iContractID)
        {
            if (!_bRenewed)
                throw new InvalidOperationException("Renew was not called.");
            bool bStarted = false;
            Connection.BeginTrans("SCRenewal", ref bStarted);
            try
            {
                SQLString ins = new SQLString("INSERT INTO SCContracts (ContractNumber, CustomerID, BillCodeID, ContractTypeID, ExpCopies, Renewable, TermMonths, StartDate, ExpDate, Active, PreviousContractID) " +
                    "SELECT CONCAT(ContractNumber, '-R'), CustomerID, BillCodeID, ContractTypeID, ExpCopies, Renewable, TermMonths, [@Start], DATE_SUB(DATE_ADD([@Start], INTERVAL TermMonths MONTH), INTERVAL 1 DAY), 1, ContractID " +
                    "FROM SCContracts WHERE ContractID = [@ID]");
                ins.addDate("Start", _dtRenewStart);
                ins.addInt("ID", iContractID);
                Connection.Execute(ins);
                int iNew = Convert.ToInt32(Connection.GetSingleDBValue("SELECT LAST_INSERT_ID()"));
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
