/*
 * Rebuilds and opens a working list of accessories to transfer, driven from a warehouse list
 * dialog's toolbar. GetFormCapsEx registers two toolbar commands. OtherCommand stores the calling
 * list form in _frmParent and routes their keys to CreateList or ShowList. CreateList drops and
 * recreates the two work tables, copies the warehouse IDs shown in the parent list into one of
 * them, runs a stored procedure and then opens the accessory transfer list. ShowList opens that
 * list as a modal dialog and, when asked, first checks that the ICAccessoryTransfer table exists.
 */
using System;
using DG.DB.Utils;
using DG.DB;
using DG.Utils;
using static DG.Utils.Consts;
using DG.Utils.UI;
using DG.Resources;
using DG.EA.UI;
using DG.Environment;
using System.Windows.Forms;

namespace eaAddIns
{
	public class frmAccTransferWarehouses : DGFormEntity, DG.EA.UI.IFormEx
	{
		const string ME_NAME = "frmAccTransferWarehouses";
		private DG.EA.UI.clsFormEXInterface _oFormEx = null;

		// The list dialog sets its interface object mode here (ShDialogs casts every form it makes to IFormEx).
		public DG.EA.UI.clsFormEXInterface Ex
		{
			// Created on first access and reused afterwards, so every caller gets the same
			// interface object.
			get { return _oFormEx ?? (_oFormEx = new DG.EA.UI.clsFormEXInterface()); }
		}
		private System.ComponentModel.IContainer components = null;

		public frmAccTransferWarehouses()
		{
			InitializeComponent();
		}

		public static int GetFormCaps()
		{
			return (int) DGFormBase.FormCaps.fcCapOtherFormCaps;
		}

		public static int GetFormCapsEx(CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource oSource, int nFormMode)
		{
			// The first argument of each Add is the command key that OtherCommand later receives,
			// so the two strings must match for the toolbar item to do anything.
			objOtherFormCaps.Add("CreateList", Strings.ControlStringGet(ME_NAME, "CreateList", "FormCaps_Text", Ops.Dynamic),
				"Queue", Strings.ControlStringGet(ME_NAME, "CreateList", "FormCaps_ToolTip", Ops.Dynamic),
				CoOtherFormCaps.enmFormCapsAppliesTo.fcatToolbarCheckedItem, ToolbarButtonReqs.tbbReqNone);
			objOtherFormCaps.Add("ShowList", Strings.ControlStringGet(ME_NAME, "ShowList", "FormCaps_Text", Ops.Dynamic),
				"ListItems", Strings.ControlStringGet(ME_NAME, "ShowList", "FormCaps_ToolTip", Ops.Dynamic),
				CoOtherFormCaps.enmFormCapsAppliesTo.fcatToolbarCheckedItem, ToolbarButtonReqs.tbbReqNone);

			return GetFormCaps();
		}

		public override int OtherCommand(DGFormBase frmParent, string strKey, int lItemID)
		{
			int OtherCommandRet = 0;
			// CreateList and ShowList both read _frmParent, so it has to be set before either of
			// them runs.
			_frmParent = frmParent;
			switch (strKey)
			{
				case "CreateList":
					OtherCommandRet = CreateList();
					break;
				case "ShowList":
					// From the toolbar the table may not exist yet, hence the existence check;
					// CreateList calls the overload without it because it has just built the
					// table.
					OtherCommandRet = ShowList(true);
					break;
			}
			return OtherCommandRet;
		}

		#region Commands

		private int CreateList()
		{
			if (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "ThisWillDeleteAllItemsQueuedToBeTransferedAndThenRecreateItContinue"), 
				Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				SetupDBTables();

				var curSQL = ((frmListModalEz)_frmParent).GetListQuery();
				// Cuts the query at its last ORDER BY so it can be wrapped as the derived table
				// der below, e.g. 'SELECT WarehouseID FROM W ORDER BY Name' becomes 'SELECT
				// WarehouseID FROM W '. The cast above requires the calling form to be a
				// frmListModalEz.
				curSQL = curSQL.Substring(0, curSQL.LastIndexOf("ORDER BY ", StringComparison.CurrentCultureIgnoreCase));
				Connection.Execute("\r\nINSERT INTO ICAccessoryTransferWarehouses \r\nSELECT WarehouseID FROM (" + curSQL + ") der ");
				// Runs after the insert, so the warehouse rows are already in place when the
				// procedure starts.
				Connection.Execute("EXEC IC_AccessoryTransferListCreate");
				ShowList();
			}
			return 0;
		}

		void SetupDBTables()
		{
			// Dropping both tables first means each CreateList starts from empty tables,
			// discarding rows, statuses and DoTransfer marks from earlier runs.
			Connection.Execute("\r\nIF dbo.ObjectExists('ICAccessoryTransferWarehouses', 'U') = 1\r\n\tDROP TABLE ICAccessoryTransferWarehouses\r\n\t\r\nIF dbo.ObjectExists('ICAccessoryTransfer', 'U') = 1\r\n\tDROP TABLE ICAccessoryTransfer");
			Connection.Execute("\r\nCREATE TABLE dbo.ICAccessoryTransferWarehouses(\r\n\tWarehouseID INT\r\n)\r\n\r\nCREATE TABLE dbo.ICAccessoryTransfer (\r\nAccessoryTransferID INT IDENTITY(1,1),\r\nHostEquipmentID INT,\r\n--HostEquipment VARCHAR(32) NULL,\r\n--HostSerialNumber VARCHAR (30) NULL,\r\nHostStatusID INT, \r\nHostWarehouseID INT,\r\nHostBinID INT,\r\nAccItemID INT,\r\n--AccDescription \r\nAccSerialNumber VARCHAR (30) NOT NULL,\r\nAssembledBinID INT,\r\nAccQuantity DECIMAL(18,6),\r\nAvailableBinID INT,\r\nAvailableQty DECIMAL(18,6),\r\nStatus VARCHAR (255) NULL,\r\nAssetID INT,\r\nIsFixedAsset BIT CONSTRAINT [DF_ICAccessoryTransfer_IsFixedAsset] DEFAULT (0),\r\nDoTransfer BIT CONSTRAINT [DF_ICAccessoryTransfer_DoTransfer] DEFAULT (0))");
		}

		private int ShowList()
		{
			return ShowList(false);
		}

		private int ShowList(bool CheckForTableExistence)
		{
			if (CheckForTableExistence && !Connection.GetSingleDBValueBool("SELECT dbo.ObjectExists('ICAccessoryTransfer', 'U')"))
			{
				DGMessagebox.Show(Strings.MessageStringGet(ME_NAME,"YouMustCreateTheListFirst"), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return 0;
			}
			var frmListModalEz = new frmListModalEz();
			frmListModalEz.HelpIndex = 18980;
			frmListModalEz.RefreshListOnLoad = true;
			frmListModalEz.ShowInTaskbar = true;
			frmListModalEz.ShowExtendedFormCaps = true;
			frmListModalEz.MaximizeBox = true;
			frmListModalEz.Init(this, "IC_ACCESSORY_TRANSFER", Strings.StringGet(ME_NAME, "AccessoryTransfers", Ops.Dynamic));
			frmListModalEz.StartPosition = FormStartPosition.CenterParent;
			frmListModalEz.ShowDialog(_frmParent);
			// The dialog is unloaded once it closes, and the method returns 0 whatever the user
			// did in it.
			FormManager.FormUnload(frmListModalEz);
			frmListModalEz = null;
			return 0;
		}

		#endregion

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
	}
}
