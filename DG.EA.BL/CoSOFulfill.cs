/*
 * Turns an open sales order into an invoiced fulfillment. CreateFromSalesOrder loads the order's
 * header, its unbilled freight and its lines with quantity left; the caller then marks lines with
 * FulfillNow and FulfillQuantity. DistributeFreightToLineItems spreads the freight over those
 * lines, and ValidateAndConsolidate returns a new fulfillment holding only the lines fulfilled
 * now, while its messages stay on the original. CreateInvoiceFromFulfill dates the invoice, and
 * Save posts the invoice, records the fulfillment, advances each order line's QtyFulfilled, adds a
 * shipment for item lines and closes the order once every line is used up.
 */
using System;
using System.Collections.Generic;
using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>
    /// A fulfillment of a sales order (SOFulfills): the lines fulfilled now, invoiced on one A/R invoice to the order's
    /// bill-to customer with the order's freight and tax. Fulfilling a shipped item line (CoGroup.Type.Line) makes a
    /// shipment (SOShipments); an order with nothing left to fulfill is closed.
    /// </summary>
    public class CoSOFulfill
    {
        /// <summary>
        /// Stays IDNull until Save inserts the SOFulfills row; the detail and shipment rows are
        /// keyed on it.
        /// </summary>
        public int FulfillID = DG.DB.Utils.Basic.IDNull;
        public int SOID = DG.DB.Utils.Basic.IDNull;
        public string SONumber = "";
        public int CustomerID = DG.DB.Utils.Basic.IDNull;
        public int BillToID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public DateTime OrderDate = DG.DB.Utils.Basic.DateNull;
        public DateTime InvoiceDate = DG.DB.Utils.Basic.DateNull;
        /// <summary>
        /// CreateInvoiceFromFulfill refuses to run once this holds an invoice, so a fulfillment is
        /// invoiced once.
        /// </summary>
        public int InvoiceID = DG.DB.Utils.Basic.IDNull;
        public readonly CoCollection<CoSOFulfillDetail> Details = new CoCollection<CoSOFulfillDetail>();
        public CoSOFulfillShipTos ShipTos = new CoSOFulfillShipTos();
        public CoShTaxDetails TaxDetails = new CoShTaxDetails();
        /// <summary>
        /// Set by the caller; InvoiceTotal adds it, and Save passes it to the A/R invoice and
        /// stores it on SOFulfills.
        /// </summary>
        public currency Tax;
        public readonly CoValidateMessages ValidateMessage = new CoValidateMessages();
        public readonly CoSOFulfullMessages Messages = new CoSOFulfullMessages();
        /// <summary>The invoice is dated as the sales order rather than today.</summary>
        public bool UseSalesOrderDate;
        public bool ConsolidateBill;
        public bool ConsolidationEnabled;
        public bool ConsolidateBillingDefault;
        public DateTime ConsolidatedBillingNextBillingDate = DG.DB.Utils.Basic.DateNull;
        public currency ConsolidatedBillingDefaultMin;

        /// <summary>What the invoice comes to: the lines billed, the freight and the tax.</summary>
        public currency InvoiceTotal
        {
            get
            {
                // Every detail is summed, not only those with FulfillNow, so this is meant for the
                // copy from ValidateAndConsolidate. Example: freight 10, tax 5 and lines billing
                // 40 and 60 give 115.
                currency c = ShipTos.DefaultShipTo.Freight + Tax;
                for (int i = 0; i < Details.Count; i++) c += Details[i].BillAmount;
                return c;
            }
        }

        /// <summary>
        /// Fills the fulfillment from the sales order (its freight less what earlier fulfillments billed) and its lines that are
        /// not fully fulfilled (only iSODetailID's when given).
        /// </summary>
        public void CreateFromSalesOrder(int iSOID, int iSODetailID)
        {
            // Freight is the order's freight less what earlier fulfillments recorded; IFNULL makes
            // it the full freight when there are none. Example: order freight 30, earlier
            // fulfillments 12, so 18 is left to bill.
            SQLString sql = new SQLString("SELECT o.SONumber, o.CustomerID, o.BillToID, o.BranchID, o.OrderDate, o.TaxCodeID, o.FreightCost, " +
                "o.Freight - IFNULL((SELECT SUM(f.Freight) FROM SOFulfills f WHERE f.SOID = o.SOID), 0) AS Freight FROM SOOrders o WHERE o.SOID = [@SOID]");
            sql.addInt("SOID", iSOID);
            Results rs = null;
            try
            {
                if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
                    throw new DG.Exceptions.GeneralException("Sales order " + iSOID + " does not exist.");
                SOID = iSOID;
                SONumber = rs.NZFieldValueString("SONumber");
                CustomerID = rs.NZFieldValueInt("CustomerID");
                // With no bill-to on the order, the invoice goes to the ordering customer.
                BillToID = rs.FieldValueIsNull("BillToID") ? CustomerID : rs.FieldValueInt("BillToID");
                BranchID = rs.NZFieldValueInt("BranchID");
                // A null order date leaves OrderDate as DateNull, which makes
                // CreateInvoiceFromFulfill fall back to the server date.
                if (!rs.FieldValueIsNull("OrderDate")) OrderDate = Convert.ToDateTime(rs.FieldValue("OrderDate"));
                ShipTos.DefaultShipTo.TaxCodeID = rs.NZFieldValueInt("TaxCodeID");
                ShipTos.DefaultShipTo.Freight = rs.NZFieldValueCurrency("Freight");
                ShipTos.DefaultShipTo.FreightCost = rs.NZFieldValueCurrency("FreightCost");
            }
            finally { Connection.CloseResults(rs); }

            Details.Clear();
            // Only lines with quantity left are read; the LEFT JOIN keeps lines with no item, and
            // a null line description takes the item's.
            sql = new SQLString("SELECT d.SODetailID, d.ItemID, IFNULL(d.Description, i.Description) AS Description, d.GroupTypeID, d.Quantity, d.QtyFulfilled, d.Price, d.TaxFlag " +
                "FROM SOOrderDetails d LEFT JOIN ICItems i ON i.ItemID = d.ItemID WHERE d.SOID = [@SOID] AND d.Quantity > d.QtyFulfilled" +
                (iSODetailID != DG.DB.Utils.Basic.IDNull ? " AND d.SODetailID = [@SODetailID]" : "") + " ORDER BY d.SODetailID");
            sql.addInt("SOID", iSOID);
            // The parameter is added always but only referenced when the SODetailID filter is in
            // the text.
            sql.addInt("SODetailID", iSODetailID);
            try
            {
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        Details.Add(new CoSOFulfillDetail
                        {
                            SODetailID = rs.FieldValueInt("SODetailID"),
                            ItemID = rs.NZFieldValueInt("ItemID"),
                            Description = rs.NZFieldValueString("Description"),
                            GroupTypeID = (byte)rs.NZFieldValueInt("GroupTypeID"),
                            Quantity = rs.NZFieldValueDouble("Quantity"),
                            QtyFulfilled = rs.NZFieldValueDouble("QtyFulfilled"),
                            Price = rs.NZFieldValueCurrency("Price"),
                            TaxFlag = rs.NZFieldValueInt("TaxFlag")
                        });
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>Spreads the order's freight over the item lines fulfilled now, by what they bill; the last takes the rounding.</summary>
        public void DistributeFreightToLineItems()
        {
            List<CoSOFulfillDetail> lines = new List<CoSOFulfillDetail>();
            currency cBase = 0;
            for (int i = 0; i < Details.Count; i++)
            {
                // Cleared on every line first, so lines not fulfilled now, and non-item lines, end
                // with no freight.
                Details[i].Freight = 0;
                if (Details[i].FulfillNow && Details[i].GroupTypeID == (byte)CoGroup.Type.Line)
                {
                    lines.Add(Details[i]);
                    cBase += Details[i].BillAmount;
                }
            }
            currency cLeft = ShipTos.DefaultShipTo.Freight;
            for (int i = 0; i < lines.Count; i++)
            {
                // Each share is rounded to cents and the last line takes what is left. Example:
                // freight 10 over lines billing 20, 30 and 50 gives 2, 3 and 5; with nothing
                // billed it splits evenly, 3.33, 3.33 and 3.34. With no such lines nothing is
                // assigned.
                currency cShare = i == lines.Count - 1 ? cLeft
                    : (currency)Math.Round(cBase == 0 ? (double)ShipTos.DefaultShipTo.Freight / lines.Count : (double)ShipTos.DefaultShipTo.Freight * (double)lines[i].BillAmount / (double)cBase, 2);
                lines[i].Freight = cShare;
                cLeft -= cShare;
            }
        }

        /// <summary>
        /// Validates the fulfillment (something must be fulfilled and the bill-to customer must not be on hold: errors; a
        /// line fulfilled without a price: warning) and gives the fulfillment to invoice: the lines fulfilled now, with
        /// the order's header, freight and taxes.
        /// </summary>
        public CoSOFulfill ValidateAndConsolidate()
        {
            ValidateMessage.Clear();
            // The messages go to this object's ValidateMessage, not the returned one's.
            CoSOFulfill o = new CoSOFulfill
            {
                SOID = SOID, SONumber = SONumber, CustomerID = CustomerID, BillToID = BillToID, BranchID = BranchID, OrderDate = OrderDate,
                TaxDetails = TaxDetails == null ? new CoShTaxDetails() : TaxDetails.CopyOf()
            };
            // Only these three ship-to values are copied; Tax, InvoiceDate and UseSalesOrderDate
            // stay at their defaults on the copy.
            o.ShipTos.DefaultShipTo.TaxCodeID = ShipTos.DefaultShipTo.TaxCodeID;
            o.ShipTos.DefaultShipTo.Freight = ShipTos.DefaultShipTo.Freight;
            o.ShipTos.DefaultShipTo.FreightCost = ShipTos.DefaultShipTo.FreightCost;
            for (int i = 0; i < Details.Count; i++)
            {
                // A line with no price is only warned about and is still copied.
                if (!Details[i].FulfillNow || Details[i].FulfillQuantity <= 0) continue;
                if (Details[i].Price == (currency)0)
                    ValidateMessage.AddWarning("Line " + Details[i].Description + " has no price. ");
                o.Details.Add(Details[i].CopyOf());
            }
            // The copy is returned even with errors, so the caller has to check ValidateMessage
            // before saving it.
            if (o.Details.Count == 0)
                ValidateMessage.AddError("Sales order " + SONumber + " has nothing to fulfill. ");

            SQLString sql = new SQLString("SELECT CustomerName, OnHold FROM ARCustomers WHERE CustomerID = [@ID]");
            sql.addInt("ID", BillToID);
            Results rs = null;
            try
            {
                // No customer row for BillToID counts as a missing bill-to customer.
                if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
                    ValidateMessage.AddError("Sales order " + SONumber + " has no bill-to customer. ");
                else if (rs.FieldValueBool("OnHold"))
                    ValidateMessage.AddError("The bill-to customer " + rs.NZFieldValueString("CustomerName") + " is on hold. ");
            }
            finally { Connection.CloseResults(rs); }
            return o;
        }

        /// <summary>Sets up the invoice: dated as the order (UseSalesOrderDate) or today.</summary>
        public void CreateInvoiceFromFulfill()
        {
            // Both checks throw before any date is set, so a failed call leaves InvoiceDate
            // unchanged.
            if (InvoiceID != DG.DB.Utils.Basic.IDNull)
                throw new DG.Exceptions.ValidationFieldValueException("This fulfillment has already been invoiced.");
            if (Details.Count == 0)
                throw new DG.Exceptions.ValidationFieldValueException("Sales order " + SONumber + " has nothing to fulfill.");
            // Uses the server's date, not the local clock, when the order date is not wanted or is
            // null.
            InvoiceDate = UseSalesOrderDate && !DG.DB.Utils.Basic.IsDateNull(OrderDate) ? OrderDate.Date : DG.DB.Utils.General.GetServerDate().Date;
        }

        /// <summary>
        /// Posts the invoice (a line per fulfilled line, one for the freight), records the fulfillment and its lines,
        /// adds what was fulfilled to the order's lines, makes a shipment when an item line was fulfilled and closes the
        /// order when nothing is left. Runs in the caller's transaction.
        /// </summary>
        public void Save()
        {
            // A fulfillment not yet dated goes through CreateInvoiceFromFulfill here, which also
            // runs its guards.
            if (DG.DB.Utils.Basic.IsDateNull(InvoiceDate))
                CreateInvoiceFromFulfill();
            // InvoiceTotal already includes Tax, and is read again for the SOFulfills total from
            // the same fields.
            InvoiceID = CoConnection.Instance.AR.CreateInvoice(CustomerID, BillToID, BranchID, InvoiceDate, InvoiceTotal, Tax, DG.DB.Utils.Basic.IDNull);

            SQLStatement stmt = new SQLStatement("SOFulfills");
            stmt.addInt("SOID", SOID);
            stmt.addInt("InvoiceID", InvoiceID);
            stmt.addDate("FulfillDate", InvoiceDate);
            stmt.addCurrency("Freight", ShipTos.DefaultShipTo.Freight);
            stmt.addCurrency("Tax", Tax);
            stmt.addCurrency("Total", InvoiceTotal);
            FulfillID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
            SQLString sql;

            bool bShipment = false;
            for (int i = 0; i < Details.Count; i++)
            {
                CoSOFulfillDetail d = Details[i];
                // Each detail becomes one invoice line at FulfillQuantity times Price, billed at
                // BillAmount.
                CoConnection.Instance.AR.AddInvoiceDetail(InvoiceID, d.ItemID, d.Description, d.FulfillQuantity, d.Price, d.BillAmount);
                sql = new SQLString("INSERT INTO SOFulfillDetails (FulfillID, SODetailID, ItemID, Quantity, Price, BillAmount, Freight) " +
                    "VALUES ([@FulfillID], [@SODetailID], [@ItemID], [@Quantity], [@Price], [@BillAmount], [@Freight])");
                sql.addInt("FulfillID", FulfillID);
                sql.addInt("SODetailID", d.SODetailID);
                sql.addZNInt("ItemID", d.ItemID);
                sql.addDouble("Quantity", d.FulfillQuantity);
                sql.addCurrency("Price", d.Price);
                sql.addCurrency("BillAmount", d.BillAmount);
                sql.addCurrency("Freight", d.Freight);
                Connection.Execute(sql);
                // Raising QtyFulfilled is what drops a line from CreateFromSalesOrder once it
                // reaches Quantity.
                sql = new SQLString("UPDATE SOOrderDetails SET QtyFulfilled = QtyFulfilled + [@Quantity] WHERE SODetailID = [@SODetailID]");
                sql.addDouble("Quantity", d.FulfillQuantity);
                sql.addInt("SODetailID", d.SODetailID);
                Connection.Execute(sql);
                // At most one shipment is made per fulfillment, however many item lines it has.
                if (d.GroupTypeID == (byte)CoGroup.Type.Line) bShipment = true;
            }
            // The freight goes on its own invoice line, and only when it is nonzero.
            if (ShipTos.DefaultShipTo.Freight != (currency)0)
                CoConnection.Instance.AR.AddInvoiceDetail(InvoiceID, DG.DB.Utils.Basic.IDNull, "Freight", 1, ShipTos.DefaultShipTo.Freight, ShipTos.DefaultShipTo.Freight);

            if (bShipment)
            {
                sql = new SQLString("INSERT INTO SOShipments (FulfillID, SOID, ShipDate) VALUES ([@FulfillID], [@SOID], [@Date])");
                sql.addInt("FulfillID", FulfillID);
                sql.addInt("SOID", SOID);
                sql.addDate("Date", InvoiceDate);
                Connection.Execute(sql);
            }
            // Closes the order only when no line has quantity left. Example: lines of 5 and 3 with
            // 5 and 2 fulfilled stay open; after one more of the second it closes.
            sql = new SQLString("UPDATE SOOrders SET Status = 'C' WHERE SOID = [@SOID] AND NOT EXISTS (SELECT 1 FROM SOOrderDetails d WHERE d.SOID = [@SOID] AND d.Quantity > d.QtyFulfilled)");
            sql.addInt("SOID", SOID);
            Connection.Execute(sql);
        }
    }
}
