/*
 * Posts inventory transfers for the accessory rows the user checked in the accessory transfer
 * list, one transfer per host equipment. A toolbar command registered in GetFormCapsEx reaches
 * OtherCommand, which stores the list form and calls Transfer. Transfer reads the checked row IDs,
 * asks for a description and date, and marks the chosen rows in ICAccessoryTransfer through
 * DoTransfer. It then reuses the list's own FROM and WHERE clauses, split out by GetSqlParts, to
 * load those rows. It builds a CoICTransfer per equipment with one detail per row, saves each, and
 * writes a success or error text into each row's Status column.
 */
using System;
using System.Windows.Forms;
using DG.Utils.UI;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;
using static DG.Utils.Consts;
using DG.Resources;
using DG.EA.BL;
using DG.EA.UI;
using DG.Environment;

namespace eaAddIns {
	public class frmAccTransfers : DGFormEntity, DG.EA.UI.IFormEx {
		private const string ME_NAME = "frmAccTransfers";
		private DG.EA.UI.clsFormEXInterface _oFormEx = null;

		// The list dialog sets its interface object mode here (ShDialogs casts every form it makes to IFormEx).
		public DG.EA.UI.clsFormEXInterface Ex {
			get { return _oFormEx ?? (_oFormEx = new DG.EA.UI.clsFormEXInterface()); }
		}
		private System.ComponentModel.IContainer components = null;
		
		public frmAccTransfers() {
			InitializeComponent();
		}

		public static int GetFormCaps() {
			return (int) DGFormBase.FormCaps.fcCapOtherFormCaps;
		}

		public static int GetFormCapsEx(CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource oSource, int nFormMode) {
			// The key 'Transfer' is the only one OtherCommand acts on; any other key returns 0.
			objOtherFormCaps.Add("Transfer", Strings.ControlStringGet(ME_NAME, "Transfer", "FormCaps_Text", Ops.Dynamic), "NewInventoryTransfer", Strings.ControlStringGet(ME_NAME, "Transfer", "FormCaps_ToolTip", Ops.Dynamic), CoOtherFormCaps.enmFormCapsAppliesTo.fcatToolbarCheckedItem, ToolbarButtonReqs.tbbReqNone);
			return GetFormCaps();
		}

		public override int OtherCommand(DGFormBase frmParent, string strKey, int lItemID) {
			int OtherCommandRet = 0;
			_frmParent = frmParent;
			if (strKey == "Transfer") {
				OtherCommandRet = Transfer();
			}
			return OtherCommandRet;
		}

		/// <summary>
		/// Returns the first AccessoryTransferID of the first equipment group, or 0 when the dialog
		/// is cancelled or no rows are loaded.
		/// </summary>
		private int Transfer() {
			
			int eq_id = 0;
			int transfer_count =0;
			int error_count = 0;
			TransferWithATIDs oWrapper = null;
			CoICTransfer oTransfer = null;
			CoICTransferDetail oTransferDetail = null;
			CoICDetailBin oDetailBin = null;
			var transfersByEq = new System.Collections.Generic.List<TransferWithATIDs>();
			string sDesc = "";
			// Default date shown in the dialog; GetDescription replaces it with the date the user
			// picks.
			DateTime sDate = DateTime.Now.Date;
			// The rows checked in the list are the ones marked for transfer (read first: on Mono the dialog below
			// disables the list's form, which queries the list again and clears its checks).
			var lstCheckedIDs = new System.Collections.Generic.List<int>();
			foreach (DG.Controls.CustomLists.ListRow oRow in _frmParent.EntityList.CheckedRows) {
				lstCheckedIDs.Add(Convert.ToInt32(oRow.Tag));
			}
			if (GetDescription(ref sDesc, ref sDate) == false) {
				return 0;
			}
			// Clears every mark first so only the rows checked now are transferred; with nothing
			// checked no row is marked and the query below finds no rows.
			Connection.Execute("UPDATE ICAccessoryTransfer SET DoTransfer = 0");
			if (lstCheckedIDs.Count > 0) {
				SQLString sqlMark = new SQLString("UPDATE ICAccessoryTransfer SET DoTransfer = 1 WHERE AccessoryTransferID IN ([@AccessoryTransferIDs])");
				// The IDs are joined into a list such as '4,9,12' for the IN clause.
				sqlMark.addPreparedString("@AccessoryTransferIDs", String.Join(",", lstCheckedIDs));
				Connection.Execute(sqlMark);
			}
			
			var sSQL = ((frmListModalEz)_frmParent).GetListQuery();
			var sFromClause = "";
			var sWhereClause = "";
			System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>> failedTransfers = null;
			GetSqlParts(sSQL, ref sFromClause, ref sWhereClause);
			if (string.IsNullOrEmpty(sWhereClause)) {
				sWhereClause = " WHERE DoTransfer = 1";
			} else {
				// Substring(5) drops the leading 'WHERE' so the list's filter can be combined with
				// the mark: ' WHERE Status IS NULL ' becomes ' WHERE ( Status IS NULL ) AND
				// DoTransfer = 1'.
				sWhereClause = " WHERE (" + sWhereClause.Substring(5) + ") AND DoTransfer = 1";
			}
			
			Results rs = null;
            SQLString sql = new SQLString();
            try {
                Cursor.Current = Cursors.WaitCursor;
				// The columns and the aliases at, e, w, a2 and a3 must exist in the list's FROM
				// clause. Ordering by HostEquipmentID keeps each equipment's rows together, which
				// the grouping below depends on.
				sql.Append("\r\nSELECT at.AccessoryTransferID, \r\nat.HostEquipmentID [EquipmentID], \r\ne.EquipmentNumber, \r\ne.SerialNumber [EquipSerialNumber], \r\nat.HostWarehouseID [WarehouseID], \r\nw.WarehouseTypeID [WarehouseTypeID], \r\nat.AccItemID [ItemID], \r\nat.AccSerialNumber [SerialNumber], \r\nat.AccQuantity [Quantity], \r\na2.BinID [DestBinID], \r\na2.StockTypeID [DestStockTypeID], \r\na3.BinID [SrcBinID], \r\na3.StockTypeID [SrcStockTypeID],\r\nat.AssetID,\r\nat.IsFixedAsset,\r\nw.BranchID " + sFromClause + sWhereClause + " ORDER BY at.HostEquipmentID, a3.BinID, at.AccItemID");
                Connection.ExecuteSQLStringWithRs(sql, out rs);
                while (rs.HasMoreRecords()) {
					var curEqID = rs.FieldValueInt("EquipmentID");
					// A new CoICTransfer starts whenever the equipment ID differs from the
					// previous row's, e.g. rows for equipment 7, 7, 9 give two transfers, the
					// first with two details and the second with one.
					if (curEqID != eq_id) {
						oTransfer = CreateTransferObject(rs, sDesc, sDate.Date);
						oWrapper = new TransferWithATIDs(oTransfer);
						transfersByEq.Add(oWrapper);
						eq_id = curEqID;
					}

					oWrapper.AccessoryTransferIDs.Add(rs.FieldValueInt("AccessoryTransferID"));
					oTransferDetail = new CoICTransferDetail();
					oDetailBin = CoConnection.Instance.IC.CreateDetailBin();

					// The bin entry describes the source side: SrcBinID in the host warehouse. The
					// detail's BinID and StockTypeID set below are the destination.
					oDetailBin.BinID = rs.FieldValueInt("SrcBinID");
					oDetailBin.WarehouseID = rs.FieldValueInt("WarehouseID");
					oDetailBin.Quantity = rs.FieldValueDouble("Quantity");					

					oDetailBin.Populate();
					oTransferDetail.Bins.Add(oDetailBin);
					oTransferDetail.ItemID = rs.FieldValueInt("ItemID");
					oTransferDetail.SerialNumber = rs.FieldValueString("SerialNumber");
					// An empty serial number marks the detail as not serialized.
					oTransferDetail.Serialized = (oTransferDetail.SerialNumber.Length > 0);
					oTransferDetail.Quantity = (rs.FieldValueDouble("Quantity"));
					oTransferDetail.WarehouseID = rs.FieldValueInt("WarehouseID");
					oTransferDetail.WarehouseTypeID = rs.FieldValueInt("WarehouseTypeID");
					oTransferDetail.BinID = rs.FieldValueInt("DestBinID");
					oTransferDetail.StockTypeID = rs.FieldValueInt("DestStockTypeID");
					oTransferDetail.SourceStockTypeID = rs.FieldValueInt("SrcStockTypeID");
					oTransferDetail.BranchID = rs.FieldValueInt("BranchID");
					oTransferDetail.DivisionID = CoConnection.Instance.GL.Divisions.MainDivisionID;
					// If this throws, nothing in the loop catches it, so Transfer stops before any
					// transfer has been saved.
					oTransferDetail.BalanceSheetGroupID = CoConnection.Instance.GL.BalanceSheetGroups.GetBalanceSheetGroupIDOrThrow(oTransferDetail.BranchID,
                        oTransferDetail.DivisionID, "ICTransfer");
					
					// Only fixed-asset transfers (type 2, set in CreateTransferObject) carry the
					// row's AssetID.
					oTransferDetail.AssetID = (oTransfer.TransferTypeID == 2 ? rs.FieldValueInt("AssetID") : Basic.IDNull);
					oTransferDetail.SetGLInfo();

					oTransfer.Details.Add(oTransferDetail);
					rs.MoveNext();
                }
				Connection.CloseResults(rs);
				rs = null;

				//do transfers
				failedTransfers = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>>(); //for keeping track of failed transfers
				foreach(TransferWithATIDs wrapper in transfersByEq) {
					try { 
						// Each equipment's transfer is saved inside its own try, so one failure
						// does not stop the remaining groups.
						wrapper.Transfer.Save();
                        
						sql.Reset();
						// On success, every row of the group gets the Transfered text and its
						// DoTransfer mark cleared. The text is cut to 255 characters to fit the
						// Status column.
						sql.Append("UPDATE ICAccessoryTransfer SET Status = [@Transfered], DoTransfer = 0 WHERE AccessoryTransferID IN ([@AccessoryTransferIDs])");						
						sql.addString("@Transfered", StringUtils.Left(Strings.StringGet(ME_NAME, "Transfered"), 255));
						sql.addPreparedString("@AccessoryTransferIDs", String.Join(",", wrapper.AccessoryTransferIDs));
						Connection.ExecuteSQLString(sql);
						transfer_count++;
					}
					catch(Exception ex) {
						// The failure is recorded against every row of the group, while
						// error_count counts the group only once.
						foreach(var atID in wrapper.AccessoryTransferIDs) {
							failedTransfers.Add(new System.Collections.Generic.KeyValuePair<int, string>(atID, Strings.MessageStringGet(ME_NAME, "TransferFailed") + ": " + ex.Message));
						}
						error_count++;
					}
				}
				//handle failed transfers
				foreach(var kvp in failedTransfers) {
					sql.Reset();
					sql.Append("UPDATE ICAccessoryTransfer SET Status = [@ErrorMessage] WHERE AccessoryTransferID = [@AccessoryTransferID]");
					sql.addString("@ErrorMessage", StringUtils.Left(kvp.Value, 255));
					sql.addInt("@AccessoryTransferID", kvp.Key);
					Connection.ExecuteSQLString(sql);
				}

			} finally {
                Cursor.Current = Cursors.Default;
            }
			
			// Both counts are per equipment transfer, not per accessory row.
			DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "AccessoryTransfersCompleted", transfer_count.ToString(), error_count.ToString()), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); //show the info message 
			return transfersByEq.Count > 0 ? transfersByEq[0].AccessoryTransferIDs[0] : 0;
			
		}

		CoICTransfer CreateTransferObject(Results rs, string sDescription, DateTime dtTransDate) {
			CoICTransfer oTransfer = new CoICTransfer();
			oTransfer.TransferNumber = "(Next)";
			oTransfer.TransDate = dtTransDate;
			oTransfer.DatePeriod = CoConnection.Instance.GL.MakeDatePeriod(CoConnection.Instance.IC.GetPostPeriod(), oTransfer.TransDate);
			// When slot 2 of CoMain.g_aPeriods is set, it replaces the inventory post period for
			// the posting period; the date period always comes from the inventory post period.
			if (CoMain.g_aPeriods.GetValue(2) == null) {
				oTransfer.Period = CoConnection.Instance.GL.MakePostPeriod(CoConnection.Instance.IC.GetPostPeriod(), oTransfer.DatePeriod);
			} else {
				oTransfer.Period = CoConnection.Instance.GL.MakePostPeriod(((CoGLPeriod) CoMain.g_aPeriods.GetValue(2)), oTransfer.DatePeriod);
			}
			// E.g. equipment 'EQ1', serial 'S9' and description 'Move' give 'EQ1: S9: Move', cut
			// to 255 characters.
			oTransfer.Description = StringUtils.Left(rs.FieldValueString("EquipmentNumber") + ": " + rs.FieldValueString("EquipSerialNumber") + ": " + sDescription, 255);
			// Type and branch come from the first row of the equipment group; later rows of that
			// group do not change them.
			oTransfer.TransferTypeID = rs.FieldValueBool("IsFixedAsset") ? 2 : 1;
			oTransfer.BranchID = rs.FieldValueInt("BranchID");
			return oTransfer;
		}
		
		bool GetDescription(ref string sDescription, ref DateTime dtTransDate) {
			bool GetDescriptionRet = false;
			frmTransferAccessories frmTransferAccessories = new frmTransferAccessories();
			frmTransferAccessories.dtpTransDate.Value = dtTransDate;
			frmTransferAccessories.ShowDialog(_frmParent);
			// The outputs change only when the dialog is not cancelled. On cancel, the caller's
			// description and date stay as they were and false is returned.
			if (!FormManager.FormIsCanceled(frmTransferAccessories)) {
				sDescription = frmTransferAccessories.txtDescription.Text;
				dtTransDate = frmTransferAccessories.dtpTransDate.Value;
				GetDescriptionRet = true;
			}
			frmTransferAccessories = null;

			return GetDescriptionRet;
		}
		
		private void GetSqlParts(string sSQL, ref string sFrom, ref string sWhere) {
			
			//assume FROM always first
			int iFromPos = sSQL.IndexOf("FROM ", StringComparison.CurrentCultureIgnoreCase);
			int iWherePos = sSQL.IndexOf("WHERE ", StringComparison.CurrentCultureIgnoreCase);
			int iOrderPos = sSQL.IndexOf("ORDER BY ", StringComparison.CurrentCultureIgnoreCase);

			//check if there is either WHERE or ORDER
			if (iWherePos == -1 & iOrderPos == -1) {
				sFrom = sSQL.Substring(iFromPos);
				sWhere = "";
			} else if (iWherePos > iFromPos) {
				//check if there is also an order by clause
				sFrom = sSQL.Substring(iFromPos, iWherePos - iFromPos);
				if (iOrderPos > iWherePos) {
					sWhere = sSQL.Substring(iWherePos, iOrderPos - iWherePos);
				} else {
					sWhere = sSQL.Substring(iWherePos);
				}
			} else if (iOrderPos > iFromPos) {
				//check if there is a where clause - we've already tested for that so we know there is not
				sFrom = sSQL.Substring(iFromPos, iOrderPos - iFromPos);
				sWhere = "";
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			components = new System.ComponentModel.Container();

			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Text = ME_NAME;

		}

		/// <summary>
		/// Pairs a transfer with the ICAccessoryTransfer row IDs it was built from, so the save
		/// result can be written back to exactly those rows.
		/// </summary>
		private class TransferWithATIDs {
			public CoICTransfer Transfer;
			public System.Collections.Generic.List<int> AccessoryTransferIDs;
			public TransferWithATIDs(CoICTransfer oTransfer) {
				Transfer = oTransfer;
				AccessoryTransferIDs = new System.Collections.Generic.List<int>();
			}
		}
	}
}
