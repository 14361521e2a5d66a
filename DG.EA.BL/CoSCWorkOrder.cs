using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// A work order (SCWorkOrders) with its open calls. Saving and billing puts the calls to bill on one A/R invoice to
    /// the bill-to customer, recorded as a report bill group (SCReportBillGroups, PostID = the invoice).
    /// </summary>
    public class CoSCWorkOrder
    {
        public int WorkOrderID = DG.DB.Utils.Basic.IDNull;
        public string WorkOrderNumber = "";
        public int CustomerID = DG.DB.Utils.Basic.IDNull;
        public int BillToID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        /// <summary>Where the technician asked the invoice to be sent (RT request), and how (2 email, 3 fax).</summary>
        public string InvoiceTo = "";
        public int InvoiceMethod;
        public bool ConsolidateBill;
        public bool ConsolidatedBillingEnabled;
        public bool ConsolidateBillingDefault;
        public DateTime ConsolidatedBillingNextBillingDate = DG.DB.Utils.Basic.DateNull;
        public currency ConsolidatedBillingDefaultMin;
        public readonly CoSCCalls Calls = new CoSCCalls();
        public readonly CoValidateMessages ValidateMessage = new CoValidateMessages();

        internal void Load(int iWorkOrderID)
        {
            SQLString sql = new SQLString("SELECT WorkOrderNumber, CustomerID, BillToID, BranchID, InvoiceTo, InvoiceMethod FROM SCWorkOrders WHERE WorkOrderID = [@ID]");
            sql.addInt("ID", iWorkOrderID);
            Results rs = null;
            try
            {
                if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
                    throw new DG.Exceptions.GeneralException("Work order " + iWorkOrderID + " does not exist.");
                WorkOrderID = iWorkOrderID;
                WorkOrderNumber = rs.NZFieldValueString("WorkOrderNumber");
                CustomerID = rs.NZFieldValueInt("CustomerID");
                BillToID = rs.NZFieldValueInt("BillToID");
                BranchID = rs.NZFieldValueInt("BranchID");
                InvoiceTo = rs.NZFieldValueString("InvoiceTo");
                InvoiceMethod = rs.NZFieldValueInt("InvoiceMethod");
            }
            finally { Connection.CloseResults(rs); }

            Calls.Clear();
            sql = new SQLString("SELECT CallID, CallNumber, CustomerID, EquipmentID, ContractID, BillCodeID, TaxCodeID, CompletionDate, InvoiceID FROM SCCalls " +
                "WHERE WorkOrderID = [@ID] AND Status <> 'C' ORDER BY CallID");
            sql.addInt("ID", iWorkOrderID);
            try
            {
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                    {
                        CoSCCall oCall = new CoSCCall();
                        oCall.Load(rs);
                        Calls.Add(oCall);
                    }
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>
        /// Validates the work order (the bill-to customer must exist and not be on hold) and, with bValidateBilling, the
        /// billing of the calls picked for it (CoSCCall.Validate). Work-order messages go to ValidateMessage, the calls'
        /// to their own.
        /// </summary>
        public void Validate(bool bInteractive, bool bValidateBilling, bool bAcceptWarnings, bool bIgnoreCustomerContractWarning)
        {
            ValidateMessage.Clear();
            SQLString sql = new SQLString("SELECT CustomerName, OnHold FROM ARCustomers WHERE CustomerID = [@ID]");
            sql.addInt("ID", BillToID);
            Results rs = null;
            try
            {
                if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
                    ValidateMessage.AddError("Work order " + WorkOrderNumber + " has no bill-to customer.");
                else if (rs.FieldValueBool("OnHold"))
                    ValidateMessage.AddError("The bill-to customer " + rs.NZFieldValueString("CustomerName") + " is on hold.");
            }
            finally { Connection.CloseResults(rs); }

            for (int i = 0; i < Calls.Count; i++)
            {
                if (Calls[i].ValidateMe)
                    Calls[i].Validate(bValidateBilling, bAcceptWarnings, bIgnoreCustomerContractWarning);
                else
                    Calls[i].BillMe = false;
            }
        }

        /// <summary>Recalculates the calls' report totals (labor from its lines); with bCalcTaxes their taxes too.</summary>
        public void RecalcTotals(bool bCalcTaxes, bool bValidateMeOnly)
        {
            for (int i = 0; i < Calls.Count; i++)
            {
                if (bValidateMeOnly && !Calls[i].ValidateMe) continue;
                Calls[i].Report.RecalcTotals();
                if (bCalcTaxes) Calls[i].Report.CalcTax();
            }
        }

        /// <summary>Works out the taxes of the calls (of the calls to bill with bBillMeOnly), after their totals with bRecalcTotals.</summary>
        public void CalcTaxes(bool bRecalcTotals, bool bBillMeOnly)
        {
            for (int i = 0; i < Calls.Count; i++)
            {
                if (bBillMeOnly && !Calls[i].BillMe) continue;
                if (bRecalcTotals) Calls[i].Report.RecalcTotals();
                Calls[i].Report.CalcTax();
            }
        }

        /// <summary>
        /// Saves the calls to bill and bills them in one transaction: an A/R invoice to the bill-to customer dated
        /// dtBillDate with a line per call (its report less tax) and the calls' tax, a report bill group pointing at it,
        /// and the calls closed on it. Returns the ReportBillGroupID; bSaved tells the work order was saved.
        /// </summary>
        public int SaveAndBill(object frmParent, DateTime dtBillDate, ref bool bSaved)
        {
            currency cTotal = 0, cTax = 0;
            int iCount = 0;
            for (int i = 0; i < Calls.Count; i++)
            {
                if (!Calls[i].BillMe) continue;
                cTotal += Calls[i].Report.Total;
                cTax += Calls[i].Report.TaxAmount;
                iCount++;
            }
            if (iCount == 0)
                throw new DG.Exceptions.ValidationFieldValueException("Work order " + WorkOrderNumber + " has no call to bill.");

            bool bStarted = false;
            Connection.BeginTrans("SCSaveAndBill", ref bStarted);
            try
            {
                int iInvoiceID = CoConnection.Instance.AR.CreateInvoice(CustomerID, BillToID, BranchID, dtBillDate.Date, cTotal, cTax, DG.DB.Utils.Basic.IDNull);
                SQLStatement stmt = new SQLStatement("SCReportBillGroups");
                stmt.addInt("WorkOrderID", WorkOrderID);
                stmt.addInt("PostID", iInvoiceID);
                stmt.addDate("BillDate", dtBillDate);
                stmt.addBool("ConsolidateBill", ConsolidateBill);
                int iGroupID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
                for (int i = 0; i < Calls.Count; i++)
                {
                    if (!Calls[i].BillMe) continue;
                    CoConnection.Instance.AR.AddInvoiceDetail(iInvoiceID, DG.DB.Utils.Basic.IDNull, "Service call " + Calls[i].CallNumber, 1,
                        Calls[i].Report.Total - Calls[i].Report.TaxAmount, Calls[i].Report.Total - Calls[i].Report.TaxAmount);
                    Calls[i].SaveBilled(iInvoiceID, iGroupID);
                }
                Connection.CommitTrans("SCSaveAndBill", ref bStarted);
                bSaved = true;
                return iGroupID;
            }
            catch
            {
                Connection.RollbackTrans("SCSaveAndBill", ref bStarted);
                bSaved = false;
                throw;
            }
        }

        #region Autotask import: a new work order with its calls
        public DateTime TransDate = DG.DB.Utils.Basic.DateNull;
        public string MailToAttn = "", MailToName = "", MailToAddress = "", MailToCity = "", MailToState = "", MailToZip = "", MailToCountry = "";
        public string ShipToAttn = "", ShipToName = "", ShipToAddress = "", ShipToCity = "", ShipToState = "", ShipToZip = "", ShipToCountry = "";
        public int TermID = DG.DB.Utils.Basic.IDNull;
        public int ARBranchID = DG.DB.Utils.Basic.IDNull;
        public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
        /// <summary>Labor on the calls is taxed.</summary>
        public bool Taxable;
        public string Remarks = "";
        /// <summary>The work order's description (SIF import), and its ID once saved.</summary>
        public string Description = "";
        public int ID { get { return WorkOrderID; } }

        /// <summary>Recalculates every call's report totals (and with bCalcTaxes their taxes).</summary>
        public void RecalcTotals(bool bCalcTaxes)
        {
            RecalcTotals(bCalcTaxes, false);
        }

        /// <summary>
        /// Saves a new work order (SCWorkOrders) with its calls, their reports and labor, in one transaction.
        /// </summary>
        public void Save()
        {
            bool bStarted = false;
            Connection.BeginTrans("SCWorkOrderSave", ref bStarted);
            try
            {
                // "(Next)" takes the next work order number (SIF import).
                if (WorkOrderNumber == "(Next)")
                    WorkOrderNumber = DG.DB.Utils.Core.GetRegCounterEZ(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SCService, "NextWorkOrderNumber");
                SQLStatement st = new SQLStatement("SCWorkOrders");
                st.addString("WorkOrderNumber", WorkOrderNumber);
                st.addString("Description", Description);
                st.addID("CustomerID", CustomerID);
                st.addID("BillToID", BillToID);
                st.addID("BranchID", BranchID);
                st.addID("ARBranchID", ARBranchID);
                st.addDateTime("TransDate", TransDate);
                st.addID("TermID", TermID);
                st.addID("TaxCodeID", TaxCodeID);
                st.addBool("Taxable", Taxable);
                st.addString("Remarks", Remarks);
                st.addString("MailToAttn", MailToAttn); st.addString("MailToName", MailToName); st.addString("MailToAddress", MailToAddress);
                st.addString("MailToCity", MailToCity); st.addString("MailToState", MailToState); st.addString("MailToZip", MailToZip); st.addString("MailToCountry", MailToCountry);
                st.addString("ShipToAttn", ShipToAttn); st.addString("ShipToName", ShipToName); st.addString("ShipToAddress", ShipToAddress);
                st.addString("ShipToCity", ShipToCity); st.addString("ShipToState", ShipToState); st.addString("ShipToZip", ShipToZip); st.addString("ShipToCountry", ShipToCountry);
                WorkOrderID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
                for (int i = 0; i < Calls.Count; i++)
                    Calls[i].SaveNew(this);
                Connection.CommitTrans("SCWorkOrderSave", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("SCWorkOrderSave", ref bStarted);
                throw;
            }
        }
        #endregion
    }
}
