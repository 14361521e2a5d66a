/*
 * Sets up the quote-contract edit form and runs bulk conversion jobs for it. FormInitOnce wires
 * three custom bound lists and the lookup controls. ObjectLoad builds the CoSCQContract kept in
 * _oQContract from _iID and the open mode, and Reactivate depends on that. DoBulkCreateContracts
 * narrows the parent list's query to eligible IDs with ReducedForBulkCreation. It then runs
 * PerformBulkCreateContracts on a worker thread while the UI keeps pumping messages, and reads the
 * returned counts back by their dictionary keys. PerformBulkCreateEquipment follows the same
 * per-record, count-and-collect-reasons pattern for equipment.
 */
using DG.DB;
using DG.DB.Utils;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.EA.BL;
using DG.DB.BL;
using DG.EA.UI;
using DG.Environment;
using DG.Resources;
using DG.Utils;
using static DG.Utils.Consts;
using DG.Utils.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DG.Common.Utils.TrackedThreads;
using DG.Utils.ProgressIndicatorUtils;

namespace eaAddIns
{
	public partial class frmSCQContractEdit : DGFormEntity, DG.Utils.UI.IDGFormEntityNavParent, DG.EA.UI.IFormEx, DG.Controls.CustomLists.CustomBoundList<CoSCQContractDetail>.ICustomBoundListCallback, DG.Controls.CustomLists.CustomBoundList<CoSCQContractDetailMeter>.ICustomBoundListCallback, DG.Controls.CustomLists.CustomBoundList<CoSCQContractMeterGroup>.ICustomBoundListCallback
	{
		/// <summary>
		/// Simulates an F1 key press so the help system opens the contracts topic; an error is
		/// displayed here instead of propagating to the caller.
		/// </summary>
		public void TriggerHelp()
		{
			try
			{
				HelpSystem.CaptureAppKeys(this, new KeyEventArgs(Keys.F1), HelpSystem.ContextIDs.dcidContracts);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		/// <summary>
		/// Opens the quote-contract status list modally over _frmParent (not the frmParent
		/// argument) and unloads it after it closes; the return value is always 0.
		/// </summary>
		public int Statuses(DGFormBase frmParent, int lItemID)
		{
			int result = 0;
			Core.CheckRights("SCQContractStatuses", Core.CO_RIGHTS_ENUM.READ, string.Empty);
			frmListModalEz frmListModalEz = new frmListModalEz();
			frmListModalEz.RefreshListOnLoad = true;
			frmListModalEz.ShowInTaskbar = true;
			frmListModalEz.ShowExtendedFormCaps = true;
			frmListModalEz.Init(this, "SC_QCONTRACTSTATUSES", "");
			frmListModalEz.ShowDialog(_frmParent);
			FormManager.FormUnload(frmListModalEz);
			return result;
		}

		/// <summary>
		/// Same pattern as Statuses for the device item list, without extended form caps; always
		/// returns 0.
		/// </summary>
		public int DeviceItems(DGFormBase frmParent, int lItemID)
		{
			int result = 0;
			Core.CheckRights("SADeviceItems", Core.CO_RIGHTS_ENUM.READ, string.Empty);
			frmListModalEz frmListModalEz = new frmListModalEz();
			frmListModalEz.RefreshListOnLoad = true;
			frmListModalEz.ShowInTaskbar = true;
			frmListModalEz.Init(this, "SA_DEVICEITEMS", "");
			frmListModalEz.ShowDialog(_frmParent);
			FormManager.FormUnload(frmListModalEz);
			return result;
		}

		/// <summary>
		/// Needs DELETE rights on SCQContracts. Returns lItemID if Reactivate succeeds,
		/// Basic.IDNull if it fails, and 0 when the user answers No; _oQContract is cleared in
		/// every case.
		/// </summary>
		public int Reactivate(DGFormBase frmParent, int lItemID)
		{
			int result = 0;
			Core.CheckRights("SCQContracts", Core.CO_RIGHTS_ENUM.DELETE, string.Empty);
			if (DGMessagebox.Show(Strings.StringGet(ME_NAME, "AreYouSureYouWantToReactivateThisRecord"), Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				// _iID must be set before ObjectLoad, because ObjectLoad reads it to decide which
				// contract to load.
				_iID = lItemID;
				ObjectLoad();
				result = (_oQContract.Reactivate() ? lItemID : Basic.IDNull);
			}
			_oQContract = null;
			return result;
		}

		/// <summary>
		/// Created lazily on first access; OpenMode is copied on every access so it tracks
		/// _enmOpenMode when a reused form is reopened in another mode.
		/// </summary>
		public clsFormEXInterface Ex
		{
			get
			{
				if (_oFormEx == null)
				{
					_oFormEx = new clsFormEXInterface();
					_oFormEx.Init(CoConsts.SH_IO_frmSCQContractEdit);
				}
				_oFormEx.OpenMode = _enmOpenMode;
				return _oFormEx;
			}
		}

		public override void FormInitOnce()
		{
			base.Icon = Images.IconGet(ME_NAME, "ico1EA");
			Localize();
			// Adds three refresh flags, all starting as true.
			_TabsThatNeedToBeRefreshed.Add(true);
			_TabsThatNeedToBeRefreshed.Add(true);
			_TabsThatNeedToBeRefreshed.Add(true);
			// Each list is created, bound to its surface, and given this form as callback, which
			// is why the form implements ICustomBoundListCallback for all three row types.
			lstEquipment = new CustomBoundList<CoSCQContractDetail>();
			lstEquipmentListSurface.InitCustomBoundListToSurface(lstEquipment);
			lstEquipment.Init(this, null);
			lstEquipment.MultiSelect = true;
			lstMeters = new CustomBoundList<CoSCQContractDetailMeter>();
			lstMetersListSurface.InitCustomBoundListToSurface(lstMeters);
			lstMeters.Init(this, null);
			lstMeters.MultiSelect = true;
			lstMeters.AllowDrop = true;
			lstMeterGroups = new CustomBoundList<CoSCQContractMeterGroup>();
			lstMeterGroupsListSurface.InitCustomBoundListToSurface(lstMeterGroups);
			lstMeterGroups.Init(this, null);
			lstMeterGroups.MultiSelect = true;
			// Runs only after all three lists exist, since it attaches events to them.
			InitializeListEvents();
			_oAddress = new CoAddress();
			// The helper is initialised with this form before any lookup is registered; the tax
			// exempt code lookup is the only one passing true as the last argument.
			Ex.LookupsHelper.Init(this);
			Ex.LookupsHelper.AddLookupControl(lkupCustomer, "AR_CUSTOMER_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupBillTo, "AR_CUSTOMER_BILLTO_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupBillCode, "SC_BILLCODES_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupContractCode, "SC_CONTRACT_CODE_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupOverageBillingCycle, "SC_BILLCYCLE_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupRenewalCycle, "SC_BILLCYCLE_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupBaseBillingCycle, "SC_BILLCYCLE_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupBillGroup, "SC_BILL_GROUPS_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupTaxCode, "SH_TAXCODE_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupTaxExemptCode, "SH_TAX_EXEMPT_CODE_ACTIVE", true);
			Ex.LookupsHelper.AddLookupControl(lkupBranch, "GL_BRANCHES", false);
			Ex.LookupsHelper.AddLookupControl(lkupDivision, "GL_DIVISIONS_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupContact, "CM_CONTACT_BY_COMPANY", false);
			Ex.LookupsHelper.AddLookupControl(lkupServiceHourCode, "SH_SERVICEHOURS_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupMiscChargeCode, "SC_MISC_CHARGE_CODES", false);
			Ex.LookupsHelper.AddLookupControl(lkupJob, "IC_JOB_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupSalesRep, "AR_SALESREP_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupReportGroup, "SH_REPORT_GROUPS", false);
			Ex.LookupsHelper.AddLookupControl(lkupTerms, "SH_TERM_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupChargeMethod, "AR_CHARGE_METHODS", false);
			Ex.LookupsHelper.AddLookupControl(lkupCustomerChargeAccount, "AR_CHARGE_ACCOUNTS", false);
			Ex.LookupsHelper.AddLookupControl(lkupAdjCode, "SC_CONTRACTADJCODES_ACTIV", false);
			Ex.LookupsHelper.AddLookupControl(lkupStatus, "SC_QCONTRACT_STATUS", false);
			// Status lookup hides the completed status, charge method hides ID 2, and contract
			// code hides codes whose BSABillForServices is 1, with NULL treated as 0.
			Ex.LookupsHelper.SetAdditionalConstraintEx(lkupStatus, "QContractStatusID NOT IN( " + CoConsts.SC_QCONTRACT_STATUS_COMPLETED.ToString() + ")");
			Ex.LookupsHelper.SetAdditionalConstraintEx(lkupChargeMethod, "ChargeMethodID <> " + 2.ToString());
			Ex.LookupsHelper.SetAdditionalConstraintEx(lkupContractCode, " ISNULL(BSABillForServices, 0) <> 1");
			// Makes the contact lookup take its default parameter from the customer lookup, so
			// contacts follow the chosen customer.
			Ex.LookupsHelper.AddLookupParamNew_DefaultValue(lkupContact, lkupCustomer.Name, "lkupCustomer");
			_bTaxExemptCodeRequired = Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.COMPANY, "RequireTaxExemptCodeWhenNotTaxable");
			PopulatecboPreBill();
			PopulatecboBaseRatePeriodType();
			cboBillWith.Items.Add(Strings.StringGet(ME_NAME, "Base", Ops.STRIP_AMPERSAND));
			cboBillWith.Items.Add(Strings.StringGet(ME_NAME, "Overage", Ops.STRIP_AMPERSAND));
			cboBillWith.Items.Add(Strings.StringGet(ME_NAME, "BaseAndOverage", Ops.STRIP_AMPERSAND));
			// The three items are added in order, so index 0 is Base.
			cboBillWith.SelectedIndex = 0;
		}

		/// <summary>
		/// Because SupportsReuse is true, this runs between uses; zeroing the two cached values
		/// makes the combo populators start over on the next load.
		/// </summary>
		public override void FormResetState(int iInterfaceObjectMode)
		{
			base.FormResetState(iInterfaceObjectMode);
			Ex.ResetState(iInterfaceObjectMode);
			iBasePreBilling_PopulatecboPreBill = 0;
			iBaseRatePeriod_PopulatecboBaseRatePeriodType = 0;
		}

		/// <summary>
		/// Clears and drops the Ex helper so the Ex getter builds a new one, and releases the
		/// loaded contract.
		/// </summary>
		private void FormTerminate()
		{
			if (_oFormEx != null)
			{
				_oFormEx.Clear();
				_oFormEx = null;
			}
			_oQContract = null;
		}

		public override bool SupportsReuse
		{
			get
			{
				return true;
			}
		}

		protected override string[] SecuredObjectGet()
		{
			return new string[1] { "SCQContracts" };
		}

		/// <summary>
		/// With an ID it loads that contract, and in EDIT_COPY mode switches it to copy mode; with
		/// Basic.IDNull it creates an empty contract.
		/// </summary>
		protected override void ObjectLoad()
		{
			if (_iID != Basic.IDNull)
			{
				_oQContract = new CoSCQContract();
				_oQContract.Load(_iID);
				if (_enmOpenMode == Consts.DialogOpenMode.EDIT_COPY)
				{
					_oQContract.SetToCopyMode();
				}
			}
			else
			{
				_oQContract = new CoSCQContract();
			}
		}

		/// <summary>
		/// For each ID in the first result column, marks every detail that has no equipment and is
		/// not deleted for equipment creation. For example, 4 details with 2 lacking equipment, one
		/// of them deleted, gives 1 to create. Returns the SkippedOnException and EquipmentCreated
		/// counts.
		/// </summary>
		private Dictionary<string, int> PerformBulkCreateEquipment(Results resultSet, StringBuilder exceptionList, IProgressIndicator progress)
		{
			int skippedOnException = 0;
			int equipmentCreated = 0;
			while (resultSet.HasMoreRecords())
			{
				int qContractID = resultSet.FieldValueID(0);
				int equipmentToCreate = 0;
				string message = "";
				// Advances once per record before any work, so records that fail still move the
				// progress bar.
				progress.AdvanceStep(Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"));
				try
				{
					CoSCQContract coSCQContract = new CoSCQContract();
					coSCQContract.Load(qContractID);
					for (int i = 0; i < coSCQContract.Details.Count; i++)
					{
						if (coSCQContract.Details[i].EquipmentID == Basic.IDNull && !coSCQContract.Details[i].Deleted)
						{
							coSCQContract.Details[i].CreateEquipOnSave = true;
							coSCQContract.Details[i].IsDirty = true;
							equipmentToCreate++;
						}
					}
					// If validation fails the whole contract is skipped: equipmentToCreate is reset so
					// nothing is saved and no equipment is counted for it.
					if (equipmentToCreate > 0 && !coSCQContract.PrepareAndValidateNewEquipmentForSave(ref message))
					{
						exceptionList.Append(Environment.NewLine + "QContractID[" + coSCQContract.QContractID.ToString("N0") + "] preparation failed- " + message);
						skippedOnException++;
						equipmentToCreate = 0;
					}
					if (equipmentToCreate > 0)
					{
						// Bulk mode is switched on only around Save, and the created count is
						// added only after Save returns.
						coSCQContract.InBulkCreationMode = true;
						coSCQContract.Save();
						coSCQContract.InBulkCreationMode = false;
						equipmentCreated += equipmentToCreate;
					}
				}
				catch (Exception ex)
				{
					exceptionList.Append(Environment.NewLine + "QContractID[" + qContractID.ToString("N0") + "] exception- " + ex.Message);
					skippedOnException++;
				}
				// Kept outside the try so a failing record still moves the cursor on instead of
				// being retried forever.
				resultSet.MoveNext();
			}
			return new Dictionary<string, int>
			{
				{
					"SkippedOnException",
					skippedOnException
				},
				{
					"EquipmentCreated",
					equipmentCreated
				}
			};
		}

		/// <summary>
		/// Requires _frmParent to be a frmListModalEz, since its current list query is the source.
		/// Keeps only rows with status 1 and error status 16 or 32. Returns -1 when the worker
		/// finishes without an exception, otherwise 0.
		/// </summary>
		private int DoBulkCreateContracts()
		{
			int returnValue = 0;
			string listQuery = ((frmListModalEz)_frmParent).GetListQuery();
			Results results = ReducedForBulkCreation(listQuery, " c.QContractStatusID=1 AND (c.QContractErrorStatusID=16 OR c.QContractErrorStatusID=32) ");
			string caption = Strings.StringGet(ME_NAME, "AreYouSure");
			int numEligibleQContracts = results.RecordCount();
			try
			{
				// Missing create rights shows the error and zeroes the count, which leads to the
				// no-eligible-entries message instead of processing.
				Core.CheckRights("SCContracts", Core.CO_RIGHTS_ENUM.CREATE);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
				numEligibleQContracts = 0;
			}
			if (numEligibleQContracts > 0)
			{
				if (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "SCQConfirmBulkContractCreation"), caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					frmPleaseWait frmPleaseWait = new frmPleaseWait();
					TrackedThread workerThread = null;
					Exception threadEx = null;
					StringBuilder reasons = new StringBuilder();
					Dictionary<string, int> counts = null;
					// The wait form is sized to the eligible count and receives one AdvanceStep
					// per record from the worker.
					frmPleaseWait.Show(_frmParent, Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"), numEligibleQContracts);
					try
					{
						// The worker writes only into captured locals; counts stays null if the
						// work throws, and threadEx carries the exception back to the UI thread for
						// rethrow after the wait form closes.
						workerThread = DBThread.CreateWorkerThread("BulkCreateContracts", delegate
						{
							try
							{
								counts = PerformBulkCreateContracts(results, reasons, frmPleaseWait);
								returnValue = -1;
							}
							catch (Exception ex)
							{
								threadEx = ex;
							}
						});
						workerThread.Start();
						// Polls the worker, letting the UI thread process messages so the wait
						// form stays responsive until the thread ends.
						while (!workerThread.IsDead(200))
						{
							Application.DoEvents();
						}
					}
					finally
					{
						// Runs even if creating or starting the thread throws, so the wait form is
						// always closed.
						if (frmPleaseWait != null)
						{
							frmPleaseWait.ShutDown();
						}
						frmPleaseWait = null;
					}
					// Rethrows the worker's exception on the UI thread, wrapped with a localized
					// message and keeping the original as inner exception.
					if (threadEx != null)
					{
						throw new Exception(Strings.StringGet(ME_NAME, "ExceptionOccurredInBackgroundTask", Ops.NORMAL, threadEx.Message), threadEx);
					}
					// counts is null only when the worker never reached its return, and that
					// case is handled above by the rethrow; this branch is a fallback message.
					if (counts == null)
					{
						DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "SCQBulkContractNoneCreated"), Strings.MessageStringGet(ME_NAME, "SCQBulkContractCreation"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						// Message arguments are, in order, skipped-not-ready, skipped-on-exception
						// and created counts, followed by any collected per-record reasons.
						DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "SCQBulkContractsCreated", counts["SkippedBecauseNotReady"].ToString("N0"), counts["SkippedOnException"].ToString("N0"), counts["ContractsCreated"].ToString("N0")) + ((reasons.Length > 0) ? (Environment.NewLine + reasons.ToString()) : ""), Strings.MessageStringGet(ME_NAME, "SCQBulkContractCreation"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						// The sub-status procedure runs only when at least one contract was
						// created; its failure is rethrown as ApplicationException.
						if (counts["ContractsCreated"] > 0)
						{
							try
							{
								Command command = new Command();
								command.SetProcedure("dbo.SC_QContractUpdateSubStatuses");
								Connection.ExecuteCommand(command);
							}
							catch (Exception ex)
							{
								throw new ApplicationException("Failed to update sub-status values: " + ex.Message, ex);
							}
						}
					}
				}
			}
			else
			{
				DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "SCQThereAreNoEligibleEntriesToProcess"), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			return returnValue;
		}

		/// <summary>
		/// Loads each quote contract by the first-column ID and converts it only if
		/// IsReadyForConversionToContract passes. A non-empty conversion message counts as an
		/// exception skip and nothing is saved. Otherwise the new contract is saved and counted.
		/// </summary>
		private Dictionary<string, int> PerformBulkCreateContracts(Results recordSet, StringBuilder exceptionList, IProgressIndicator progress)
		{
			int skippedBecauseNotReady = 0;
			int skippedOnException = 0;
			int contractsCreated = 0;
			while (recordSet.HasMoreRecords())
			{
				int qContractID = recordSet.FieldValueID(0);
				StringBuilder errors = new StringBuilder();
				StringBuilder warnings = new StringBuilder();
				int contractID = Basic.IDNull;
				string message = "";
				CoSCContract coSCContract = null;
				progress.AdvanceStep(Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"));
				try
				{
					CoSCQContract coSCQContract = new CoSCQContract();
					coSCQContract.Load(qContractID);
					if (!coSCQContract.IsReadyForConversionToContract(true, false, errors, warnings))
					{
						skippedBecauseNotReady++;
					}
					else
					{
						coSCContract = coSCQContract.ConvertToContract(ref message);
						if (message.Length > 0)
						{
							exceptionList.Append(Environment.NewLine + "QContractID[" + qContractID.ToString("N0") + "] - " + message);
							skippedOnException++;
						}
						else
						{
							// Counted as created once Save returns, but the quote is linked to the
							// new contract only when a real ID comes back.
							contractID = coSCContract.Save();
							contractsCreated++;
							if (contractID != Basic.IDNull)
							{
								coSCQContract.SaveConvertedContractID(contractID);
							}
						}
					}
				}
				catch (Exception ex)
				{
					exceptionList.Append(Environment.NewLine + "QContractID[" + qContractID.ToString("N0") + "] exception- " + ex.Message);
					skippedOnException++;
				}
				// Outside the try so an exception on one record does not stop the loop.
				recordSet.MoveNext();
			}
			return new Dictionary<string, int>
			{
				{
					"SkippedBecauseNotReady",
					skippedBecauseNotReady
				},
				{
					"SkippedOnException",
					skippedOnException
				},
				{
					"ContractsCreated",
					contractsCreated
				}
			};
		}

		/// <summary>
		/// Takes a source SQL and modifies it so that it ONLY returns qcontractID, and
		/// adds an additional status filter
		/// </summary>
		private Results ReducedForBulkCreation(string sourceSQL, string sStatusFilter)
		{
			// Keeps only the FROM through WHERE text, re-adds ORDER BY, and ANDs the filter after
			// the existing WHERE. For example, "SELECT a FROM T c WHERE x=1 ORDER BY a" becomes
			// "SELECT c.QContractID FROM T c WHERE( x=1) AND filter ORDER BY a". The source must
			// alias the contract table as c.
			StringBuilder stringBuilder = new StringBuilder("SELECT c.QContractID");
			// Keyword positions are found in an upper-cased copy so matching ignores case, while
			// substrings come from the original text.
			string upperSQL = sourceSQL.ToUpper();
			int fromPos = upperSQL.IndexOf(" FROM");
			int wherePos = upperSQL.IndexOf(" WHERE", fromPos);
			int orderByPos = upperSQL.IndexOf(" ORDER BY", fromPos);
			int fromLength = ((orderByPos > fromPos) ? orderByPos : sourceSQL.Length) - fromPos;
			stringBuilder.Append(sourceSQL.Substring(fromPos, fromLength));
			if (wherePos > fromPos)
			{
				// The offset counts back over the text after the six-character " WHERE", so "("
				// lands right after WHERE and the original condition is grouped before the AND.
				stringBuilder.Insert(stringBuilder.Length - (fromPos + fromLength - wherePos - 6), "(");
				stringBuilder.Append(") AND ");
			}
			else
			{
				stringBuilder.Append(" WHERE ");
			}
			stringBuilder.Append(sStatusFilter);
			if (orderByPos > fromPos)
			{
				stringBuilder.Append(sourceSQL.Substring(orderByPos));
			}
			Results results = null;
			Connection.ExecuteSQLStringWithRs(new SQLString(stringBuilder.ToString()), out results);
			return results;
		}
	}
}
