using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>Accounts receivable operations of CoConnection.Instance.AR.</summary>
    public class CoARConnection
    {
        /// <summary>Receivables post into the G/L post period.</summary>
        public int GetPostPeriod() { return CoConnection.Instance.GL.GetPostPeriod(); }

        /// <summary>Puts a customer on hold or takes it off (ARCustomers.OnHold).</summary>
        public void SetCustomerHoldStatus(int iCustomerID, bool bOnHold)
        {
            SQLString sql = new SQLString("UPDATE ARCustomers SET OnHold = [@OnHold] WHERE CustomerID = [@CustomerID]");
            sql.addInt("OnHold", bOnHold ? 1 : 0);
            sql.addInt("CustomerID", iCustomerID);
            Connection.Execute(sql);
        }

        /// <summary>
        /// Posts an A/R invoice to the bill-to customer: the next invoice number, the whole total due, the date and post
        /// periods of its date, and the customer's way of receiving invoices (ARCustomers.InvoiceMethod, its A/R contact).
        /// Returns the InvoiceID. The lines are added by the caller (AddInvoiceDetail).
        /// </summary>
        public int CreateInvoice(int iCustomerID, int iBillToID, int iBranchID, DateTime dtDate, currency cTotal, currency cTax, int iContractID)
        {
            int iPostPeriod = GetPostPeriod();
            int iDatePeriod = CoConnection.Instance.GL.MakeDatePeriod(iPostPeriod, dtDate);
            return CreateInvoice(iCustomerID, iBillToID, iBranchID, dtDate, cTotal, cTax, iContractID, iDatePeriod, CoConnection.Instance.GL.MakePostPeriod(iPostPeriod, iDatePeriod));
        }

        /// <summary>The same, in the date and post periods given.</summary>
        public int CreateInvoice(int iCustomerID, int iBillToID, int iBranchID, DateTime dtDate, currency cTotal, currency cTax, int iContractID, int iDatePeriod, int iPostPeriod)
        {
            SQLString sql = new SQLString("INSERT INTO ARInvoices (InvoiceNumber, Type, CustomerID, BillToID, BranchID, ContractID, [Date], DueDate, Total, Due, Tax, " +
                "DatePeriod, PostPeriod, SendMethodID, SendContactID) " +
                "SELECT [@Number], 'I', [@CustomerID], [@BillToID], [@BranchID], [@ContractID], [@Date], [@Date], [@Total], [@Total], [@Tax], [@DatePeriod], [@PostPeriod], " +
                "IFNULL(c.InvoiceMethod, 1), c.ARContactID FROM ARCustomers c WHERE c.CustomerID = [@BillToID]");
            sql.addString("Number", DG.DB.Utils.Core.GetCounter("ARInvoices", "InvoiceID").ToString());
            sql.addInt("CustomerID", iCustomerID);
            sql.addInt("BillToID", iBillToID);
            sql.addZNInt("BranchID", iBranchID);
            sql.addZNInt("ContractID", iContractID);
            sql.addDate("Date", dtDate);
            sql.addCurrency("Total", cTotal);
            sql.addCurrency("Tax", cTax);
            sql.addInt("DatePeriod", iDatePeriod);
            sql.addInt("PostPeriod", iPostPeriod);
            if (Connection.Execute(sql) != 1)
                throw new DG.Exceptions.ValidationFieldValueException("The bill-to customer " + iBillToID + " does not exist.");
            return Convert.ToInt32(Connection.GetSingleDBValue("SELECT LAST_INSERT_ID()"));
        }

        /// <summary>One line of an invoice.</summary>
        public void AddInvoiceDetail(int iInvoiceID, int iItemID, string sDescription, double dQuantity, currency cPrice, currency cAmount)
        {
            SQLString sql = new SQLString("INSERT INTO ARInvoiceDetails (InvoiceID, ItemID, Description, Quantity, Price, Amount) " +
                "VALUES ([@InvoiceID], [@ItemID], [@Description], [@Quantity], [@Price], [@Amount])");
            sql.addInt("InvoiceID", iInvoiceID);
            sql.addZNInt("ItemID", iItemID);
            sql.addString("Description", sDescription ?? "", 255);
            sql.addDouble("Quantity", dQuantity);
            sql.addCurrency("Price", cPrice);
            sql.addCurrency("Amount", cAmount);
            Connection.Execute(sql);
        }
    }
}
