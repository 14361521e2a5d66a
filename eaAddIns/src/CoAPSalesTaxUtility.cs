/*
 * Turns queued sales tax records into accounts payable vouchers in two passes. CreateQueue walks a
 * list of step records, gathers their IDs into comma-separated batches and runs the
 * AP_CreateSalesTaxPayableQueue stored procedure once per batch, passing the cutoff date, period,
 * filter text and three registry flags. CreatePayable reads queued vouchers, their detail lines
 * and their AR and AP tax distribution rows in one ordered query per batch. It rebuilds each as an
 * A/P voucher with sub type STP and saves it against its queue ID. Both methods split the input
 * wherever StepValue changes, advance the optional progress indicator as new groups begin, and
 * rethrow failures through ReissuedException.
 */
using System;
using System.Collections.Generic;
using DG.DB;
using DG.DB.Utils;
using DG.EA.BL;
using DG.Exceptions;
using DG.Utils;
using DG.Utils.ProgressIndicatorUtils;
using DG.Resources;
using DG.Environment;

namespace eaAddIns
{
    /// <summary>
    /// Holds no instance state; each call works only from its arguments, the database and, for
    /// CreateQueue, registry settings.
    /// </summary>
    internal class CoAPSalesTaxUtility
    {
        /// <summary>
        /// Message group name passed to Strings.MessageStringGet, so the progress keys
        /// ProcessingDotDotDot and XofY are looked up under this class.
        /// </summary>
        private const string ME_NAME = "CoAPSalesTaxUtility";

        /// <summary>
        /// Sends record IDs to the queue procedure in batches, one per run of equal StepValue. An
        /// empty list does nothing. For example, StepValues 1,1,2,2,2 send the first two IDs when
        /// the third record is reached and the other three when the last record is reached; each ID
        /// list keeps its trailing comma.
        /// </summary>
        public void CreateQueue(DateTime dDate, int iPeriod, string strVendorInvoice, string strDescription, string strWhere, List<StepRecord> oReceivablePayableRecords, IProgressIndicator oProgressListener)
        {
            try
            {
                if (oReceivablePayableRecords.Count > 0)
                {
                    // Starting at -1 makes the first record a boundary, which only advances
                    // progress because nothing has been gathered yet.
                    int iStepValue = -1;
                    int iSteps = 0;
                    string strQVoucherIDs = "";
                    bool bLast = false;
                    for (int i = 0; i <= oReceivablePayableRecords.Count - 1; i++)
                    {
                        bLast = i == oReceivablePayableRecords.Count - 1;
                        // A boundary is either a new StepValue or the final record; the
                        // non-short-circuit | gives the same result as || here because both
                        // operands are plain bools.
                        if (iStepValue != oReceivablePayableRecords[i].StepValue | bLast)
                        {
                            // The final record is appended before the flush, so it is sent with
                            // whatever batch is still pending, even when its StepValue differs
                            // from that batch; progress is not advanced for it.
                            if (bLast)
                            {
                                strQVoucherIDs += oReceivablePayableRecords[i].ID.ToString() + ",";
                            }
                            else if (oProgressListener != null)
                            {
                                // iSteps counts the groups started so far and is passed as the
                                // step number, while StepStartDisplayValue and the list count fill
                                // the XofY message.
                                iSteps += 1;
                                oProgressListener.AdvanceStep(Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot") + " " + Strings.MessageStringGet(ME_NAME, "XofY", oReceivablePayableRecords[i].StepStartDisplayValue.ToString(), oReceivablePayableRecords.Count.ToString()), iSteps);
                            }

                            // Sends the IDs gathered for the group that just ended; the empty
                            // check skips the first boundary and keeps the procedure from being
                            // called with no IDs.
                            if (strQVoucherIDs.Length > 0)
                            {
                                Command oCommand = new Command();
                                oCommand.SetProcedure("AP_CreateSalesTaxPayableQueue");
                                oCommand.AddString("@vs_RecPayIDs", strQVoucherIDs);
                                oCommand.AddDate("@vd_CutoffDate", dDate);
                                oCommand.AddInt("@vi_Period", iPeriod);
                                oCommand.AddString("@vs_VendorInvoice", strVendorInvoice);
                                oCommand.AddString("@vs_Description", strDescription);
                                oCommand.AddString("@vs_Where", strWhere);
								// These three flags are read from the add-ins registry
								// settings on every call, so changing them between batches affects
								// only the batches that follow.
								oCommand.AddBool("@vb_CashBased", DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxMethodIsCashBased"));
								oCommand.AddBool("@vb_CashBasedIngorePartialPayments", DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxCashBasedIngorePartialPayments"));
								oCommand.AddBool("@vb_TaxCyclesUsed", DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxCycles"));
                                Connection.ExecuteCommand(oCommand);
                                // Cleared so the next group starts its own list.
                                strQVoucherIDs = "";
                            }


                        }
                        // The current record opens or continues the pending batch and becomes the
                        // reference StepValue; the last record was already added above.
                        if (!bLast)
                        {
                            strQVoucherIDs += oReceivablePayableRecords[i].ID.ToString() + ",";
                            iStepValue = oReceivablePayableRecords[i].StepValue;
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // Any exception from the loop, the command or the progress indicator is replaced
                // by the one ReissuedException returns.
                throw DG.Exceptions.Utils.ReissuedException(ex);
            }
        }

        /// <summary>
        /// Builds and saves A/P vouchers from queued vouchers. It walks the step records like
        /// CreateQueue, but only a record at a boundary (a new StepValue or the last record) adds
        /// its ID, and the list is cleared after each query, so each query loads one queued voucher
        /// ID. A DateNull dDueDate makes due dates come from vendor terms; otherwise dDueDate is
        /// used for every voucher.
        /// </summary>
        public void CreatePayable(DateTime dDate, DateTime dDueDate, string strBatch, List<StepRecord> colQVoucherIDs, IProgressIndicator oProgressListener)
        {
            // These carry the voucher and detail line being built across result rows; a detail is
            // added, or a voucher saved, only when a row with a different ID arrives or the rows
            // run out.
            CoAPVoucher oGLVoucher = null;
            CoAPVoucherDetail oGLVoucherDetail = null;
            CoAPVoucherARTaxDetail oVoucherTaxDetail = null;
            CoAPVoucherAPTaxDetail oVoucherAPTaxDetail = null;

            SQLStatement oStatement = default(SQLStatement);
            Results oResults = default(Results);

            string strQVoucherIDs = string.Empty;
            // Previous row's queue voucher and detail IDs, used to detect where a new voucher or
            // detail line begins; both start as IDNull.
            int iSavedQVoucherID = Basic.IDNull;
            int iSavedDetailID = Basic.IDNull;

            try
            {
                if (colQVoucherIDs.Count > 0)
                {
                    // The -1 start works as in CreateQueue: the first record is a boundary.
                    int iStepValue = -1;
                    int iSteps = 0;
                    bool bLast = false;
                    for (int i = 0; i <= colQVoucherIDs.Count - 1; i++)
                    {
                        bLast = i == colQVoucherIDs.Count - 1;
                        if (iStepValue != colQVoucherIDs[i].StepValue | bLast)
                        {
                            // Only boundary records reach this append, and the list is reset at
                            // the end of this block, so it holds just this record's ID and a
                            // trailing comma.
                            strQVoucherIDs += colQVoucherIDs[i].ID.ToString() + ",";
                            if (oProgressListener != null)
                            {
                                iSteps += 1;
                                oProgressListener.AdvanceStep(Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot") + " " + Strings.MessageStringGet(ME_NAME, "XofY", colQVoucherIDs[i].StepStartDisplayValue.ToString(), colQVoucherIDs.Count.ToString()), iSteps);
                            }

                            if (strQVoucherIDs.Length > 0)
                            {
                                // Drops the trailing comma so the list fits the IN clause, e.g.
                                // "42," becomes "42".
                                strQVoucherIDs = StringUtils.Left(strQVoucherIDs, strQVoucherIDs.Length - 1);
                            }
                            if (strQVoucherIDs.Length > 0)
                            {
                                //Load the items to add to the payable
                                SQLString sSQL = new SQLString();
								// Three SELECTs joined by UNION: rows with AR tax details tagged
								// ARAPType 1, rows with AP tax details tagged 2, and detail lines
								// with no TaxAuthorityID, with any AR tax row left-joined, tagged
								// 2. Terms columns come from SHTerms through the vendor, and UNION
								// drops duplicate rows.
								sSQL.Append("SELECT v.*,d.TaxAuthorityID, d.DetailID [DetDetailID], d.Amount [DetailAmount], d.Description [DetailDescription], d.GLID [DetailGLID], d.DeptID [DetailDeptID], d.BranchID [DetailBranchID], d.DivisionID [DetailDivisionID], td.*, t.*,  1 [ARAPType] ");
								sSQL.Append("FROM APQVouchers v ");
								sSQL.Append("INNER JOIN APQVoucherDetails d ON d.QVoucherID = v.QVoucherID ");
								sSQL.Append("INNER JOIN APQVoucherARTaxDetails td ON td.QVoucherID = d.QVoucherID AND td.DetailID = d.DetailID ");
								sSQL.Append("LEFT JOIN APVendors vn ON vn.VendorID = v.VendorID  ");
								sSQL.Append("LEFT JOIN SHTerms t ON t.TermID = vn.TermID  ");
								sSQL.Append("WHERE v.QVoucherID  in ([@QVoucherIDs])");
								sSQL.Append("UNION ");
								sSQL.Append("SELECT v.*,d.TaxAuthorityID, d.DetailID [DetDetailID], d.Amount [DetailAmount], d.Description [DetailDescription], d.GLID [DetailGLID], d.DeptID [DetailDeptID], d.BranchID [DetailBranchID], d.DivisionID [DetailDivisionID], td.*, t.*, 2 [ARAPType]  ");
								sSQL.Append("FROM APQVouchers v  ");
								sSQL.Append("INNER JOIN APQVoucherDetails d ON d.QVoucherID = v.QVoucherID  ");
								sSQL.Append("INNER JOIN APQVoucherAPTaxDetails td ON td.QVoucherID = d.QVoucherID AND td.DetailID = d.DetailID  ");
								sSQL.Append("LEFT JOIN APVendors vn ON vn.VendorID = v.VendorID  ");
								sSQL.Append("LEFT JOIN SHTerms t ON t.TermID = vn.TermID  ");
								sSQL.Append("WHERE v.QVoucherID  in ([@QVoucherIDs]) ");
								sSQL.Append("UNION ");
								sSQL.Append("SELECT v.*,d.TaxAuthorityID, d.DetailID [DetDetailID], d.Amount [DetailAmount], d.Description [DetailDescription], d.GLID [DetailGLID], d.DeptID [DetailDeptID], d.BranchID [DetailBranchID], d.DivisionID [DetailDivisionID], td.*, t.*, 2 [ARAPType]  ");
								sSQL.Append("FROM APQVouchers v  ");
								sSQL.Append("INNER JOIN APQVoucherDetails d ON d.QVoucherID = v.QVoucherID  AND d.TaxAuthorityID IS NULL ");
								sSQL.Append("LEFT JOIN APQVoucherARTaxDetails td ON td.QVoucherID = d.QVoucherID AND td.DetailID = d.DetailID  ");
								sSQL.Append("LEFT JOIN APVendors vn ON vn.VendorID = v.VendorID  ");
								sSQL.Append("LEFT JOIN SHTerms t ON t.TermID = vn.TermID  ");
								sSQL.Append("WHERE v.QVoucherID  in ([@QVoucherIDs]) ");
                                // Sorting by voucher then detail keeps each voucher's rows, and
                                // each detail's rows, together; the break checks below depend on
                                // this, since a voucher whose rows reappeared later would be
                                // started again as a new voucher.
                                sSQL.Append("ORDER BY v.QVoucherID, d.DetailID ");
                                // Supplies the ID list used by the [@QVoucherIDs] placeholders.
                                sSQL.addPreparedString("@QVoucherIDs", strQVoucherIDs);
                                // When the query does not run, no rows are read and the save block
                                // below finds nothing to save.
                                if (Connection.ExecuteSQLStringWithRs(sSQL, out oResults))
                                {
                                    while (oResults.HasMoreRecords())
                                    {
                                        // A new queue voucher ID means the previous voucher is
                                        // complete; this branch also runs for the first row.
                                        if (iSavedQVoucherID != oResults.FieldValueID("QVoucherID"))
                                        {
											// The voucher read so far is complete: add its last line and save it.
											if (oGLVoucher != null)
											{
												if (oGLVoucherDetail != null)
												{
													oGLVoucher.APDetails.Add(oGLVoucherDetail);
													oGLVoucherDetail = null;
												}
												// Saved with the queue ID of the rows just read, not
												// the new row's ID, because iSavedQVoucherID is
												// updated only at the end of each row.
												oGLVoucher.Save(iSavedQVoucherID);
											}
											// Header fields come from the first row of this
											// voucher; later rows of the same voucher only add
											// detail lines and tax rows.
											oGLVoucher = CoConnection.Instance.AP.CreateVoucher();
											
											oGLVoucher.VoucherNumber = oResults.FieldValueString("QVoucherNumber");

											oGLVoucher.VoucherType = oResults.FieldValueString("Type").Trim();
											oGLVoucher.SubType = "STP";
											oGLVoucher.Module = "A/P";
                                            oGLVoucher.Source = oGLVoucher.VoucherType;
											((CoDGInvoiceBase)oGLVoucher).TransactionTypeID = oResults.FieldValueInt("TransactionTypeID");
                                            

											oGLVoucher.VendorID = oResults.FieldValueInt("VendorID");
											oGLVoucher.ApplyToID = Basic.IDNull;
											oGLVoucher.InvoiceNumber = oResults.FieldValueString("InvoiceNumber");
											oGLVoucher.TransDate = dDate;
                                            // DatePeriod is built from the AP post period and the
                                            // run date dDate, and the posting Period below is
                                            // derived from it.
                                            oGLVoucher.DatePeriod = CoConnection.Instance.GL.MakeDatePeriod(CoConnection.Instance.AP.GetPostPeriod(), oGLVoucher.TransDate);
											oGLVoucher.CoverageFromDate = oResults.NZFieldValueDateTime("CoverageFromDate");
											oGLVoucher.CoverageToDate = oResults.NZFieldValueDateTime("CoverageToDate");
											oGLVoucher.TaxUtilityTaxConsumptionTypeID = oResults.NZFieldValueInt("TaxConsumptionTypeID");
											// Uses the period held at index 1 of CoMain.g_aPeriods
											// when one is set, else falls back to the AP post
											// period.
											if (CoMain.g_aPeriods.GetValue(1) == null)
                                            {
                                                oGLVoucher.Period = CoConnection.Instance.GL.MakePostPeriod(CoConnection.Instance.AP.GetPostPeriod(), oGLVoucher.DatePeriod);
                                            }
                                            else
                                            {
                                                oGLVoucher.Period = CoConnection.Instance.GL.MakePostPeriod((CoGLPeriod)CoMain.g_aPeriods.GetValue(1), oGLVoucher.DatePeriod);
                                            }
											oGLVoucher.Description = oResults.FieldValueString("Description");
											oGLVoucher.PONumber = "";

                                            // With dDueDate given it is used as is. Otherwise a
                                            // vendor term sets discount rate, discount date and
                                            // due date as day offsets from dDate, so
                                            // DiscountPeriod 10 and DuePeriod 30 give dates 10 and
                                            // 30 days after dDate; with no term the voucher is due
                                            // on dDate.
                                            if (dDueDate == Basic.DateNull)
                                            {
                                                if (oResults.NZFieldValueInt("TermID") != Basic.IDNull)
                                                {
													oGLVoucher.TermID = oResults.FieldValueInt("TermID");
													oGLVoucher.TermDiscountRate = oResults.NZFieldValueDouble("DiscountRate");
													oGLVoucher.TermDiscountDate = dDate.AddDays(oResults.NZFieldValueForceInt("DiscountPeriod"));
													oGLVoucher.DueDate = dDate.AddDays(oResults.NZFieldValueForceInt("DuePeriod"));
                                                }
                                                else
                                                {
													oGLVoucher.DueDate = dDate;
                                                }
                                            }
                                            else
                                            {
												oGLVoucher.DueDate = dDueDate;
                                            }

											oGLVoucher.Batch = strBatch;
	
											// Writes the queue voucher's PrimaryNote to
											// APVoucherNotes: an existing NoteID is updated;
											// otherwise a note row is inserted only for non-empty
											// text and the insert's result becomes the voucher's
											// NoteID.
											oStatement = new SQLStatement();
											oStatement.Reset("APVoucherNotes");
											oStatement.addString("Note", oResults.FieldValueString("PrimaryNote"));
											oStatement.addString("UpdatorID", Common.AppUserName);
											oStatement.addPreparedString("LastUpdate", "GetDate()");
											if (oGLVoucher.NoteID != Basic.IDNull)
                                            {
												oStatement.Where.Append("NoteID = [@NoteID]");
												oStatement.Where.addInt("@NoteID", oGLVoucher.NoteID);
												Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.UPDATE);
                                            }
                                            else if (oResults.FieldValueString("PrimaryNote").Length > 0)
                                            {
												// CreatorID is set only on insert, so an update
												// keeps the stored creator.
												oStatement.addString("CreatorID", Common.AppUserName);
												oGLVoucher.NoteID = Connection.ExecuteStatement(oStatement, SQLStatement.StatementType.INSERT, true);
                                            }
											oStatement = null;
                                        }
                                        // A new detail line starts when either the voucher or the
                                        // detail ID changes; checking the voucher too keeps equal
                                        // DetailIDs in different vouchers apart.
                                        if (iSavedQVoucherID != oResults.FieldValueID("QVoucherID") || iSavedDetailID !=  oResults.FieldValueInt("DetDetailID"))
                                        {
                                            // After a voucher change this is already null, because
                                            // the pending line was added to the previous voucher
                                            // above.
                                            if (oGLVoucherDetail != null)
                                            {
												oGLVoucher.APDetails.Add(oGLVoucherDetail);
												oGLVoucherDetail = null;
                                            }

											oGLVoucherDetail = new CoAPVoucherDetail();
											oGLVoucherDetail.Description = oResults.FieldValueString("DetailDescription");
											oGLVoucherDetail.GLID = oResults.FieldValueInt("DetailGLID");
											oGLVoucherDetail.DeptID = oResults.NZFieldValueInt("DetailDeptID");
											oGLVoucherDetail.BranchID = oResults.FieldValueInt("DetailBranchID");
											oGLVoucherDetail.DivisionID = oResults.FieldValueInt("DetailDivisionID");

											// If no balance sheet group exists for the branch and
											// division, this call throws and the run ends through
											// the catch below; vouchers saved earlier in the run
											// are not rolled back by this method.
											oGLVoucherDetail.BalanceSheetGroupID = CoConnection.Instance.GL.BalanceSheetGroups.GetBalanceSheetGroupIDOrThrow(oGLVoucherDetail.BranchID, oGLVoucherDetail.DivisionID, "Sales Tax Utility");
											oGLVoucherDetail.AssetID = Basic.IDNull;
											oGLVoucherDetail.AssetNumber = "";
											oGLVoucherDetail.Amount = oResults.FieldValueCurrency("DetailAmount");
											oGLVoucherDetail.ExcludeFromTermsDisc = false;
											oGLVoucherDetail.TaxUtilityTaxAuthorityID = oResults.NZFieldValueInt("TaxAuthorityID");
                                        }



										// Each row with an ApplicationReceivablePayableDistID adds
										// one tax row to the current detail line: ARAPType 1 makes
										// an AR tax detail here, ARAPType 2 an AP tax detail
										// below. Rows without a distribution ID add nothing, so a
										// detail line can end with no tax rows.
										if (oResults.NZFieldValueInt("ApplicationReceivablePayableDistID") != Basic.IDNull && oResults.FieldValueInt("ARAPType") == 1)
                                        {
											oVoucherTaxDetail = new CoAPVoucherARTaxDetail();
											oVoucherTaxDetail.ApplicationReceivablePayableDistID = oResults.FieldValueInt("ApplicationReceivablePayableDistID");
											oVoucherTaxDetail.DistApplicationAmount = oResults.FieldValueCurrency("DistApplicationAmount");
											oVoucherTaxDetail.DistTaxedAmount = oResults.FieldValueCurrency("DistTaxedAmount");
											oVoucherTaxDetail.DistNonTaxedAmount = oResults.FieldValueCurrency("DistNonTaxedAmount");
											oVoucherTaxDetail.Amount = oResults.FieldValueCurrency("Amount");
											oVoucherTaxDetail.InvoiceTaxDetailID = oResults.FieldValueForceInt("InvoiceTaxDetailID");
											oGLVoucherDetail.TaxUtilityTaxDetailsAR.Add(oVoucherTaxDetail);
                                        }

										if (oResults.NZFieldValueInt("ApplicationReceivablePayableDistID") != Basic.IDNull && oResults.FieldValueInt("ARAPType") == 2)
                                        {
											oVoucherAPTaxDetail = new CoAPVoucherAPTaxDetail();
											oVoucherAPTaxDetail.ApplicationReceivablePayableDistID = oResults.FieldValueInt("ApplicationReceivablePayableDistID");
											oVoucherAPTaxDetail.DistApplicationAmount = oResults.FieldValueCurrency("DistApplicationAmount");
											oVoucherAPTaxDetail.DistTaxedAmount = oResults.FieldValueCurrency("DistTaxedAmount");
											oVoucherAPTaxDetail.DistNonTaxedAmount = oResults.FieldValueCurrency("DistNonTaxedAmount");
											oVoucherAPTaxDetail.Amount = oResults.FieldValueCurrency("Amount");
											// The joined table's InvoiceTaxDetailID is stored as
											// VoucherTaxDetailID on the AP side.
											oVoucherAPTaxDetail.VoucherTaxDetailID = oResults.FieldValueForceInt("InvoiceTaxDetailID");
											oGLVoucherDetail.TaxUtilityTaxDetailsAP.Add(oVoucherAPTaxDetail);
                                        }

                                        // Recorded after the row is processed so the next row
                                        // compares against it.
                                        iSavedDetailID = oResults.FieldValueInt("DetDetailID");
                                        iSavedQVoucherID = oResults.FieldValueInt("QVoucherID");
                                        oResults.MoveNext();
                                    }
                                }

                                //Save the last voucher
                                if (oGLVoucherDetail != null)
                                {
									oGLVoucher.APDetails.Add(oGLVoucherDetail);
									oGLVoucherDetail = null;
                                }
                                if (oGLVoucher != null)
                                {
									oGLVoucher.Save(iSavedQVoucherID);
									// Cleared so the next query starts without a voucher in hand.
									oGLVoucher = null;
                                }


                            }
                            // Reset so the next boundary sends only its own ID.
                            strQVoucherIDs = "";

                        }
                        // Records the StepValue of the group being walked; non-boundary records
                        // change nothing else.
                        if (!bLast)
                        {
                            iStepValue = colQVoucherIDs[i].StepValue;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception from the query, a save, a note write or the progress indicator is
                // replaced by the one ReissuedException returns.
                throw DG.Exceptions.Utils.ReissuedException(ex);
            }
        }
    }
}
