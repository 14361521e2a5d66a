/*
 * Runs a scheduled task that invoices sales orders automatically. A stored procedure lists orders
 * matching the task's order and customer filters. Each order is checked, locked with
 * Core.CheckOut, fulfilled, validated, consolidated, taxed and saved as an invoice inside a
 * transaction, then checked back in. A second pass over the same collection queues the new
 * invoices to the document queue and prints packing and picking lists as the task settings ask,
 * and a final step emails an HTML summary. Each order's progress and messages live on one
 * clsAutoInvoiceSalesProperties object that all three steps read and write, so they must run in
 * that order.
 */
using DG;
using System;
using DG.DB;
using DG.Resources;
using DG.EA.BL;
using RPF;
using DG.DB.Utils;
using DG.Utils;
using DG.Exceptions;

namespace eAgent.TaskEngine
{
    #region class clsAutoInvoiceSalesOrders

    /// <summary>
    /// Task type derived from TaskBase. Beyond the last notification address it keeps no state
    /// between runs, since OnExecute builds a fresh collection every time.
    /// </summary>
    public class clsAutoInvoiceSalesOrders : TaskBase
    {
        /// <summary>
        /// Class name used as the resource section for every localized string this class fetches,
        /// and as the key for the task type name itself.
        /// </summary>
        private const string ME_NAME = "clsAutoInvoiceSalesOrders";
        private string strNotificationEmail = string.Empty;

        /// <summary>
        /// Fallback display values only; the constructor's call to Localize replaces both from the
        /// resource table.
        /// </summary>
        private string _sTaskTypeName = "[Auto invoice sales orders]";
        private string _sTaskCategoryName = "DecreasingCosts";

        public clsAutoInvoiceSalesOrders()
        {
            this.Localize();
        }

        /// <summary>
        /// The type name is looked up with the class name as its key, while the category lookup
        /// uses the field's current value "DecreasingCosts" as its key, so it depends on that field
        /// still holding its initial value.
        /// </summary>
        private void Localize()
        {
            this._sTaskTypeName = Strings.StringGet(ME_NAME, ME_NAME);
            this._sTaskCategoryName = Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        public override string TaskTypeName
        {
            get { return _sTaskTypeName; }
        }

        public override string TaskCategoryName
        {
            get { return _sTaskCategoryName; }
        }

        //-------------------------------------------------------------
        public override void OnExecute(CoVWTask task)
        {
            // Runs outside the try, so a failure here leaves no order checked out. The rest of the
            // method makes three passes over cProps: invoice each order, then queue and print,
            // then notify.
            TaskUtils.CrystalRequire();

            // Declared outside the try so the catch below can release fulfillment objects and
            // check every listed order back in if anything escapes.
            clsAutoInvoiceSalesProperties oInvoiceProps = null;
            CoCollection<clsAutoInvoiceSalesProperties> cProps = null;
            try
            {
                Results oRes = null;
                cProps = null;
                string strUser = string.Empty;
                // Receive the lock holder and lock time through CheckOut's ref parameters; they
                // are used only to describe an order that is already in use.
                DateTime dtmDate = Basic.DateNull;

                // One entry per listed order. Entries are never removed during the passes, so the
                // summary can report orders that failed as well as those invoiced.
                cProps = new CoCollection<clsAutoInvoiceSalesProperties>();
                Command oListCmd = new Command();
                // The procedure receives the shipped-only flag and two WHERE fragments built from
                // the saved order and customer filter dialogs. It must return SOID, SONumber and
                // CustomerName columns for each order.
                oListCmd.SetProcedure("agnt_SCAutoInvoiceSOList");
                oListCmd.AddBool("@vb_FulfillOnlyCompletelyShipped",
                        task.Settings["FulfillOnlyCompletelyShipped"].ParamValueBool);
                oListCmd.AddString("@vs_OrderWhere",
                        task.Settings["OrderFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);
                oListCmd.AddString("@vs_CustomerWhere",
                        task.Settings["CustomerFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);

                if (Connection.ExecuteNestedCommandWithRs(oListCmd, out oRes))
                {
                    while (oRes.HasMoreRecords())
                    {
                        oInvoiceProps = new clsAutoInvoiceSalesProperties();

                        // Every entry gets its own empty fulfill object up front; it is only
                        // populated later if the order passes the checks.
                        oInvoiceProps.SalesFulfill = CoConnection.Instance.SO.Fulfills.Create();
                        oInvoiceProps.SOID = oRes.FieldValueInt("SOID");
                        oInvoiceProps.SONumber = oRes.FieldValueString("SONumber");
                        oInvoiceProps.CustomerName = oRes.FieldValueString("CustomerName");
                        cProps.Add(oInvoiceProps);

                        oRes.MoveNext();
                    }
                }
                // Results are closed whether or not rows came back, so an empty list just yields
                // an empty cProps, and the notification returns early.
                Connection.CloseResults(oRes);
                oRes = null;

                // First pass. Each order ends with its outcome in BillErrors, BillWarning,
                // BillMessages or an InvoiceID. Process marks rows that belong in the emailed
                // summary, so every early failure sets it along with its error text.
                for (int i = 0; i < cProps.Count; i++)
                {
                    oInvoiceProps = cProps[i];

                    //if sales order has been scanned with Digital Barcode fail
                    if (Core.DBCCheckedOut((int)Core.CO_TABLE_ENUM.SO_ORDERS, oInvoiceProps.SOID))
                    {
                        // This check comes before CheckOut, so the continue leaves nothing to
                        // check in.
                        oInvoiceProps.BillErrors = "Sales Order has been scanned with Digital Barcode.  Cannot invoice until items are shipped.";
                        oInvoiceProps.Process = true;
                        continue;
                    }

                    // Locks the order while it is invoiced. When the lock is refused, the order is
                    // skipped before the CheckIn below, because this run does not hold the lock.
                    if (!Core.CheckOut((int)Core.CO_TABLE_ENUM.SO_ORDERS,
                        oInvoiceProps.SOID, ref strUser, ref dtmDate))
                    {
                        oInvoiceProps.BillErrors = "Sales Order is currently in use.\r\n\tUser: " +
                            strUser + "\r\n\tSince: " + dtmDate.ToString();
                        oInvoiceProps.Process = true;
                        continue;
                    }

                    // When IsFulfillable returns false, it has already recorded its error text and
                    // set Process. The order then falls straight through to the CheckIn below.
                    if (IsFulfillable(oInvoiceProps))
                    {
                        try
                        {
                             // Any exception from here to the end of the try is caught below and
                             // becomes the order's BillErrors, so one bad order does not stop the
                             // other orders.
                             oInvoiceProps.SalesFulfill.CreateFromSalesOrder(oInvoiceProps.SOID, Basic.IDNull);
                            // Each detail is first marked for fulfillment. With FulfillOnlyShipped
                            // on, details of group type Line are unmarked and skipped; every other
                            // detail sets Process and gets its bill amount. Example: with the
                            // setting on, an order of two Line details and one other detail
                            // fulfills only the other one and leaves CreatesNewShipment false;
                            // with it off, all three fulfill and CreatesNewShipment becomes true.
                            for (int j = 0; j < oInvoiceProps.SalesFulfill.Details.Count; j++)
                            {
                                oInvoiceProps.SalesFulfill.Details[j].FulfillNow = true;
                                if (task.Settings["FulfillOnlyShipped"].ParamValueBool &&
                                    oInvoiceProps.SalesFulfill.Details[j].GroupTypeID == (byte)CoGroup.Type.Line)
                                {
                                    oInvoiceProps.SalesFulfill.Details[j].FulfillNow = false;
                                    continue;
                                }
                                else
                                {
                                    oInvoiceProps.Process = true;
                                    if (oInvoiceProps.SalesFulfill.Details[j].GroupTypeID == (byte)CoGroup.Type.Line)
                                    {
                                        oInvoiceProps.CreatesNewShipment = true;
                                    }
                                    oInvoiceProps.SalesFulfill.Details[j].SetBillAmount();
                                }
                            }

                            // Orders that failed a check never reach here, so Process is true only
                            // if at least one detail was fulfilled. An order with nothing to bill
                            // is checked in with no invoice and no summary row.
                            if (oInvoiceProps.Process)
                            {
                                // Freight is spread onto the lines and tax details are loaded from
                                // the default ship-to's tax code before ValidateAndConsolidate,
                                // which returns the separate object that is later saved.
                                oInvoiceProps.SalesFulfill.DistributeFreightToLineItems();

                                oInvoiceProps.SalesFulfill.TaxDetails =
                                    CoConnection.Instance.SH.GetTaxDetails(oInvoiceProps.SalesFulfill.ShipTos.DefaultShipTo.TaxCodeID);

                                oInvoiceProps.SalesFulfillConsolidated =
                                    oInvoiceProps.SalesFulfill.ValidateAndConsolidate();

                                // UseSalesOrderDate is true only when the InvoiceDate parameter
                                // exists and holds 1; any other value, or a missing parameter,
                                // sets it false.
                                int iUseSOOrInvDate = task.Settings["InvoiceDate"].ParamValueInt;
                                oInvoiceProps.SalesFulfillConsolidated.UseSalesOrderDate =
                                    task.Settings.ParamExists("InvoiceDate") && iUseSOOrInvDate == 1;

                                // Messages are appended to BillErrors or BillWarning with no
                                // separator between them. Any message whose Value is not the Error
                                // type counts as a warning.
                                for (int j = 0; j < oInvoiceProps.SalesFulfill.ValidateMessage.Count; j++)
                                {
                                    if (oInvoiceProps.SalesFulfill.ValidateMessage[j].Value ==
                                        (int)CoDGInvoiceBase.TypeEnum.Error)
                                    {
                                        oInvoiceProps.BillErrors = oInvoiceProps.BillErrors +
                                            oInvoiceProps.SalesFulfill.ValidateMessage[j].Message;
                                    }
                                    else
                                    {
                                        oInvoiceProps.BillWarning = oInvoiceProps.BillWarning +
                                            oInvoiceProps.SalesFulfill.ValidateMessage[j].Message;
                                    }
                                }

                                // Invoices only when validation found no error and either found no
                                // warning or StopOnWarning is off. Example: one warning with
                                // StopOnWarning on skips the invoice but keeps the warning text
                                // for the summary; the same warning with StopOnWarning off still
                                // invoices.
                                if (!oInvoiceProps.SalesFulfill.ValidateMessage.ContainsError() &&
                                   (!oInvoiceProps.SalesFulfill.ValidateMessage.ContainsWarning() || !task.Settings["StopOnWarning"].ParamValueBool))
                                {
                                    // Freight and freight cost are copied from the source
                                    // fulfill's default ship-to onto the consolidated one, before
                                    // billing settings and tax are applied.
                                    oInvoiceProps.SalesFulfillConsolidated.ShipTos.DefaultShipTo.Freight =
                                        oInvoiceProps.SalesFulfill.ShipTos.DefaultShipTo.Freight;

                                    oInvoiceProps.SalesFulfillConsolidated.ShipTos.DefaultShipTo.FreightCost =
                                        oInvoiceProps.SalesFulfill.ShipTos.DefaultShipTo.FreightCost;

                                    // Must run while SalesFulfill is still set, since it reads
                                    // BillToID from it. It may set ConsolidateBill, which later
                                    // decides whether the invoice is sent.
                                    SetConsolidatedBilling(oInvoiceProps);

                                    // Tax is calculated on the consolidated object after the
                                    // consolidated billing settings are applied and before the
                                    // invoice is created from it.
                                    oInvoiceProps.SalesFulfillConsolidated.Tax =
                                        TaxEngine.CalcTax(oInvoiceProps.SalesFulfillConsolidated);

                                    bool bExternal = false;
                                    // CreateInvoiceFromFulfill and Save are committed together or
                                    // rolled back together. bExternal is passed to CommitTrans and
                                    // RollbackTrans under the same transaction name. On failure
                                    // the rethrow reaches the per-order catch, which records the
                                    // message.
                                    Connection.BeginTrans("E-AGENT INVOICE", ref bExternal);
                                    try
                                    {
                                        oInvoiceProps.SalesFulfillConsolidated.CreateInvoiceFromFulfill();
                                        oInvoiceProps.SalesFulfillConsolidated.Save();
                                        Connection.CommitTrans("E-AGENT INVOICE", ref bExternal);
                                    }
                                    catch
                                    {
                                        Connection.RollbackTrans("E-AGENT INVOICE", bExternal);
                                        throw;
                                    }

                                    // Set only after a successful commit. The second pass treats
                                    // an InvoiceID other than IDNull as proof that an invoice
                                    // exists.
                                    oInvoiceProps.InvoiceID = oInvoiceProps.SalesFulfillConsolidated.InvoiceID;
                                    // Loads the invoice number, send method, address and
                                    // zero-dollar flag that queueing and the summary need.
                                    oInvoiceProps.SetInvoiceInfo();

                                    // An invoice held for consolidated billing is never queued.
                                    // Its note goes into SendErrors and shows in the summary's
                                    // message cell.
                                    if (oInvoiceProps.SalesFulfillConsolidated.ConsolidateBill)
                                    {
                                        oInvoiceProps.SendErrors = "This invoice is set for consolidated billing.  " +
                                            "The invoice will not be sent at this time.";
                                    }
                                    else
                                    {
                                        oInvoiceProps.Send = true;
                                    }
                                }

                                // Runs whether or not the invoice was created. When other
                                // fulfillment messages exist for the order, only the first one is
                                // kept.
                                if (oInvoiceProps.SalesFulfill.Messages.LoadOtherMessages(oInvoiceProps.SalesFulfill.SOID,
                                    (byte)CoSOFulfullMessages.EnumType.FulfullOrder))
                                {
                                    oInvoiceProps.BillMessages = oInvoiceProps.SalesFulfill.Messages[0].Message;
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            // The full exception goes to the trace. Only its message is kept, and
                            // it replaces any BillErrors text gathered so far.
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                            oInvoiceProps.BillErrors = e.Message;
                        }
                        finally
                        {
                            // Releases both fulfill objects for every order that reached
                            // fulfillment, whether it succeeded or not. The later passes use only
                            // the plain fields.
                            oInvoiceProps.SalesFulfill = null;
                            oInvoiceProps.SalesFulfillConsolidated = null;
                        }
                    }

                    // Reached for every order this run checked out, whether it was invoiced,
                    // failed a check or validation, or threw.
                    Core.CheckIn((int)Core.CO_TABLE_ENUM.SO_ORDERS, oInvoiceProps.SOID, false);
                }

                // One report service is created and shared by every packing and picking print in
                // the second pass.
                RPF.CoReportRPF oRptRPF = new RPF.CoReportRPF();
                oRptRPF.InitService();

                string strResult = string.Empty;
                // Second pass. Queueing and printing start only after every order has been
                // invoiced and checked in.
                for (int i = 0; i < cProps.Count; i++)
                {
                    oInvoiceProps = cProps[i];

                    // Queues only invoices that were created, are not held for consolidated
                    // billing, and belong to processed orders. SendToDocQueue covers invoices with
                    // a nonzero total and SendZeroToDocQueue those totalling zero. Example: a
                    // zero-dollar invoice with only SendToDocQueue on is not queued.
                    if (oInvoiceProps.InvoiceID != Basic.IDNull && oInvoiceProps.Send &&
                        oInvoiceProps.Process)
                    {
                        if ((task.Settings["SendToDocQueue"].ParamValueBool && !oInvoiceProps.ZeroDollar) ||
                            (task.Settings["SendZeroToDocQueue"].ParamValueBool && oInvoiceProps.ZeroDollar))
                        {
                            strResult = SendReportToDocQ(oInvoiceProps);

                            // An empty result means the document was queued. Any other text is
                            // appended to SendErrors after a line break.
                            if (strResult == "")
                            {
                                oInvoiceProps.WasSent = true;
                            }
                            else
                            {
                                oInvoiceProps.SendErrors = oInvoiceProps.SendErrors +
                                    "\r\nInvoice could not be sent.  " + strResult;
                            }
                        }
                    }

                    // Packing and picking lists print only for invoices whose fulfillment included
                    // a Line detail, and each list has its own setting and printer.
                    if (oInvoiceProps.InvoiceID != Basic.IDNull && 
                        oInvoiceProps.CreatesNewShipment)
                    {
                        if (task.Settings["PrintPackingList"].ParamValueBool)
                        {
                            PrintPackList(oRptRPF, task.Settings["PackingPrinter"].ParamValueString, oInvoiceProps.InvoiceID,
                                task.Settings["PACKINGINCLUDECANCEL"].ParamValueBool,
                                task.Settings["PACKINGINCLUDEBACKORDER"].ParamValueBool,
                                task.Settings["PACKINGINCLUDEPREVIOUSLYSHIPPED"].ParamValueBool);
                        }

                        if (task.Settings["PrintPickingList"].ParamValueBool)
                        {
                            PrintPickList(oRptRPF, task.Settings["PickingPrinter"].ParamValueString, oInvoiceProps.InvoiceID,
                                task.Settings["PickingIncludeCancel"].ParamValueBool,
                                task.Settings["PickingIncludeBackOrder"].ParamValueBool,
                                task.Settings["PickingIncludePreviouslyShipped"].ParamValueBool);
                        }
                    }
                }
                oRptRPF = null;

                // Runs after both passes so the summary can show queue status and send errors.
                SendNotification(task, cProps);

                oInvoiceProps = null;
                // On success the collection is simply cleared; the catch below also checks every
                // order in before clearing it.
                cProps.Clear();
            }
            catch
            {
                // Reached when an exception escapes the per-order handling. Every listed order is
                // checked in, whether or not this run had checked it out, and the exception is
                // rethrown to the caller.
                oInvoiceProps = null;
                if (cProps != null)
                {
                    for (int i = 0; i < cProps.Count; i++)
                    {
                        cProps[i].SalesFulfill = null;
                        cProps[i].SalesFulfillConsolidated = null;
                        Core.CheckIn((int)Core.CO_TABLE_ENUM.SO_ORDERS,
                            cProps[i].SOID, false);
                    }
                }
                cProps.Clear();
                throw;
            }
        }

        /// <summary>
        /// Returns false with a localized error when the order is on hold, its order type disallows
        /// fulfilling, or it needs an approval it lacks. The checks run in that order and the first
        /// match wins. When ExecuteSQLStringWithRs returns false, no check runs and the result
        /// stays true.
        /// </summary>
        private bool IsFulfillable(clsAutoInvoiceSalesProperties oAutoInvoiceProps)
        {
	        bool bRetVal = true;
			Results oRes = null; 
			SQLString strSQL = new SQLString();
			strSQL.Reset();
			strSQL.Append(
@"
SELECT o.OnHold, ot.AllowFulfilling, o.ApprovedByID, o.BaseTypeID 
FROM SOOrders o 
INNER JOIN SOOrderTypes ot ON ot.OrderTypeID = o.OrderTypeID 
WHERE o.SOID = [@SOID]");
            // Fills the [@SOID] placeholder in the query text.
            strSQL.addInt("@SOID", oAutoInvoiceProps.SOID);
            if (Connection.ExecuteSQLStringWithRs(strSQL, out oRes))
            {
                if (oRes.FieldValueBool("OnHold"))
                {
                    oAutoInvoiceProps.BillErrors = Strings.MessageStringGet(ME_NAME, "ThisOrderIsOnHoldAndCannotBeFulfilled");
                    oAutoInvoiceProps.Process = true;
                    bRetVal = false;
                }
    	        else if (!oRes.FieldValueBool("AllowFulfilling"))
                {
                    oAutoInvoiceProps.BillErrors = Strings.MessageStringGet(ME_NAME, "TheOrderTypeOnThisSalesOrderDoesNotAllowFulfilling");
                    oAutoInvoiceProps.Process = true;
                    bRetVal = false;
                }
                else if (oRes.FieldValueID("BaseTypeID") == (int)CoSOOrders.BaseType.Order &&  
                    Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.ServiceCore, "RequireOrderApproval") &&
                    oRes.NZFieldValueID("ApprovedByID") == Basic.IDNull)
                {
                    // Approval is required only for orders whose base type is Order, and only when
                    // the RequireOrderApproval registry value is on; an order with a null
                    // ApprovedByID then fails.
                    oAutoInvoiceProps.BillErrors = Strings.MessageStringGet(ME_NAME, "ThisOrderHasNotYetBeenApproved");
                    oAutoInvoiceProps.Process = true;
                    bRetVal = false;
                }
            }
            // Results are closed on every path, including when no row came back.
            Connection.CloseResults(oRes);
			return bRetVal;
        }

        //----------------------------------------------------------
        private void SetConsolidatedBilling(clsAutoInvoiceSalesProperties oAutoInvoiceProps)
        {
            // Applies the bill-to customer's consolidated billing settings to
            // SalesFulfillConsolidated. When ConsolidatedBillingEnabled is false or no row is
            // returned, the consolidated object is left untouched.
            CoSOFulfill oSO = null;
            Results oRes = null;
            SQLString strSQL = new SQLString();

            strSQL.Append(
"SELECT ConsolidatedBillingEnabled, " +
"ConsolidatedBillingMinBillingAmount, " +
"ConsolidatedBillingFlag, " +
"ConsolidatedBillingDefaultMin, " +
"ConsolidatedBillingCycleID, " +
"ConsolidatedBillingNextBillingDate " +
"FROM ARCustomers " +
"WHERE CustomerID = [@CustomerID] ");
            strSQL.addInt("@CustomerID", oAutoInvoiceProps.SalesFulfill.BillToID);
            if (Connection.ExecuteSQLStringWithRs(strSQL, out oRes))
            {
                if (oRes.FieldValueBool("ConsolidatedBillingEnabled"))
                {
                    oSO = oAutoInvoiceProps.SalesFulfillConsolidated;
                    oSO.ConsolidationEnabled = true;
                    // The default is on when the flag has the bit worth 4 set. Example: a flag of
                    // 5 or 12 turns it on; 3 or 8 does not.
                    oSO.ConsolidateBillingDefault = (oRes.FieldValueInt("ConsolidatedBillingFlag") & 4) == 4;
                    oSO.ConsolidatedBillingNextBillingDate = oRes.NZFieldValueDateTime("ConsolidatedBillingNextBillingDate");
                    // The minimum is read as an int and then cast to currency.
                    oSO.ConsolidatedBillingDefaultMin = (currency)oRes.FieldValueInt("ConsolidatedBillingDefaultMin");
                    // With the default on, a minimum of 0 always consolidates, and a positive
                    // minimum consolidates only invoices below it. Example: a minimum of 100 holds
                    // a total of 80 but not 120. With the default off, or a negative minimum,
                    // ConsolidateBill keeps its previous value.
                    if (oSO.ConsolidateBillingDefault && oSO.ConsolidatedBillingDefaultMin == (currency)0)
                    {
                        oSO.ConsolidateBill = true;
                    }
                    else if(oSO.ConsolidateBillingDefault && (double)oSO.ConsolidatedBillingDefaultMin > 0)
                    {
                        oSO.ConsolidateBill = (double)oSO.InvoiceTotal < (double)oSO.ConsolidatedBillingDefaultMin;
                    }
                    oSO = null;
                }
            }

            Connection.CloseResults(oRes);
        }

        //-------------------------------------------------------------
        private string SendReportToDocQ(clsAutoInvoiceSalesProperties oAutoInvoiceProps)
        {
            // Returns an empty string on success and descriptive text otherwise. Exceptions while
            // queueing become "Error: " text instead of propagating, so the second pass moves on
            // to the next invoice.
            string ret = string.Empty;

            try
            {
                //add to doc queue
                if (oAutoInvoiceProps.InvoiceID != Basic.IDNull)
                {
                    DG.EA.BL.CoSHDocumentQueuer oQ = new DG.EA.BL.CoSHDocumentQueuer();
                    oQ.TypeID = 1;
                    oQ.DocumentID = oAutoInvoiceProps.InvoiceID;
                    oQ.Reference = oAutoInvoiceProps.InvoiceNumber;
                    oQ.ContactID = oAutoInvoiceProps.ContactID;
                    // Send method, address, contact, customer and branch all come from
                    // SetInvoiceInfo, so queueing has to follow it.
                    oQ.DocSendMethodID = (byte)oAutoInvoiceProps.SendMethod;
                    oQ.Address = oAutoInvoiceProps.SendTo;
                    oQ.CustomerID = oAutoInvoiceProps.CustomerID;
                    oQ.BranchID = oAutoInvoiceProps.BranchID;
                    oQ.QueueDocument(false);
                    oQ = null;
                }
                else
                {
                    ret = "Could not find record of this invoice.";
                }
            }
            catch (System.Exception ex)
            {
                ret = "Error: " + ex.Message;
            }

            return ret;
        }

        //-------------------------------------------------------------
        private void PrintPackList(RPF.CoReportRPF rptRPF, string strPrinter, int lInvoiceID,
            bool bPAIncCancel, bool bPAIncBO, bool bPAIncPrevShip)
        {
	        // Finds the fulfillment tied to the invoice; when none is found nothing prints. The
	        // printer is selected and copies set to 1 on every call, since the same report object
	        // alternates between the packing and picking printers.
	        int lFulFillID = Connection.GetSingleDBValueInt("FulfillID", "SOFulFills", "InvoiceID = " + lInvoiceID.ToString());

            if (lFulFillID != Basic.IDNull)
	        {
                this.SetPrinter(rptRPF, strPrinter); 
                rptRPF.Copies = 1; 
                string strMulti = "0";
                rptRPF.SO.FulPackingList((object)null, 
                    lFulFillID, CoRPReportDirect.ReportDestination.Printer, ref strMulti, false, 
                    bPAIncCancel, bPAIncBO, bPAIncPrevShip); 
	        }
        }

        //-------------------------------------------------------------
        private void PrintPickList(RPF.CoReportRPF rptRPF, string strPrinter, int lInvoiceID, 
            bool bPAIncCancel, bool bPAIncBO, bool bPAIncPrevShip)
        {
	        // Uses the shipment from the first row returned for the invoice. When no row comes
	        // back, the ID stays IDNull and nothing prints.
	        int lShipmentID = Basic.IDNull;
            Results oRes = null; 
	        SQLString strSelect = new SQLString();

	        strSelect.Append("SELECT ShipmentID FROM SOShipments s INNER JOIN SOFulfills f ON s.FulfillID = f.FulfillID WHERE f.InvoiceID = [@InvoiceID]");
	        strSelect.addInt("@InvoiceID", lInvoiceID);         
            
	        if (Connection.ExecuteSQLStringWithRs(strSelect, out oRes))
	        {
	            lShipmentID = oRes.FieldValueInt("ShipmentID");
	        }
	        Connection.CloseResults(oRes);
	        oRes = null;
            
	        if(lShipmentID != Basic.IDNull)
	        {
                this.SetPrinter(rptRPF, strPrinter); 
                rptRPF.Copies = 1; 
                string strMulti = "0"; 
                // The picking list is selected with a filter string on ShipmentID, uses the Order
                // list type, and goes to the printer chosen just above.
                rptRPF.SO.SOPickingList((object)null,
                    Basic.IDNull, "ShipmentID = " + lShipmentID.ToString(),
                    (int) CoPreferences.REPORT_PICK_LIST_TYPE_ENUM.Order,
                    Basic.IDNull, CoRPReportDirect.ReportDestination.Printer, ref strMulti,
                    false, (CoPrinterSettings) null, false, 
                    bPAIncCancel, bPAIncBO, bPAIncPrevShip);
	        }
        }

        //----------------------------------------------------------
        private void SetPrinter(RPF.CoReportRPF rptRPF, string strPrinter)
        {
            // Both print methods switch printers through this one call on the shared report
            // object.
            rptRPF.SelectPrinter(strPrinter);
        }

        //-------------------------------------------------------------
        private void SendNotification(CoVWTask task, CoCollection<clsAutoInvoiceSalesProperties> cSFs)
        {
            // Emails only when an address is configured and at least one order was listed. If
            // orders were listed but none has Process set, the email still goes out with an empty
            // table.
            this.strNotificationEmail = task.Settings["Email"].ParamValueString;
            if (this.strNotificationEmail == "" || cSFs.Count == 0)
            {
                return;
            }

            clsAutoInvoiceSalesProperties oInvoiceProps = null;
            string strStatus = string.Empty;
            System.Text.StringBuilder strErrors = new System.Text.StringBuilder();
            string strBody = "<html>\r\n" +
            "<style>\r\n" +
            "BODY {background-color: #FFFFFF; font-family: Arial, Helvetica, sans-serif; color: BLACK; font-size: 10pt} \r\n" +
            "TD {font-family: Arial, Helvetica, sans-serif; color: BLACK; font-size: 8pt} \r\n" +
            ".BlackBold {font-family: Arial, Helvetica, sans-serif; color: #000000; font-size: 8pt; font-weight: Bold} \r\n" +
            "</style> \r\n" +
            "<body> \r\n" +
            "<Font Size = 3><b> \r\n" +
            "E-agent has run the task \"" + task.TaskName + "\"<br/><br/> \r\n" +
            "</b></Font> \r\n" +
            "The following sales orders have been processed:<br/> \r\n" +
            "<TABLE BORDER=1 RULES=ROWS CELLPADDING=5 CELLSPACING=0> \r\n" +
            "    <TR BGCOLOR=#a0c0dd> \r\n" +
            "        <TD CLASS=\"BlackBold\">Invoice</TD> \r\n" +
            "        <TD CLASS=\"BlackBold\">Sales Order</TD> \r\n" +
            "        <TD CLASS=\"BlackBold\">Customer</TD> \r\n" +
            "        <TD CLASS=\"BlackBold\">Queued to</TD> \r\n" +
            "        <TD CLASS=\"BlackBold\" WIDTH=300>Errors/Warnings</TD> \r\n" +
            "    </TR> \r\n";

            for (int i = 0; i < cSFs.Count; i++)
            {
                oInvoiceProps = cSFs[i];

                // Only orders with Process set get a row, so orders with nothing to bill are left
                // out.
                if (oInvoiceProps.Process)
                {
                    if (!oInvoiceProps.WasSent)
                    {
                        strStatus = "Not Queued";
                    }
                    else
                    {
                        // A queued row reads "Email: " or "Fax: ", then the contact name and " - "
                        // when a name exists, then the address. Any other send method shows just
                        // "Print".
                        strStatus = oInvoiceProps.ContactName != "" ? oInvoiceProps.ContactName + " - " : "";
                        switch (oInvoiceProps.SendMethod)
                        {
                            case (int)Core.DOC_SEND_METHOD_ENUM.Email:
                                strStatus = "Email: " + strStatus + oInvoiceProps.SendTo;
                                break;
                            case (int)Core.DOC_SEND_METHOD_ENUM.Fax:
                                strStatus = "Fax: " + strStatus + oInvoiceProps.SendTo;
                                break;
                            default:
                                strStatus = "Print";
                                break;
                        }
                    }

                    // Each row gets its own builder. The nested message table is built only when
                    // some text exists: errors on red, warnings on yellow, and fulfillment
                    // messages and send errors on green. Line breaks become <br/>.
                    strErrors = new System.Text.StringBuilder();
                    if (oInvoiceProps.BillErrors != "" || oInvoiceProps.BillWarning != "" ||
                        oInvoiceProps.BillMessages != "" || oInvoiceProps.SendErrors != "")
                    {
                        strErrors.Append(
        "\r\n            <TABLE BORDER=1 BORDERCOLOR=#000000 CELLPADDING=3>\r\n");
                        if (oInvoiceProps.BillErrors != "")
                        {
                            strErrors.Append(
        "                <TR BGCOLOR=#FABBBB><TD WIDTH=300>" + oInvoiceProps.BillErrors.Replace("\r\n", "<br/>") + "</TD></TR>\r\n");
                        }
                        if (oInvoiceProps.BillWarning != "")
                        {
                            strErrors.Append(
        "                <TR BGCOLOR=#FFFFBF><TD WIDTH=300>" + oInvoiceProps.BillWarning.Replace("\r\n", "<br/>") + "</TD></TR>\r\n");
                        }
                        if (oInvoiceProps.BillMessages != "")
                        {
                            strErrors.Append(
        "                <TR BGCOLOR=#ABE9AC><TD WIDTH=300>" + oInvoiceProps.BillMessages.Replace("\r\n", "<br/>") + "</TD></TR>\r\n");

                        }
                        if (oInvoiceProps.SendErrors != "")
                        {
                            strErrors.Append(
        "                <TR BGCOLOR=#ABE9AC><TD WIDTH=300>" + oInvoiceProps.SendErrors.Replace("\r\n", "<br/>") + "</TD></TR>\r\n");
                        }
                        strErrors.Append(
        "            </TABLE>\r\n");
                    }


                    // Row shading alternates on the collection index i, not on the count of rows
                    // shown, so skipped orders can leave two adjacent rows the same shade.
                    strBody = strBody +
            "    <tr bgcolor=#" + (i % 2 == 0 ? "dfdfdf" : "e9e9e9") + ">\r\n" +
            "        <td>" + oInvoiceProps.InvoiceNumber + "</td>\r\n" +
            "        <td>" + oInvoiceProps.SONumber + "</td>\r\n" +
            "        <td>" + oInvoiceProps.CustomerName + "</td>\r\n" +
            "        <td>" + strStatus + "</td>\r\n" +
            "        <td Width=300>" + strErrors.ToString() + "        </td>\r\n" +
            "    </tr>\r\n";
                }
            }

            strBody = strBody + "</TABLE></body></HMTL>";

            // Sends the assembled body to the configured address, with the task name and the HTML
            // flag set.
            TaskUtils.SendEMail(this.strNotificationEmail, task.TaskName, strBody, true);
        }

        /// <summary>
        /// Checks settings before they are saved. Turning on a print option without its printer
        /// name throws ValidationFieldEmptyException. Turning it off clears the stored printer
        /// name, so a stale name is not kept. Returns true whenever it does not throw.
        /// </summary>
        public override bool PreSaveParams(CoVWTask task)
        {
            if (task.Settings["PrintPackingList"].ParamValueBool)
            {
                if (string.IsNullOrEmpty(task.Settings["PackingPrinter"].ParamValueString))
                {
                    throw new ValidationFieldEmptyException("The packing printer cannot be blank.");
                }
            }
            else
            {
                task.Settings.AddOrUpdateString("PackingPrinter", "");
            }

            if (task.Settings["PrintPickingList"].ParamValueBool)
            {
                if (string.IsNullOrEmpty(task.Settings["PickingPrinter"].ParamValueString))
                {
                    throw new ValidationFieldEmptyException("The picking printer cannot be blank.");
                }
            }
            else
            {
                task.Settings.AddOrUpdateString("PickingPrinter", "");
            }
            return true;
        }

    }

    /// <summary>
    /// Carries one sales order through a run: IDs from the list query, fulfill objects during the
    /// first pass, invoice data from SetInvoiceInfo, and the flags and message texts read by
    /// queueing and the summary.
    /// </summary>
    public class clsAutoInvoiceSalesProperties : ICoCollectable
    {
        private const string ME_NAME = "clsAutoInvoiceSalesProperties";

        public int SOID = Basic.IDNull;
        public string SONumber = string.Empty;
        public string BillErrors = string.Empty;
        public string BillWarning = string.Empty;
        public string BillMessages = string.Empty;
        public string SendErrors = string.Empty;
        public string SendTo = string.Empty;
        /// <summary>
        /// Fulfillment built from the order. OnExecute nulls it once the first pass is done with
        /// the order.
        /// </summary>
        public CoSOFulfill SalesFulfill = null;
        /// <summary>
        /// Object returned by ValidateAndConsolidate; this is the one that creates and saves the
        /// invoice.
        /// </summary>
        public CoSOFulfill SalesFulfillConsolidated = null;
        /// <summary>
        /// Holds a Core.DOC_SEND_METHOD_ENUM value cast to int, set by SetInvoiceInfo.
        /// </summary>
        public int SendMethod;
        public int ContactID = Basic.IDNull;
        public int CustomerID = Basic.IDNull;
        public string ContactName = string.Empty;
        public string CustomerName = string.Empty;
        public int BranchID = Basic.IDNull;
        public string InvoiceNumber = string.Empty;
        public int InvoiceID = Basic.IDNull;
        /// <summary>
        /// Marks the order for the summary. It is set by check failures and whenever a detail is
        /// fulfilled.
        /// </summary>
        public bool Process = false;
        /// <summary>
        /// Set when a Line detail is fulfilled; gates packing and picking list printing.
        /// </summary>
        public bool CreatesNewShipment = false;
        /// <summary>
        /// True once an invoice is saved and not held for consolidated billing.
        /// </summary>
        public bool Send = false;
        /// <summary>
        /// Set only when SendReportToDocQ returned an empty string.
        /// </summary>
        public bool WasSent = false;
        /// <summary>
        /// Decides which of the two queue settings applies to this invoice.
        /// </summary>
        public bool ZeroDollar = false;

        //-------------------------------------------------------------------
        public void SetInvoiceInfo()
        {
            // Reads the invoice, its bill-to customer, the customer's AR contact and the linked
            // order for InvoiceID, so InvoiceID must be set first. When no row comes back, every
            // field keeps its previous value.
            Results oRes = null;
            SQLString strSQL = null;

            strSQL = new SQLString();
            strSQL.Append(
        "\r\nSELECT i.InvoiceID, i.InvoiceNumber, i.BranchID, c.InvoiceMethod, cm.ContactID, cm.Fax, cm.Email, cm.PrefFullName, c.CustomerID, c.CustomerName, so.SONumber, i.Total\r\n" +
        "FROM ARInvoices i \r\n" +
        "    INNER JOIN ARCustomers c ON i.BillToID = c.CustomerID \r\n" +
        "    LEFT JOIN SOFulFills f ON f.InvoiceID = i.InvoiceID \r\n" +
        "    LEFT JOIN SOOrders so ON so.SOID = f.SOID \r\n" +
        "    LEFT JOIN CMContacts cm ON c.ARContactID = cm.ContactID \r\n" +
        "WHERE i.InvoiceID = [@InvoiceID] ");
            strSQL.addInt("@InvoiceID", this.InvoiceID);

            try
            {
                if (Connection.ExecuteSQLStringWithRs(strSQL, out oRes))
                {
                    this.SendMethod = oRes.FieldValueForceInt("InvoiceMethod");
                    // Email or fax with no address on the contact falls back to Print. Example:
                    // the Email method with an empty Email column gives SendMethod Print and
                    // leaves SendTo unchanged. Otherwise SendTo takes the email or fax address,
                    // and any other method clears it.
                    if ((this.SendMethod == (int)Core.DOC_SEND_METHOD_ENUM.Email && oRes.NZFieldValueString("Email") == "") ||
                        (this.SendMethod == (int)Core.DOC_SEND_METHOD_ENUM.Fax && oRes.NZFieldValueString("Fax") == ""))
                    {
                        this.SendMethod = (int)Core.DOC_SEND_METHOD_ENUM.Print;
                    }
                    else
                    {
                        switch (this.SendMethod)
                        {
                            case (int)Core.DOC_SEND_METHOD_ENUM.Email:
                                this.SendTo = oRes.NZFieldValueString("Email");
                                break;
                            case (int)Core.DOC_SEND_METHOD_ENUM.Fax:
                                this.SendTo = oRes.NZFieldValueString("Fax");
                                break;
                            default:
                                this.SendTo = "";
                                break;
                        }
                    }
                    this.InvoiceNumber = oRes.FieldValueString("InvoiceNumber");
                    this.ContactName = oRes.NZFieldValueString("PrefFullName");
                    this.CustomerName = oRes.FieldValueString("CustomerName");
                    this.ContactID = oRes.NZFieldValueInt("ContactID");
                    this.CustomerID = oRes.NZFieldValueInt("CustomerID");
                    this.BranchID = oRes.NZFieldValueInt("BranchID");
                    // The order comes through left joins, so NZFieldValueString is used and
                    // SONumber gets the NZ value when no fulfillment links the invoice.
                    this.SONumber = oRes.NZFieldValueString("SONumber");
                    this.ZeroDollar = (oRes.FieldValueCurrency("Total") == (currency)0);
                }
            }
            finally
            {
                Connection.CloseResults(oRes);
                oRes = null;
                strSQL = null;
            }
        }

    }
    #endregion

    #region class clsAutoInvoiceProperties

    /// <summary>
    /// Holds per-work-order billing state: number, total, report bill group, invoice and send
    /// fields. The methods below fill them from the database and from a loaded CoSCWorkOrder.
    /// </summary>
    public class clsAutoInvoiceProperties : ICoCollectable
    {
        private const string ME_NAME = "clsAutoInvoiceProperties";

        public int WorkOrderID = Basic.IDNull;
        public string WONumber = string.Empty;
        public currency WOAmount = (currency)0;
        public string CallIDString = string.Empty;
        public int ReportBillGroupID = Basic.IDNull;
        public string BillErrors = string.Empty;
        public string BillWarning = string.Empty;
        public string SendErrors = string.Empty;
        public string SendTo = string.Empty;
        public CoSCWorkOrder WorkOrder = null;
        public int SendMethod;
        public string ContactName = string.Empty;
        public string CustomerName = string.Empty;
        public string InvoiceNumber = string.Empty;
        public int InvoiceID = Basic.IDNull;
        public bool Send = false;

        //-------------------------------------------------------------------
        public void SetWONumber()
        {
            // Loads the work order number and its bill-to customer's name for WorkOrderID. When no
            // row comes back, both keep their previous values.
            Results oRes = null;
            SQLString strSQL = null;

            strSQL = new SQLString();
            strSQL.Append("SELECT w.WorkOrderNumber, c.CustomerName " +
                "FROM SCWorkOrders w INNER JOIN ARCustomers c ON w.BillToID = c.CustomerID " +
                "WHERE w.WorkOrderID = [@WorkOrderID] ");
            strSQL.addInt("@WorkOrderID", this.WorkOrderID);

            try
            {
                if (Connection.ExecuteSQLStringWithRs(strSQL, out oRes))
                {
                    this.WONumber = oRes.FieldValueString("WorkOrdernumber");
                    this.CustomerName = oRes.FieldValueString("CustomerName");
                }
            }
            finally
            {
                Connection.CloseResults(oRes);
            }
            oRes = null;
            strSQL = null;
        }

        //-------------------------------------------------------------------
        public void SetWOAmount()
        {
            // Needs WorkOrder loaded; without it WOAmount keeps its prior value. Otherwise
            // WOAmount is recomputed from zero as the sum, over all calls, of travel base, travel,
            // misc, labor, material, tax and mileage amounts. Example: two calls whose amounts add
            // to 40 and 60 give 100.
            if (this.WorkOrder == null)
            {
                return;
            }
            WOAmount = (currency)0;

            for (int i = 0; i < this.WorkOrder.Calls.Count; i++)
            {
                CoSCQReport oCallReport = this.WorkOrder.Calls[i].Report;

                WOAmount = WOAmount
                    + oCallReport.TravelBase
                    + oCallReport.TravelAmount
                    + oCallReport.MiscAmount
                    + oCallReport.LaborAmount
                    + oCallReport.MaterialAmount
                    + oCallReport.TaxAmount
                    + oCallReport.MileageAmount;
            }
        }

        //-------------------------------------------------------------------
        public void SetCustomerName(int lCustomerID)
        {
            // Looks up the name for the customer ID passed in, which need not be the work order's
            // bill-to. When no row comes back, CustomerName is unchanged.
            Results oRes = null;
            SQLString strSQL = null;

            strSQL = new SQLString();
            strSQL.Append("SELECT CustomerName FROM ARcustomers WHERE CustomerID = [@CustomerID] ");
            strSQL.addInt("@CustomerID", lCustomerID);

            try
            {
                if (Connection.ExecuteSQLStringWithRs(strSQL, out oRes))
                {
                    this.CustomerName = oRes.FieldValueString("CustomerName");
                }
            }
            finally
            {
                Connection.CloseResults(oRes);
            }
            oRes = null;
            strSQL = null;
        }

        //-------------------------------------------------------------------
        public void SetInvoiceInfo()
        {
            // Finds the invoice through the report bill group whose PostID holds the invoice ID
            // for ReportBillGroupID. When no row comes back, InvoiceID, InvoiceNumber and
            // CustomerName keep their previous values.
            Results oRes = null;
            SQLString strSQL = null;

            strSQL = new SQLString();
            strSQL.Append("SELECT i.InvoiceID, i.InvoiceNumber, a.CustomerName " +
                "FROM ARInvoices i INNER JOIN SCReportBillGroups r ON r.PostID = i.InvoiceID " +
                "INNER JOIN ARCustomers a ON i.BillToID = a.CustomerID " +
                "WHERE r.ReportBillGroupID = [@ReportBillGroupID] ");
            strSQL.addInt("@ReportBillGroupID", this.ReportBillGroupID);

            try
            {
                if (Connection.ExecuteSQLStringWithRs(strSQL, out oRes))
                {
                    this.InvoiceID = oRes.FieldValueInt("InvoiceID");
                    this.InvoiceNumber = oRes.FieldValueString("InvoiceNumber");
                    this.CustomerName = oRes.FieldValueString("CustomerName");
                }
            }
            finally
            {
                Connection.CloseResults(oRes);
            }
            oRes = null;
            strSQL = null;
        }
    }
    #endregion
}
