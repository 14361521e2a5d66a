using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// A service call (SCCalls) of a work order, with its service report. A call is billed once it is complete and not
    /// yet invoiced; billing closes it (Status 'C') and records its invoice.
    /// </summary>
    public class CoSCCall
    {
        public int ID = DG.DB.Utils.Basic.IDNull;
        public string CallNumber = "";
        public int CustomerID = DG.DB.Utils.Basic.IDNull;
        public int EquipmentID = DG.DB.Utils.Basic.IDNull;
        public int ContractID = DG.DB.Utils.Basic.IDNull;
        public int BillCodeID = DG.DB.Utils.Basic.IDNull;
        public DateTime CompletionDate = DG.DB.Utils.Basic.DateNull;
        /// <summary>The call was picked for this billing run: only such calls are validated.</summary>
        public bool ValidateMe;
        /// <summary>The call goes on the invoice.</summary>
        public bool BillMe;
        public CoSCQReport Report = new CoSCQReport();
        public readonly CoValidateMessages ValidateMessage = new CoValidateMessages();

        internal void Load(Results rs)
        {
            ID = rs.FieldValueInt("CallID");
            CallNumber = rs.NZFieldValueString("CallNumber");
            CustomerID = rs.NZFieldValueInt("CustomerID");
            EquipmentID = rs.NZFieldValueInt("EquipmentID");
            ContractID = rs.NZFieldValueInt("ContractID");
            BillCodeID = rs.NZFieldValueInt("BillCodeID");
            if (!rs.FieldValueIsNull("CompletionDate")) CompletionDate = Convert.ToDateTime(rs.FieldValue("CompletionDate"));
            BillMe = !DG.DB.Utils.Basic.IsDateNull(CompletionDate) && rs.FieldValueIsNull("InvoiceID");
            Report = new CoSCQReport();
            Report.Load(ID, rs.NZFieldValueInt("TaxCodeID"));
        }

        /// <summary>
        /// Checks the call can be billed: it must be complete and have a bill code (errors); its contract should belong to
        /// the call's customer (unless bIgnoreCustomerContractWarning) and not have expired, and its labor should have
        /// hours (warnings). A call with an error, or with a warning when warnings are not accepted, is not billed.
        /// </summary>
        public void Validate(bool bValidateBilling, bool bAcceptWarnings, bool bIgnoreCustomerContractWarning)
        {
            ValidateMessage.Clear();
            if (DG.DB.Utils.Basic.IsDateNull(CompletionDate))
                ValidateMessage.AddError("Call " + CallNumber + " is not complete.");
            if (bValidateBilling)
            {
                if (BillCodeID == DG.DB.Utils.Basic.IDNull)
                    ValidateMessage.AddError("Call " + CallNumber + " has no bill code.");
                if (ContractID != DG.DB.Utils.Basic.IDNull)
                {
                    SQLString sql = new SQLString("SELECT ContractNumber, CustomerID, ExpDate FROM SCContracts WHERE ContractID = [@ID]");
                    sql.addInt("ID", ContractID);
                    Results rs = null;
                    try
                    {
                        if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                        {
                            if (!bIgnoreCustomerContractWarning && rs.NZFieldValueInt("CustomerID") != CustomerID)
                                ValidateMessage.AddWarning("Call " + CallNumber + ": contract " + rs.NZFieldValueString("ContractNumber") + " belongs to another customer.");
                            if (!rs.FieldValueIsNull("ExpDate") && !DG.DB.Utils.Basic.IsDateNull(CompletionDate) && Convert.ToDateTime(rs.FieldValue("ExpDate")) < CompletionDate.Date)
                                ValidateMessage.AddWarning("Call " + CallNumber + ": contract " + rs.NZFieldValueString("ContractNumber") + " had expired.");
                        }
                    }
                    finally { Connection.CloseResults(rs); }
                }
                for (int i = 0; i < Report.Labors.Count; i++)
                    if (Report.Labors[i].LaborHours <= 0)
                        ValidateMessage.AddWarning("Call " + CallNumber + " has labor without hours.");
            }
            if (ValidateMessage.ContainsError() || (!bAcceptWarnings && ValidateMessage.ContainsWarning()))
                BillMe = false;
        }

        #region Autotask import: a new call of a new work order
        public int TechnicianID = DG.DB.Utils.Basic.IDNull;
        public int CallTypeID = DG.DB.Utils.Basic.IDNull;
        public int BillToID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public int ItemID = DG.DB.Utils.Basic.IDNull;
        public int LocationID = DG.DB.Utils.Basic.IDNull;
        public int PriorityID = DG.DB.Utils.Basic.IDNull;
        public int OnHoldCodeID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The state the call is saved in: "H" on hold, "OKB" ready to bill.</summary>
        public string TempStatus = "";
        public DateTime TransDate = DG.DB.Utils.Basic.DateNull;
        public DateTime ReqDate = DG.DB.Utils.Basic.DateNull;
        public DateTime EstStartDate = DG.DB.Utils.Basic.DateNull;
        public string Description = "";
        public string Notes = "";
        public readonly CoAddress CallAddress = new CoAddress();
        public string EquipSerialNumber = "";
        public string EquipItemDescription = "";
        public DateTime EquipWarrantyDate = DG.DB.Utils.Basic.DateNull;
        public string EquipLocation = "";
        /// <summary>SIF import: who called, and the call's SLA code (SCSLACodes).</summary>
        public int CallerContactID = DG.DB.Utils.Basic.IDNull;
        public int SLACodeID = DG.DB.Utils.Basic.IDNull;

        /// <summary>The call's SLA code is its customer's (ARCustomers.SLACodeID).</summary>
        public void SetSLACode()
        {
            SQLString sql = new SQLString("SELECT SLACodeID FROM ARCustomers WHERE CustomerID = [@ID]");
            sql.addInt("ID", CustomerID);
            SLACodeID = Connection.GetSingleDBValueInt(sql);
        }

        /// <summary>The estimated start is dtFrom; the requested date is the SLA code's response hours after it.</summary>
        public void ResetReqDateAndEstStartDate(DateTime dtFrom)
        {
            SQLString sql = new SQLString("SELECT ResponseHours FROM SCSLACodes WHERE SLACodeID = [@ID]");
            sql.addInt("ID", SLACodeID);
            EstStartDate = dtFrom;
            ReqDate = dtFrom.AddHours(Connection.GetSingleDBValueInt(sql));
        }

        /// <summary>The state the call is saved in: "P" preliminary, "H" on hold, "OKB" ready to bill.</summary>
        public void SetStatus(string sStatus)
        {
            TempStatus = sStatus;
        }

        /// <summary>
        /// Inserts the call into SCCalls on the work order (pending), then its report and labor. A call ready to bill
        /// ("OKB") is complete on its date, so the billing takes it; one on hold ("H") is not.
        /// </summary>
        internal void SaveNew(CoSCWorkOrder oWorkOrder)
        {
            bool bReady = TempStatus == "OKB";
            // "(Next)" takes the next call number (SIF import).
            if (CallNumber == "(Next)")
                CallNumber = DG.DB.Utils.Core.GetRegCounterEZ(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SCService, "NextCallNumber");
            SQLStatement st = new SQLStatement("SCCalls");
            st.addInt("WorkOrderID", oWorkOrder.WorkOrderID);
            st.addString("CallNumber", CallNumber);
            st.addID("CallerContactID", CallerContactID);
            st.addID("SLACodeID", SLACodeID);
            st.addID("CustomerID", CustomerID);
            st.addID("BillToID", BillToID);
            st.addID("EquipmentID", EquipmentID);
            st.addID("ItemID", ItemID);
            st.addID("ContractID", ContractID);
            st.addID("BillCodeID", BillCodeID);
            st.addID("CallTypeID", CallTypeID);
            st.addID("TechnicianID", TechnicianID);
            st.addID("BranchID", BranchID);
            st.addID("LocationID", LocationID);
            st.addID("PriorityID", PriorityID);
            st.addID("OnHoldCodeID", OnHoldCodeID);
            st.addID("TaxCodeID", Report.TaxCodeID);
            st.addString("Status", "P");
            st.addString("TempStatus", TempStatus);
            st.addDateTime("TransDate", TransDate);
            st.addDateTime("ReqDate", ReqDate);
            st.addDateTime("EstStartDate", EstStartDate);
            if (bReady) st.addDateTime("CompletionDate", TransDate);
            st.addString("Description", Description, 255);
            st.addString("Notes", Notes);
            st.addString("AddressAttention", CallAddress.Attention);
            st.addString("AddressStreet", CallAddress.Street);
            st.addString("AddressCity", CallAddress.City);
            st.addString("AddressState", CallAddress.State);
            st.addString("AddressZip", CallAddress.Zip);
            st.addString("AddressCountry", CallAddress.Country);
            st.addString("EquipSerialNumber", EquipSerialNumber, 30);
            st.addString("EquipItemDescription", EquipItemDescription, 255);
            st.addDateTime("EquipWarrantyDate", EquipWarrantyDate);
            st.addString("EquipLocation", EquipLocation, 128);
            ID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
            if (bReady) CompletionDate = TransDate;
            Report.CallID = ID;
            Report.SaveNew();
        }
        #endregion

        /// <summary>Saves the call's report and closes the call on its invoice.</summary>
        internal void SaveBilled(int iInvoiceID, int iReportBillGroupID)
        {
            Report.Save();
            SQLString sql = new SQLString("UPDATE SCCalls SET Status = 'C', InvoiceID = [@InvoiceID], ReportBillGroupID = [@GroupID] WHERE CallID = [@ID]");
            sql.addInt("InvoiceID", iInvoiceID);
            sql.addInt("GroupID", iReportBillGroupID);
            sql.addInt("ID", ID);
            Connection.Execute(sql);
        }
    }
}
