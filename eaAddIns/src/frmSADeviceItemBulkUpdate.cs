using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls;
using DG.Utils;
using DG.Utils.UI;

namespace eaAddIns
{
	/// <summary>
	/// After equipment lines of a quoted contract get another item, offers the DQM master models (device
	/// items) of their old make and model for linking to that item too. The user ticks the ones to change;
	/// OK sets their ItemID and Item (the caller saves them). Cancel changes none.
	/// </summary>
	public class frmSADeviceItemBulkUpdate : DGFormBase
	{
		private const string ME_NAME = "frmSADeviceItemBulkUpdate";
		private List<CoSADeviceItem> _oDeviceItems;
		private readonly List<CoSADeviceItem> _oSelectedItems = new List<CoSADeviceItem>();
		private int _iItemID;

		private DGLabel lblPrompt;
		private CheckedListBox lstDeviceItems;
		private DGButton cmdOK, cmdCancel;

		public frmSADeviceItemBulkUpdate()
		{
			InitializeComponent();
		}

		public override DGFormBase NewInstance { get { return new frmSADeviceItemBulkUpdate(); } }

		/// <summary>The device items ticked on OK, now pointing at the new item.</summary>
		public List<CoSADeviceItem> SelectedItems { get { return _oSelectedItems; } }

		public void Init(List<CoSADeviceItem> oDeviceItems, int iItemID, string sItem)
		{
			_oDeviceItems = oDeviceItems;
			_iItemID = iItemID;
			lblPrompt.Text = "Link these DQM master models to item " + sItem + ":";
			lstDeviceItems.Items.Clear();
			foreach (CoSADeviceItem oItem in oDeviceItems)
			{
				string sOld = oItem.Item.Length > 0 ? " (now " + oItem.Item + ")" : "";
				lstDeviceItems.Items.Add(oItem.DeviceItem + " : " + oItem.Make + sOld, true);
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			try
			{
				_oSelectedItems.Clear();
				for (int i = 0; i < _oDeviceItems.Count; i++)
				{
					if (lstDeviceItems.GetItemChecked(i))
					{
						_oDeviceItems[i].ItemID = _iItemID;
						_oSelectedItems.Add(_oDeviceItems[i]);
					}
				}
				FormManager.FormHide(this, DialogResult.OK);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			_oSelectedItems.Clear();
			FormManager.FormHide(this, DialogResult.Cancel);
		}

		private void InitializeComponent()
		{
			lblPrompt = new DGLabel { Name = "lblPrompt", AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(6) };
			lstDeviceItems = new CheckedListBox { Name = "lstDeviceItems", Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
			var pnlButtons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom };
			cmdOK = new DGButton { Name = "cmdOK", Text = "OK" };
			cmdCancel = new DGButton { Name = "cmdCancel", Text = "Cancel" };
			cmdOK.Click += cmdOK_Click;
			cmdCancel.Click += cmdCancel_Click;
			pnlButtons.Controls.AddRange(new Control[] { cmdCancel, cmdOK });
			Controls.Add(lstDeviceItems);
			Controls.Add(lblPrompt);
			Controls.Add(pnlButtons);
			AcceptButton = cmdOK;
			CancelButton = cmdCancel;
			ClientSize = new Size(420, 320);
			Name = ME_NAME;
			Text = "Update DQM Master Models";
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}
