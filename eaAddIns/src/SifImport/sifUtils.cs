/*
 * Reads a SIF text file into item records, then turns those items into business documents: a sales
 * quote, a posted sales order, a work order with one service call, purchase orders grouped by
 * vendor, and a job. Settings come from the item-defaults form given to the constructor and from
 * the main form passed to each method. The fields carry IDs between steps: createSO stores the SO
 * number and ID, createServiceCalls stores the work order ID, and createPOs appends each saved PO
 * ID to a comma list. createServiceCalls, createPOs, CreateJob and AttachSifToSO read those
 * fields, so createSO must run before them for SO links to be made. createPOs and
 * createServiceCalls must run before CreateJob if the job is to reach the POs and calls.
 */
using System;
using System.Windows.Forms;
using System.IO;

using DG.DB;
using DG.EA.BL;
using DG.Utils;

namespace eaAddIns.SifImport
{
    class sifUtils
    {
        /// <summary>
        /// ID of the order saved by createSO. It keeps the int default until then. CreateJob links
        /// the SO only when this is above zero, and AttachSifToSO stores the file against this ID.
        /// </summary>
        private int lSOID;
        /// <summary>
        /// Work order ID, set after createServiceCalls saves. CreateJob compares it with IDNull
        /// before updating the calls of that work order.
        /// </summary>
        private int lWOID;
        /// <summary>
        /// SO number read back after createSO saves. createServiceCalls reuses it as the work order
        /// number when that option is checked. CreateJob declares a local of the same name and does
        /// not read this field.
        /// </summary>
        string sSONumber = "";
        /// <summary>
        /// Saved PO IDs, each followed by a comma, for example "101,102,". CreateJob drops the last
        /// character before using the list in an IN clause. CreateOFUSAEDIFile splits it and
        /// ignores the empty tail.
        /// </summary>
        string sPOIDs = "";
        /// <summary>
        /// Defaults form. Its lookups and check boxes are read at the moment each method runs, so
        /// changes on the form affect later calls.
        /// </summary>
        frmItemDefaults _ItemDefaults;
        public sifUtils(frmItemDefaults ItemDefaults)
        {
            _ItemDefaults = ItemDefaults;
        }
        public void ParseFile(string FileName, sifItems sItems)
        {
            StreamReader sRead = new StreamReader(FileName);
            string curLine = "";
            string sTag = "";
            sifItem item = null;
            while (!sRead.EndOfStream)
            {
                curLine = sRead.ReadLine();
                // If a SIF line is only 3 characters, the SIF is missing a separator
                // Leave off the <, >3 because it will be padded
                sTag = StringUtils.Left(curLine, 2);
                if ((curLine.Length == 3) && (curLine != "AN=") && (curLine !="AD=") && (curLine !="TG=") && (curLine != "GC=")
                    && (curLine !="T3=") && (curLine !="T4=") && (curLine !="T5="))
                {
                    curLine += "0"; // Those fully documented tags can be blank
                }
                switch (sTag)
                {
                    // PN is the only tag that creates an item, so the count of PN lines equals the
                    // count of items added to sItems.
                    case "PN":
                        item = sItems.CreateNewItem();
                        // Right with Length - 3 keeps everything after the tag and separator, so
                        // "PN=AB12" gives "AB12".
                        item.strPN = StringUtils.Right(curLine, curLine.Length - 3);
                        break;
                    case "PD":
                        item.strPD = StringUtils.Right(curLine, curLine.Length - 3);
                        break;
                    case "MC":
                        item.strMC = StringUtils.Right(curLine, curLine.Length - 3);
                        break;
                    case "QT":
                        item.dblQT = Convert.ToDouble(StringUtils.Right(curLine, curLine.Length - 3));
                        break;
                    case "P%":
                        item.sngPpercent = Convert.ToDouble(StringUtils.Right(curLine, curLine.Length - 3));
                        break;
                    case "S-":
                        item.sngSdash = Convert.ToDouble(StringUtils.Right(curLine, curLine.Length - 3));
                        break;
                    case "TG":
                        item.strTG = StringUtils.Right(curLine, curLine.Length - 3);
                        break;
                    case "PL":
                        item.dblPL = Convert.ToDouble(StringUtils.Right(curLine, curLine.Length - 3));
                        break;
                    // ON and AN values are trimmed and appended, each followed by a space, so
                    // repeated lines build one growing string. strONOD gathers both ON and OD data
                    // in file order.
                    case "ON":
                    case "AN":
                        item.strON += StringUtils.Right(curLine, curLine.Length - 3).Trim() + " ";
                        item.strONOD += StringUtils.Right(curLine, curLine.Length - 3).Trim() + " ";
                        break;
                    // OD and AD values each end with CRLF. Worked example: ON "Finish" followed by
                    // OD "Oak" gives strON "Finish ", strOD "Oak\r\n" and strONOD "Finish
                    // Oak\r\n".
                    case "OD":
                    case "AD":
                        item.strOD += StringUtils.Right(curLine, curLine.Length - 3).Trim() + "\r\n";
                        item.strONOD += StringUtils.Right(curLine, curLine.Length - 3).Trim() + "\r\n";
                        break;
                    case "WT":
                        item.dblWT = Convert.ToDouble(StringUtils.Right(curLine, curLine.Length - 3));
                        break;
                    case "GC":
                        item.strGC = StringUtils.Right(curLine, curLine.Length - 3);
                        break;
                    case "PS":
                        item.dblPS = Convert.ToDouble(StringUtils.Right(curLine, curLine.Length - 3));
                        break;
                    case "PB":
                        item.dblPB = Convert.ToDouble(StringUtils.Right(curLine, curLine.Length - 3));
                        break;
                    case "T3":
                        item.strT3 = StringUtils.Right(curLine, curLine.Length - 3);
                        break;
                    case "T4":
                        item.strT4 = StringUtils.Right(curLine, curLine.Length - 3);
                        break;
                    case "T5":
                        item.strT5 = StringUtils.Right(curLine, curLine.Length - 3);
                        break;

                }
            }
        }
        /// <summary>
        /// Builds one quote header from the selected customer and its bill-to account, adds one
        /// detail per parsed item, and posts the quote through CoSO.PostQuote. Item prices come
        /// from the SIF values rather than the price level. Any item missing a sales or inventory
        /// code gets the default code and is saved back to the item master before its detail is
        /// built.
        /// </summary>
        public void CreateSOQuote(frmSIFMain frmMain, sifItems sItems)
        {
            CoSOQuote eAutoQuote = new CoSOQuote();
            CoSOQuoteDetail eAutoQuoteDetail = null;
            CoICItem eAutoItem = null;
            CoIC ic = null;
            CoARCustomer eAutoCustomer = null;
            CoGLBranch branch = new CoGLBranch();

            if (frmMain.chkOverrideBranch.Checked)
            {
                branch.Load(frmMain.lkupBranch.ID);
            }
            else
            {
                branch.Load(_ItemDefaults.lkupPOBranch.ID);
            }

            // "(Next)" is the placeholder number that the posting step is expected to replace.
            eAutoQuote.QuoteNumber = "(Next)";
            eAutoQuote.CustomerID = frmMain.lkupCustomers.ID;
            // The bill-to account is read from the customer lookup's BillToID field, not from the
            // loaded customer record.
            eAutoQuote.BillToID = frmMain.lkupCustomers.GetFieldValueInt("BillToID");
            eAutoCustomer = new CoARCustomer();
            eAutoCustomer.Load((DG.DB.Results)null, eAutoQuote.CustomerID);

            // The quote's location is the bill-to account, while createSO uses the customer
            // itself.
            eAutoQuote.LocationID = eAutoQuote.BillToID;
            eAutoQuote.ShipToAttn = eAutoCustomer.Attn;
            eAutoQuote.ShipToAddress = eAutoCustomer.Address;
            eAutoQuote.ShipToCity = eAutoCustomer.City;
            eAutoQuote.ShipToState = eAutoCustomer.State;
            eAutoQuote.ShipToZip = eAutoCustomer.Zip;
            eAutoQuote.ShipToCountry = eAutoCustomer.Country;
            eAutoQuote.Taxable = eAutoCustomer.Taxable;
            eAutoQuote.TransDate = DateTime.Now;
            eAutoQuote.DueDate = DateTime.Now;
            eAutoQuote.Description = "SIF Import: " + Path.GetFileName(frmMain.txtSifFile.Text);
            eAutoQuote.TaxCodeID = eAutoCustomer.TaxCodeID;
            eAutoQuote.SalesRepID = _ItemDefaults.lkupSalesRep.ID;
            if (frmMain.chkOverrideBranch.Checked)
            {
                eAutoQuote.BranchID = frmMain.lkupBranch.ID;
            }
            else
            {
                eAutoQuote.BranchID = eAutoCustomer.BranchID;
            }

            // The AR branch is derived from the branch just chosen, so this must follow the
            // BranchID assignment.
            eAutoQuote.ARBranchID = DG.EA.BL.CoConnection.Instance.GL.Branches.GetARBranchID(eAutoQuote.BranchID);
            eAutoQuote.TermID = eAutoCustomer.TermID;


            // Mail to
            if (eAutoQuote.CustomerID != eAutoQuote.BillToID)
            {
                eAutoCustomer = new CoARCustomer();
                eAutoCustomer.Load((DG.DB.Results)null, eAutoQuote.BillToID);
            }
            eAutoQuote.MailToAttn = eAutoCustomer.Attn;
            eAutoQuote.MailToName = eAutoCustomer.CustomerName;
            eAutoQuote.MailToAddress = eAutoCustomer.Address;
            eAutoQuote.MailToCity = eAutoCustomer.City;
            eAutoQuote.MailToState = eAutoCustomer.State;
            eAutoQuote.MailToZip = eAutoCustomer.Zip;
            eAutoQuote.MailToCountry = eAutoCustomer.Country;

            if (frmMain.chkSpecifyPONumber.Checked)
            {
                eAutoQuote.PONumber = frmMain.txtPONumber.Text;
            }

            eAutoCustomer = null;

            bool bItemChanged = false;
            ic = new CoIC();
            // ParseFile never sets lngItemID, so each item's ID must already name an existing
            // inventory item before this loop runs.
            for (int i = 0; i < sItems.Count; i++)
            {

                eAutoQuoteDetail = eAutoQuote.CreateQuoteDetail();
                eAutoItem = ic.Items[sItems[i].lngItemID];
                bItemChanged = false;
                // A SalesCodeID or InventoryCodeID of zero or less is replaced with the default,
                // and the item is saved only if something changed. This permanently updates the
                // item master, not just this quote.
                if (eAutoItem.SalesCodeID <= 0)
                {
                    eAutoItem.SalesCodeID = _ItemDefaults.lkupSalesCode.ID;
                    bItemChanged = true;
                }
                if (eAutoItem.InventoryCodeID <= 0)
                {
                    eAutoItem.InventoryCodeID = _ItemDefaults.lkupInventoryCode.ID;
                    bItemChanged = true;
                }
                if (bItemChanged)
                {
                    eAutoItem.Save();
                }

                eAutoQuoteDetail.ItemID = eAutoItem.ItemID;
                // Detail descriptions are cut to 250 characters.
                eAutoQuoteDetail.Description = StringUtils.Left(sItems[i].strPD, 250);
                eAutoQuoteDetail.UMID = eAutoItem.UMID;
                // After the defaults are applied, an item counts as stocked whenever its inventory
                // code is nonzero.
                eAutoQuoteDetail.Stocked = eAutoItem.InventoryCodeID != 0;
                eAutoQuoteDetail.Quantity = sItems[i].dblQT;
                eAutoQuoteDetail.ConvFactor = 1;

                // The price manager is given the customer's price level, the quantity and the
                // date. Price is assigned after ComputePrice, so the SIF-derived value below
                // replaces whatever ComputePrice placed in Price.
                eAutoQuoteDetail.PriceManager.SetInfo(eAutoQuoteDetail.ItemID, "", frmMain.lkupCustomers.GetFieldValueInt("PriceLevelID"), eAutoQuoteDetail.ConvFactor, eAutoQuoteDetail.Quantity, eAutoQuote.CustomerID, eAutoQuote.TransDate);
                eAutoQuoteDetail.PriceManager.ComputePrice();
                // A nonzero PS is used as the sell price. Otherwise the price is list price less
                // the S- percent. For example, PL 200 with S- 35 gives 200 × 0.65 = 130.00. A PS
                // of 0 counts as absent.
                if (sItems[i].dblPS != 0)
                {
                    eAutoQuoteDetail.Price = (DG.DB.currency)Math.Round(sItems[i].dblPS, 2);
                }
                else
                {
                    eAutoQuoteDetail.Price = (DG.DB.currency)Math.Round(sItems[i].dblPL * (1 - (sItems[i].sngSdash / 100)), 2);
                }
                if (frmMain.chkOverrideDept.Checked)
                {
                    eAutoQuoteDetail.DeptID = frmMain.lkupDepartment.ID;
                }
                else
                {
                    // Without the override, the department comes from the item's sales code, which
                    // may be the default just assigned above.
                    eAutoQuoteDetail.DeptID = ic.RetrieveSalesCode(eAutoItem.SalesCodeID).SalesDeptID;
                }
                eAutoQuoteDetail.TaxFlagID = eAutoItem.TaxFlagID;
                eAutoQuoteDetail.TaxFlag = eAutoItem.TaxFlag;
                eAutoQuote.Details.Add(eAutoQuoteDetail);

                eAutoItem = null;
                // DoEvents lets the form repaint and handle input between items during a long
                // import.
                Application.DoEvents();
            }

            // Nothing is persisted until this call; the details exist only in memory up to this
            // point.
            new CoSO().PostQuote(eAutoQuote);

            eAutoQuoteDetail = null;
            eAutoQuote = null;
            branch = null;
            ic = null;
        }

        /// <summary>
        /// Builds a work order for the selected customer, attaches one preliminary service call to
        /// it, and saves both together. The work order ID is kept for CreateJob. The on-hold code
        /// is applied only after the save, because it needs the saved call's ID.
        /// </summary>
        public void createServiceCalls(frmSIFMain frmMain, sifItems sItems)
        {
            CoSCWorkOrder workOrder = new CoSCWorkOrder();
            CoSCCall call = null;
            CoARCustomer eAutoCustomer = null;
            CoGLBranch branch = new CoGLBranch();

            if (frmMain.chkOverrideBranch.Checked)
            {
                branch.Load(frmMain.lkupBranch.ID);
            }
            else
            {
                branch.Load(_ItemDefaults.lkupPOBranch.ID);
            }

            // The SO number is reused only when createSO has already run on this instance and left
            // lSOID different from IDNull. Otherwise the work order gets the "(Next)" placeholder.
            if ((_ItemDefaults.chkAssignWONumAsSONum.Checked) && (lSOID != DG.DB.Utils.Basic.IDNull))
            {
                workOrder.WorkOrderNumber = sSONumber;
            }
            else
            {
                workOrder.WorkOrderNumber = "(Next)";
            }

            workOrder.CustomerID = frmMain.lkupCustomers.ID;
            workOrder.BillToID = frmMain.lkupCustomers.GetFieldValueInt("BillToID");
            eAutoCustomer = new CoARCustomer();
            eAutoCustomer.Load((DG.DB.Results)null, workOrder.CustomerID);
            workOrder.ShipToAttn = eAutoCustomer.Attn;
            workOrder.ShipToAddress = eAutoCustomer.Address;
            workOrder.ShipToCity = eAutoCustomer.City;
            workOrder.ShipToState = eAutoCustomer.State;
            workOrder.ShipToZip = eAutoCustomer.Zip;
            workOrder.ShipToCountry = eAutoCustomer.Country;
            workOrder.Taxable = eAutoCustomer.Taxable;
            workOrder.TransDate = DateTime.Now;
            workOrder.Description = "SIF Import: " + Path.GetFileName(frmMain.txtSifFile.Text);
            workOrder.TaxCodeID = eAutoCustomer.TaxCodeID;

            if (frmMain.chkOverrideBranch.Checked)
            {
                workOrder.BranchID = frmMain.lkupBranch.ID;
            }
            else
            {
                workOrder.BranchID = eAutoCustomer.BranchID;
            }

            workOrder.ARBranchID = DG.EA.BL.CoConnection.Instance.GL.Branches.GetARBranchID(workOrder.BranchID);
            workOrder.TermID = eAutoCustomer.TermID;


            // Mail to
            if (workOrder.CustomerID != workOrder.BillToID)
            {
                eAutoCustomer = new CoARCustomer();
                eAutoCustomer.Load((DG.DB.Results)null, workOrder.BillToID);
            }
            workOrder.MailToAttn = eAutoCustomer.Attn;
            workOrder.MailToName = eAutoCustomer.CustomerName;
            workOrder.MailToAddress = eAutoCustomer.Address;
            workOrder.MailToCity = eAutoCustomer.City;
            workOrder.MailToState = eAutoCustomer.State;
            workOrder.MailToZip = eAutoCustomer.Zip;
            workOrder.MailToCountry = eAutoCustomer.Country;
            eAutoCustomer = null;

            // The call inherits its customer, bill-to account and branch from the work order. Its
            // location is the customer.
            call = new CoSCCall();
            call.CallerContactID = frmMain.lkupContacts.ID;
            call.TechnicianID = _ItemDefaults.lkupTechnician.ID;
            call.BillToID = workOrder.BillToID;
            call.CustomerID = workOrder.CustomerID;
            call.LocationID = workOrder.CustomerID; ;
            call.CallNumber = "(Next)";
            call.LocationID = workOrder.CustomerID;
            // An empty unknown-equipment description on the defaults form falls back to the fixed
            // text.
            if (_ItemDefaults.txtUnknownEquipDesc.Text.Length > 0)
            {
                call.EquipItemDescription = _ItemDefaults.txtUnknownEquipDesc.Text;
            }
            else
            {
                call.EquipItemDescription = "Installation Services";
            }
            if (_ItemDefaults.chkProbDescToServiceCallRemarks.Checked)
            {
                call.Description = _ItemDefaults.txtProblemDescription.Text;
            }
            call.TransDate = DateTime.Now;
            call.BranchID = workOrder.BranchID;
            // These run after TransDate and BranchID are set. ResetReqDateAndEstStartDate takes
            // the transaction date as its base.
            call.SetSLACode();
            call.ResetReqDateAndEstStartDate(call.TransDate);
            call.PriorityID = _ItemDefaults.lkupPriority.ID;
            call.CallTypeID = _ItemDefaults.lkupCallType.ID;
            call.SetStatus("P"); // Preliminary
            workOrder.Calls.Add(call);
            // The call was added to workOrder.Calls, and call.ID is read after this save for the
            // on-hold step.
            workOrder.Save();
            lWOID = workOrder.ID;

            // The on-hold code is applied only when one is selected on the defaults form.
            if (_ItemDefaults.lkupOnHoldCode.ID != DG.DB.Utils.Basic.IDNull)
            {
                DG.EA.BL.CoConnection.Instance.SC.OnHoldSetCall(call.ID, _ItemDefaults.lkupOnHoldCode.ID, call.TransDate);
            }
            call = null;
            workOrder = null;
            branch = null;
        }
        /// <summary>
        /// Creates a posted-mode sales order for the selected customer with one detail per parsed
        /// item. Each detail gets a price, a default bin in the branch's default warehouse, out
        /// costs and GL accounts. After the save it records the SO number and ID in fields that the
        /// other methods read, then optionally runs the SIF_SORunAdditionalSQL procedure for the
        /// new order.
        /// </summary>
        public void createSO(frmSIFMain frmMain, sifItems sItems)
        {
            CoSOOrder eAutoOrder = new CoSOOrder();
            eAutoOrder.Mode = CoSOOrder.SOOrderModes.PostedOrder;
            CoSOOrderDetail eAutoOrderDetail = null;
            CoICItem eAutoItem = null;
            CoARCustomer eAutoCustomer = null;
            // This branch supplies the default warehouse and branch ID given to SetDefaultBin for
            // every detail.
            CoGLBranch branch = new CoGLBranch();
            CoIC ic = null;


            if (frmMain.chkOverrideBranch.Checked)
            {
                branch.Load(frmMain.lkupBranch.ID);
            }
            else
            {
                branch.Load(_ItemDefaults.lkupPOBranch.ID);
            }


            if (frmMain.chkSpecifySONumber.Checked)
            {
                eAutoOrder.SONumber = frmMain.txtSONumber.Text;
            }
            else
            {
                eAutoOrder.SONumber = "(Next)";
            }

            eAutoOrder.CustomerID = frmMain.lkupCustomers.ID;
            eAutoOrder.BillToID = frmMain.lkupCustomers.GetFieldValueInt("BillToID");
            eAutoCustomer = new CoARCustomer();
            eAutoCustomer.Load((DG.DB.Results)null, eAutoOrder.CustomerID);

            eAutoOrder.LocationID = eAutoOrder.CustomerID;

            eAutoOrder.ShipToAttn = eAutoCustomer.Attn;
            eAutoOrder.ShipToAddress = eAutoCustomer.Address;
            eAutoOrder.ShipToCity = eAutoCustomer.City;
            eAutoOrder.ShipToState = eAutoCustomer.State;
            eAutoOrder.ShipToZip = eAutoCustomer.Zip;
            eAutoOrder.ShipToCountry = eAutoCustomer.Country;
            eAutoOrder.Taxable = eAutoCustomer.Taxable;

            // The AR, freight and discount GL accounts and departments are read from the invoicing
            // registry settings, not from the customer.
            eAutoOrder.GLID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.INVOICING, "ARGLID");
            eAutoOrder.FreightGLID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.INVOICING, "ARFreightGLID");
            eAutoOrder.FreightDeptID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.INVOICING, "ARFreightDeptID");
            eAutoOrder.DiscountGLID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.INVOICING, "ARDiscountGLID");
            eAutoOrder.DiscountDeptID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.INVOICING, "ARDiscountDeptID");

            eAutoOrder.TransDate = DateTime.Now;
            eAutoOrder.Description = "SIF Import: " + Path.GetFileName(frmMain.txtSifFile.Text);
            eAutoOrder.TaxCodeID = eAutoCustomer.TaxCodeID;
            eAutoOrder.SalesRepID = _ItemDefaults.lkupSalesRep.ID;
            if (frmMain.chkOverrideBranch.Checked)
            {
                eAutoOrder.BranchID = frmMain.lkupBranch.ID;
            }
            else
            {
                eAutoOrder.BranchID = eAutoCustomer.BranchID;
            }

            eAutoOrder.ARBranchID = DG.EA.BL.CoConnection.Instance.GL.Branches.GetARBranchID(eAutoOrder.BranchID);
            // The header department is set only when the override is checked. Detail lines still
            // take their own department below.
            if (frmMain.chkOverrideDept.Checked)
            {
                eAutoOrder.DeptID = frmMain.lkupDepartment.ID;
            }
            eAutoOrder.TermID = eAutoCustomer.TermID;

            // Mail to
            if (eAutoOrder.CustomerID != eAutoOrder.BillToID)
            {
                eAutoCustomer = new CoARCustomer();
                eAutoCustomer.Load((DG.DB.Results)null, eAutoOrder.BillToID);
            }
            eAutoOrder.MailToAttn = eAutoCustomer.Attn;
            eAutoOrder.MailToName = eAutoCustomer.CustomerName;
            eAutoOrder.MailToAddress = eAutoCustomer.Address;
            eAutoOrder.MailToCity = eAutoCustomer.City;
            eAutoOrder.MailToState = eAutoCustomer.State;
            eAutoOrder.MailToZip = eAutoCustomer.Zip;
            eAutoOrder.MailToCountry = eAutoCustomer.Country;
            eAutoOrder.StatusID = 1;
            eAutoOrder.OrderTypeID = _ItemDefaults.lkupSOOrderType.ID;
            eAutoOrder.OrderedByContactID = frmMain.lkupContacts.ID;
            // The approver is the employee tied to the current application user.
            eAutoOrder.ApprovedByID = DG.Environment.eAutomate.AppUserEmployeeID;

            if (_ItemDefaults.chkProbDescToSORemarks.Checked)
            {
                eAutoOrder.Remarks = _ItemDefaults.txtProblemDescription.Text;
            }
            if (frmMain.chkSpecifyPONumber.Checked)
            {
                eAutoOrder.PONumber = frmMain.txtPONumber.Text;
            }
            eAutoCustomer = null;

            bool bItemChanged = false;
            ic = new CoIC();
            for (int i = 0; i < sItems.Count; i++)
            {
                // The detail is created from the collection here but only added to it at the end
                // of the loop, after all of its fields are filled.
                eAutoOrderDetail = eAutoOrder.Details.Create();
                eAutoItem = ic.Items[sItems[i].lngItemID];
                bItemChanged = false;
                if (eAutoItem.SalesCodeID <= 0)
                {
                    eAutoItem.SalesCodeID = _ItemDefaults.lkupSalesCode.ID;
                    bItemChanged = true;
                }
                if (eAutoItem.InventoryCodeID <= 0)
                {
                    eAutoItem.InventoryCodeID = _ItemDefaults.lkupInventoryCode.ID;
                    bItemChanged = true;
                }

                if (bItemChanged)
                {
                    eAutoItem.Save();
                }
                eAutoOrderDetail.ItemID = eAutoItem.ItemID;
                string sTmp = "";
                sTmp = sItems[i].strPD;
                if (_ItemDefaults.chkCopyAdditionalDataToSOItemDescription.Checked)
                {
                    // Any CRLF in strONOD is turned into a space, so the extra data fits on the
                    // one-line description.
                    sTmp = sTmp + " " + sItems[i].strONOD.Replace("\r\n", " ");
                }
                // The zero-based item index and a colon are prefixed, for example item 3 with PD
                // "Desk" gives "3:Desk". The text is then cut to 250 characters. createPOs later
                // strips everything up to the first colon on these lines when the SO option is on.
                eAutoOrderDetail.Description = StringUtils.Left(i.ToString() + ":" + sTmp.Trim(), 250);
                string sRemarks = "";
                if (_ItemDefaults.chkCopyAdditionalDataToSORemarks.Checked)
                {
                    sRemarks = StringUtils.Left(sItems[i].strONOD, 1024);
                }
                // If the remarks are non-empty and do not already end in CRLF, a CRLF is added
                // before the tag lines. For example, a remark of "X" becomes "X\r\n" followed by
                // the tag lines.
                if (_ItemDefaults.chkCopyTagLinesToSORemarks.Checked)
                {
                    if (sRemarks.Length > 0)
                    {
                        if (sRemarks.Length >= 2)
                        {
                            if (StringUtils.Right(sRemarks, 2) != "\r\n")
                            {
                                sRemarks += "\r\n";
                            }
                        }
                        else
                        {
                            sRemarks += "\r\n";
                        }
                    }
                    sRemarks += sItems[i].GetTagLines();
                }
                // The remarks are cut to 1024 characters a second time, because the tag lines
                // appended after the first cut can push them over the limit.
                eAutoOrderDetail.Remarks = StringUtils.Left(sRemarks, 1024);
                eAutoOrderDetail.UMID = eAutoItem.UMID;
                eAutoOrderDetail.Stocked = eAutoItem.InventoryCodeID != 0;
                eAutoOrderDetail.Quantity = sItems[i].dblQT;
                if (frmMain.chkMarkAsBackOrdered.Checked)
                {
                    // The whole line quantity is marked as back-ordered, and the first bin is set
                    // the same way once the bins exist.
                    eAutoOrderDetail.BackOrdered = eAutoOrderDetail.Quantity;
                }
                eAutoOrderDetail.ConvFactor = 1;

                eAutoOrderDetail.PriceManager.SetInfo(eAutoOrderDetail.ItemID, "", frmMain.lkupCustomers.GetFieldValueInt("PriceLevelID"), eAutoOrderDetail.ConvFactor, eAutoOrderDetail.Quantity, eAutoOrder.CustomerID, eAutoOrder.TransDate);
                eAutoOrderDetail.PriceManager.ComputePrice();
                if (sItems[i].dblPS != 0)
                {
                    eAutoOrderDetail.Price = (DG.DB.currency)Math.Round(sItems[i].dblPS, 2);
                }
                else
                {
                    eAutoOrderDetail.Price = (DG.DB.currency)Math.Round(sItems[i].dblPL * (1 - (sItems[i].sngSdash / 100)), 2);
                }
                if (frmMain.chkOverrideDept.Checked)
                {
                    eAutoOrderDetail.DeptID = frmMain.lkupDepartment.ID;
                }
                else
                {
                    eAutoOrderDetail.DeptID = eAutoItem.SalesCode.SalesDeptID;
                }
                eAutoOrderDetail.TaxFlagID = eAutoItem.TaxFlagID;
                eAutoOrderDetail.TaxFlag = eAutoItem.TaxFlag;
                // The code below reads and writes Bins[0], so it relies on this call having
                // created at least one bin.
                eAutoOrderDetail.SetDefaultBin(eAutoOrderDetail.ItemID, 1, eAutoOrderDetail.Quantity, eAutoOrderDetail.ConvFactor, branch.DefaultWarehouseID, branch.BranchID);
                if (frmMain.chkMarkAsBackOrdered.Checked)
                {
                    eAutoOrderDetail.Bins[0].BackOrderedQty = eAutoOrderDetail.Bins[0].Quantity;
                }
                // Out costs are calculated first, so the override block can replace the computed
                // bin cost.
                eAutoOrderDetail.CalcOutCosts(eAutoOrder.SalesRepID, eAutoOrder.TransDate, true);
                if (_ItemDefaults.chkOverrideOutCost.Checked)
                {
                    eAutoOrderDetail.Bins[0].OverrideOutCost = true;
                    // A nonzero PB is used as the cost. Otherwise the cost is list price less the
                    // P% discount. For example, PL 200 with P% 50 gives 100.00, and with quantity
                    // 3 OutCostExtended is 300.00.
                    if (sItems[i].dblPB != 0)
                    {
                        eAutoOrderDetail.Bins[0].OutCost = (DG.DB.currency)Math.Round(sItems[i].dblPB, 2);
                    }
                    else
                    {
                        eAutoOrderDetail.Bins[0].OutCost = (DG.DB.currency)Math.Round(sItems[i].dblPL * (1 - (sItems[i].sngPpercent / 100)), 2);
                    }
                    eAutoOrderDetail.OutCostExtended = (DG.DB.currency)((double)eAutoOrderDetail.Bins[0].OutCost * eAutoOrderDetail.Quantity);
                }
                // This must follow the DeptID and Stocked assignments, because SetSOGLIDs copies
                // DeptID and branches on Stocked.
                SetSOGLIDs(eAutoOrderDetail);
                eAutoOrder.Details.Add(eAutoOrderDetail);

                eAutoItem = null;
                Application.DoEvents();
            }

            // Line numbers are assigned to all details before the order is saved.
            eAutoOrder.Details.AssignLineNumbers(null, "");
            eAutoOrder.Save();
            // The SO number and ID are read after the save, so they hold the values the save left
            // on the order.
            sSONumber = eAutoOrder.SONumber;
            lSOID = eAutoOrder.SOID;

            // The procedure receives only the new SOID.
            if (_ItemDefaults.chkRunAdditionalProcs.Checked)
            {
                DG.DB.Command command = new DG.DB.Command();
                command.SetProcedure("SIF_SORunAdditionalSQL", 1);
                command.AddInt("@vi_SOID", lSOID);
                DG.DB.Connection.ExecuteCommand(command);
            }

            eAutoOrderDetail = null;
            eAutoOrder = null;
            branch = null;
            ic = null;
        }

        /// <summary>
        /// Fills the detail's GL accounts from the item's inventory and sales codes. Stocked items
        /// take the inventory GL as their cost-applied account. Non-stocked items take the sales
        /// code's COGS-applied account when costing on non-inventory items is enabled and that
        /// account is set; otherwise they take the registry's labor-applied account. The COGS
        /// account and cost department are set only when a cost-applied account exists. For
        /// example, a stocked item ends with the inventory GL, the COGS GL, CostDeptID equal to
        /// DeptID, and CostAppliedDeptID equal to IDNull.
        /// </summary>
        private void SetSOGLIDs(CoSOOrderDetail soDetail)
        {
            if (soDetail.Stocked)
            {
                soDetail.CostAppliedGLID = soDetail.Item_obj.InventoryCode.InventoryGLID; // unable to use (coPOOrderDetail.OrderType_obj.GLID) because the PO is not yet stored - thus it is "null"
            }
            else
            {
                soDetail.CostAppliedGLID = DG.DB.Utils.Basic.IDNull;
            }
            soDetail.CostAppliedDeptID = DG.DB.Utils.Basic.IDNull; // Not initially set
            soDetail.GLID = soDetail.Item_obj.SalesCode.SalesGLID; // unable to use ( coPOOrderDetail.OrderType_obj.GLID) because the PO is not yet stored - thus it is "null"
            soDetail.UnearnedRevenueGLID = soDetail.Item_obj.SalesCode.UnearnedRevenueGLID;
            if (!soDetail.Stocked)
            {
                if ((DG.EA.BL.CoDBUtilities.ClientRegistry.EnableCostingOnNonInventorySalesItems == true) && (soDetail.Item_obj.SalesCode.CostOfGoodsAppliedGLID != DG.DB.Utils.Basic.IDNull))
                {
                    soDetail.CostAppliedGLID = soDetail.Item_obj.SalesCode.CostOfGoodsAppliedGLID;
                }
                else
                {
                    soDetail.CostAppliedGLID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SALESORDERS, "SOCostOfLaborAppliedGLID");
                }
            }

            soDetail.BSABillForServices = false; // Not initially set
            // CostGLID depends on the cost-applied account chosen above, so the order of these
            // blocks matters.
            if (soDetail.CostAppliedGLID != DG.DB.Utils.Basic.IDNull)
            {
                soDetail.CostGLID = soDetail.Item_obj.SalesCode.CostOfGoodsGLID;
            }
            else
            {
                soDetail.CostGLID = DG.DB.Utils.Basic.IDNull;
            }
            if (soDetail.CostGLID != DG.DB.Utils.Basic.IDNull)
            {
                soDetail.CostDeptID = soDetail.DeptID;
            }
            else
            {
                soDetail.CostDeptID = DG.DB.Utils.Basic.IDNull;
            }
            // The final value of CostAppliedDeptID is decided here. Only non-stocked lines that
            // have a cost-applied account carry the detail's department.
            if ((soDetail.CostAppliedGLID != DG.DB.Utils.Basic.IDNull) && (soDetail.Stocked == false))
            {
                soDetail.CostAppliedDeptID = soDetail.DeptID;
            }
            else
            {
                soDetail.CostAppliedDeptID = DG.DB.Utils.Basic.IDNull;
            }
        }
        /// <summary>
        /// Groups the items by the vendor mapped from each item's manufacturer code, building one
        /// PO per vendor in the order vendors first appear. The PO header is filled when its vendor
        /// is first seen, and each item becomes a detail on its vendor's PO. The POs are then
        /// numbered, saved, optionally linked to the SO, and their IDs recorded in sPOIDs. Finally
        /// the SO detail prefixes are stripped and an EDI file is optionally exported.
        /// </summary>
        public void createPOs(frmSIFMain frmMain, sifItems sItems)
        {
            clsPOs pos = new clsPOs();
            int iVendorID = 0;
            int iFound = 0;

            SQLString cmd = null;
            Results rs = null;
            CoPOOrderDetail poDetail = null;
            CoAPVendor vendor = null;

            CoGLBranch branch = new CoGLBranch();
            // This branch supplies the branch ID, remit branch, default warehouse and ship-to
            // details for every PO.
            branch.Load(_ItemDefaults.lkupPOBranch.ID); // Just to get the PM branch.

            for (int i = 0; i < sItems.Count; i++)
            {
                // Items whose codes map to the same vendor ID end up on the same PO.
                iVendorID = getVendorID(sItems[i].strMC);
                iFound = DG.Utils.Consts.INDEX_INVALID; // reset the flag variable
                // A linear scan over the POs built so far. Since a PO is created only when none
                // matches, each vendor has at most one PO.
                for (int j = 0; j < pos.Count; j++)
                {
                    if (pos[j].VendorID == iVendorID)
                    {
                        iFound = j;
                    }
                }
                if (iFound == DG.Utils.Consts.INDEX_INVALID)
                {
                    // vendor not found 
                    vendor = new CoAP().Vendors[iVendorID];
                    pos.CreatePO(iVendorID);
                    // CreatePO appends to the collection, so the new PO is at the last index.
                    iFound = pos.Count - 1;
                    pos[iFound].TransDate = DateTime.Now;
                    pos[iFound].OrderTypeID = 1; // service so shipping is set correctly
                    pos[iFound].BranchID = branch.BranchID;
                    pos[iFound].RemitBranchID = branch.DefaultPORemitBranchID;
                    pos[iFound].GLID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.PURCHASEORDERS, "POReceivingGLID");
                    pos[iFound].POMajor = "(Next)";
                    pos[iFound].Description = "SIF Import: " + Path.GetFileName(frmMain.txtSifFile.Text);
                    pos[iFound].SendMethodID = 1;
                    pos[iFound].OrderToName = vendor.VendorName;
                    pos[iFound].OrderToAddress = vendor.Address;
                    pos[iFound].OrderToCity = vendor.City;
                    pos[iFound].OrderToState = vendor.State;
                    pos[iFound].OrderToZip = vendor.Zip;
                    pos[iFound].OrderToCountry = vendor.Country;
                    pos[iFound].ShipToTypeID = 1;
                    pos[iFound].ShipToID = branch.DefaultWarehouseID;
                    // if customer us busines, otherwise go to warehouse.
                    cmd = new SQLString();
                    rs = null;
                    // When the branch has a customer, the ship-to name comes from that customer
                    // and the address from the default warehouse. Otherwise the name and address
                    // come from the company view. The address lines below read from whichever
                    // result set was opened.
                    if (branch.CustomerID > 0)
                    {
                        pos[iFound].ShipToName = Connection.GetSingleDBValueNZString("CustomerName", "ARCustomers", "CustomerID = " + branch.CustomerID);
                        // Go to warhouse
                        cmd.Append("SELECT * FROM ICWarehouses WHERE WarehouseID = [@WarehouseID]");
                        cmd.addInt("@WarehouseID", branch.DefaultWarehouseID);
                        Connection.ExecuteSQLStringWithRs(cmd, out rs);
                        pos[iFound].ShipToAttn = rs.FieldValueString("Description") + " warehouse";
                    }
                    else
                    {
                        // Shipping to your company address
                        cmd.Append("SELECT * FROM v_CoCompany");
                        Connection.ExecuteSQLStringWithRs(cmd, out rs);
                        pos[iFound].ShipToName = rs.FieldValueString("CompanyName");
                    }
                    pos[iFound].ShipToAddress = rs.FieldValueString("Address");
                    pos[iFound].ShipToCity = rs.FieldValueString("City");
                    pos[iFound].ShipToState = rs.FieldValueString("State");
                    pos[iFound].ShipToZip = rs.FieldValueString("Zip");
                    pos[iFound].ShipToCountry = rs.FieldValueString("Country");
                    // A status lookup below 1 falls back to status 1.
                    pos[iFound].StatusID = (_ItemDefaults.lkupPOStatus.ID < 1 ? 1 : _ItemDefaults.lkupPOStatus.ID);
                    if (_ItemDefaults.chkPutSalesRepOnPOMessage.Checked)
                    {
                        pos[iFound].POMessage.Message += "Sales rep: " + _ItemDefaults.lkupSalesRep.DisplayText + "\r\n";
                        pos[iFound].POMessage.Dirty = true;
                    }
                    if (_ItemDefaults.chkPutCustomerOnPOMessage.Checked)
                    {
                        pos[iFound].POMessage.Message += "Customer: " + frmMain.lkupCustomers.DisplayText + "\r\n";
                        pos[iFound].POMessage.Dirty = true;
                    }
                    DG.DB.Connection.CloseResults(rs);
                    rs = null;
                    cmd = null;
                    vendor = null;
                }
                // Only the PO that holds the last item gets the problem description as remarks.
                if (_ItemDefaults.chkProbDescToPORemarks.Checked && (i == sItems.Count - 1)) // Only put it on one PO
                {
                    pos[iFound].Remarks = _ItemDefaults.txtProblemDescription.Text;
                }
                poDetail = pos[iFound].CreateOrderDetail();
                // The detail is set up from the item, vendor, quantity, branch and warehouse, and
                // then its description, remarks and price are overwritten below.
                poDetail.SetFromItem(sItems[i].lngItemID, pos[iFound].VendorID, true, sItems[i].dblQT, branch.BranchID, branch.DefaultWarehouseID);
                string sTmp = "";
                sTmp = sItems[i].strPD;
                if (_ItemDefaults.chkCopyAdditionalDataToPOItemDescription.Checked)
                {
                    sTmp = sTmp + " " + sItems[i].strONOD.Replace("\r\n", " ");
                }
                // The same "index:" prefix as the SO lines. The later strip step touches only
                // SOOrderDetails, so PO descriptions keep the prefix.
                poDetail.Description = StringUtils.Left(i.ToString() + ":" + sTmp.Trim(), 250);

                string sRemarks = "";
                if (_ItemDefaults.chkCopyAdditionalDataToPORemarks.Checked)
                {
                    sRemarks = StringUtils.Left(sItems[i].strONOD, 1024);
                }
                if (_ItemDefaults.chkCopyTagLinesToPORemarks.Checked)
                {
                    if (sRemarks.Length > 0)
                    {
                        if (sRemarks.Length >= 2)
                        {
                            if (StringUtils.Right(sRemarks, 2) != "\r\n")
                            {
                                sRemarks += "\r\n";
                            }
                        }
                        else
                        {
                            sRemarks += "\r\n";
                        }
                    }
                    sRemarks += sItems[i].GetTagLines();
                }
                // Unlike the SO path, the combined remarks are not cut to 1024 characters here.
                poDetail.Remarks = sRemarks;
                poDetail.Quantity = sItems[i].dblQT;
                // A nonzero PB is used as the cost; otherwise it is list price less the P%
                // discount, as on the SO out cost.
                if (sItems[i].dblPB != 0)
                {
                    poDetail.Price = (DG.DB.currency)Math.Round(sItems[i].dblPB, 2);
                }
                else
                {
                    poDetail.Price = (DG.DB.currency)Math.Round(sItems[i].dblPL * (1 - (sItems[i].sngPpercent / 100)), 2);
                }
                poDetail.DisplayPrice = poDetail.Price;
                pos[iFound].Details.Add(poDetail);

                Application.DoEvents();
            }
            string strSONumber = "";
            // The SO number is read from the database by lSOID, so createSO must have saved first.
            if (_ItemDefaults.chkMakePOSameAsSO.Checked && _ItemDefaults.chkSOOrders.Checked)
            {
                strSONumber = Connection.GetSingleDBValueString("SONumber", "SOOrders", "SOID = " + lSOID);
            }
            int lNewPOID = 0;
            string strPONumber = "";
            for (int i = 0; i < pos.Count; i++)
            {
                // Each PO gets the next number the procedure returns for the SO number root, with
                // a minor number of "0".
                if (_ItemDefaults.chkMakePOSameAsSO.Checked && _ItemDefaults.chkSOOrders.Checked)
                {
                    strPONumber = GetNextPONumber(strSONumber);
                    pos[i].POMajor = strPONumber;
                    pos[i].POMinor = "0";
                }

                // Save(false) returns the new POID, which is used both for linking and for the
                // sPOIDs list.
                lNewPOID = pos[i].Save(false);
                Application.DoEvents();
                if (_ItemDefaults.chkSOOrders.Checked)
                {
                    // Link these together
                    cmd = new SQLString();
                    cmd.Append("EXEC SIF_LinkPOToSO [@POID], [@SOID]");
                    cmd.addInt("@POID", lNewPOID);
                    cmd.addInt("@SOID", lSOID);
                    Connection.ExecuteSQLString(cmd);
                    cmd = null;
                }
                // Each ID is followed by a comma, and readers of sPOIDs depend on that format.
                sPOIDs += lNewPOID + ",";
            }
            // This removes everything up to and including the first colon, so "3:Desk" becomes
            // "Desk". CHARINDEX returns 0 when there is no colon, which leaves the whole
            // description in place.
            if (_ItemDefaults.chkSOOrders.Checked)
            {
                SQLStatement cmd2;
                cmd2 = new SQLStatement("SOOrderDetails");
                cmd2.addPreparedString("Description", "Right(Description, Len(Description) - Charindex(':', Description))");
                cmd2.Where.Append("SOID = [@SOID]");
                cmd2.Where.addInt("@SOID", lSOID);
                DG.DB.Connection.ExecuteStatement(cmd2, SQLStatement.StatementType.Update);
            }
            // An export failure only shows a warning. The POs and links are already saved by this
            // point.
            if (_ItemDefaults.chkCreateOFUAEDIFile.Checked)
            {
                try
                {
                    CreateOFUSAEDIFile(frmMain);
                }
                catch (Exception ex)
                {
                    DG.Utils.UI.DGMessagebox.Show(frmMain, "Could not create OFUSA EDI file.  Check that the OFUSA PO Export module is installed and setup.\r\n\r\n" + ex.Message,
                        "OFUSA EDI failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
   
            }
            pos = null;
            branch = null;
        }
        /// <summary>
        /// Looks up the export module whose name matches the pattern, builds a SQL Server
        /// connection string from the environment settings, and exports each ID in sPOIDs.
        /// RemoveEmptyEntries drops the empty piece after the trailing comma. int.Parse throws on
        /// any entry that is not a number, which ends the loop and reaches createPOs' catch.
        /// </summary>
        private void CreateOFUSAEDIFile(frmSIFMain frmMain)
        {
            int iExportID = DG.DB.Connection.GetSingleDBValueNZInt("SHExportModuleID", "SHExportModules", "Name Like 'OFUSA%'");
            BravoRia.Export export = new BravoRia.Export();
            string sConn = "Data Source=" + DG.Environment.Common.SqlServerName +
                ";Initial Catalog=" + DG.Environment.Common.CompanyDatabase +
                ";User ID=" + DG.Environment.Common.SqlUserName + ";password=<<" + DG.Environment.Common.SqlPassword + ">>;";
            string[] saPOIDs;
            saPOIDs = sPOIDs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string sPOID in saPOIDs)
            {
                export.ExportPO(sConn, iExportID,int.Parse(sPOID));
            }
            export = null;

        }
        /// <summary>
        /// Inserts one active job with all date fields cleared. The job number comes from
        /// SIF_GetNextJobNumber, using the SO number as the root when that option is checked and an
        /// empty root otherwise. The job is then linked to the SO, the saved POs and the work
        /// order's calls, each according to its own option.
        /// </summary>
        public void CreateJob(frmSIFMain frmMain)
        {
            int lJobID = 0;
            CoICJob job = new CoICJob();
            string sSONumber = "";
            if (_ItemDefaults.chkAssignJobTheSONubmer.Checked)
            {
                // The SO number is read fresh from the database by lSOID into a local, rather than
                // from the field set by createSO.
                sSONumber = DG.DB.Connection.GetSingleDBValueNZString("SONumber", "SOOrders", "SOID = " + lSOID);
            }
            job.JobNumber = GetNextJobNumber(sSONumber);
            job.CompanyID = frmMain.lkupCustomers.ID;
            job.BillToID = frmMain.lkupCustomers.GetFieldValueInt("BillToID");

            // The description is cut to 254 characters. When the option is off, the SO number part
            // is empty.
            job.Description = StringUtils.Left("SO: " + sSONumber + " - SIF Import: " + Path.GetFileName(frmMain.txtSifFile.Text), 254);
            if (frmMain.chkSpecifyPONumber.Checked)
            {
                job.PONumber = frmMain.txtPONumber.Text;
            }
            job.ReqDate = DG.DB.Utils.Basic.DateNull;
            job.EstOpenDate = DG.DB.Utils.Basic.DateNull;
            job.EstCloseDate = DG.DB.Utils.Basic.DateNull;
            job.OpenDate = DG.DB.Utils.Basic.DateNull;
            job.CloseDate = DG.DB.Utils.Basic.DateNull;
            job.Active = true;
            // InsertJob returns the new job ID, which the update statements below use.
            lJobID = new CoIC().InsertJob(job);
            job = null;
            if (_ItemDefaults.chkAssignJobToSO.Checked && (lSOID > 0))
            {
                SQLStatement cmd;
                cmd = new SQLStatement("SOOrders");
                cmd.addInt("JobID", lJobID);
                cmd.Where.Append("SOID = [@SOID]");
                cmd.Where.addInt("@SOID", lSOID);
                DG.DB.Connection.ExecuteStatement(cmd, SQLStatement.StatementType.Update);
            }
            if (_ItemDefaults.chkAssignJobToPO.Checked && (sPOIDs.Length > 0))
            {
                SQLStatement cmd;
                cmd = new SQLStatement("POOrders");
                cmd.addInt("JobID", lJobID);
                cmd.Where.Append("POID IN ([@POIDs])");
                // Removes the trailing comma, so "101,102," becomes "101,102". It is added as a
                // prepared string to fill the IN list.
                cmd.Where.addPreparedString("@POIDs", sPOIDs.Substring(0, sPOIDs.Length - 1));
                DG.DB.Connection.ExecuteStatement(cmd, SQLStatement.StatementType.Update);
            }
            // Every call on the work order gets the job, including the one created by
            // createServiceCalls.
            if (_ItemDefaults.chkAssignJobToServiceCall.Checked && (lWOID != DG.DB.Utils.Basic.IDNull))
            {
                SQLStatement cmd;
                cmd = new SQLStatement("SCCalls");
                cmd.addInt("JobID", lJobID);
                cmd.Where.Append("WorkOrderID = ([@WOID])");
                cmd.Where.addInt("@WOID", lWOID);
                DG.DB.Connection.ExecuteStatement(cmd, SQLStatement.StatementType.Update);
            }
        }
        /// <summary>
        /// Calls the procedure with a root of up to 35 characters and returns its output parameter
        /// as the next PO number.
        /// </summary>
        private string GetNextPONumber(string sRootPONumber)
        {
            Command command = new Command();
            command.SetProcedure("SIF_GetNextPONumber", 2);
            command.AddString("@vs_RootPONumber", sRootPONumber, 35);
            command.AddString("@vs_NextPONumber", "", 35, Command.ParameterDirection.pdOutput);

            Connection.ExecuteCommand(command);
            return command.ParameterString("@vs_NextPONumber");
        }
        /// <summary>
        /// Same pattern as GetNextPONumber, for job numbers.
        /// </summary>
        private string GetNextJobNumber(string sRootJobNumber)
        {
            Command command = new Command();
            command.SetProcedure("SIF_GetNextJobNumber", 2);
            command.AddString("@vs_RootJobNumber", sRootJobNumber, 35);
            command.AddString("@vs_NextJobNumber", "", 35, Command.ParameterDirection.pdOutput);

            Connection.ExecuteCommand(command);
            return command.ParameterString("@vs_NextJobNumber");
        }

        /// <summary>
        /// Single quotes are doubled to form the SQL string literal, so "A'B" is sent as 'A''B'.
        /// </summary>
        private int getVendorID(string ManCode)
        {
            // Get mapping
            return Connection.GetSingleDBValueNZInt("VendorID", "SIFManufacturerMap", "ManCode = '" + ManCode.Replace("'", "''") + "'");
        }

        // Attach Sif file
        public void AttachSifToSO(frmSIFMain frmMain)
        {
            // Any failure, including a missing file or an unset lSOID, is shown as a warning and
            // not rethrown, so the import continues.
            try
            {
                DG.EA.BL.CoSHDBFiles fileHolder = new DG.EA.BL.CoSHDBFiles();
                DG.EA.BL.CoShDBFile fileObject = null;
                fileHolder.InitData(11, null); // 11 is the master table ID for SOOrders
                fileHolder.InitFiles();
                bool fileExists = false;
                // CreateFileObject reports through fileExists whether the file was already known;
                // the value is not used afterward.
                fileObject = fileHolder.CreateFileObject(frmMain.txtSifFile.Text, ref fileExists);
                fileHolder.Add(fileObject);
                fileObject.Description = "Sif file used to create this order";
                // The attachment is stored against lSOID, so createSO must have saved the order
                // first.
                fileHolder.Store(lSOID);
                fileObject = null;
            }
            catch (Exception ex)
            {
                DG.Utils.UI.DGMessagebox.Show(frmMain, "An error occured attaching the sif file to the Sales Order  Make sure you have set up file attachments in e-automate.\r\n" +
                    "Error " + ex.Message, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
        }
    }
}
