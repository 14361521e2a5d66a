/*
 * A small modal prompt for a transfer date and description. It only sets a DialogResult and leaves
 * reading the two internal controls to its caller.
 */
using System;
using System.Windows.Forms;
using DG.Utils;
using DG.Utils.UI;
using DG.Resources;

namespace eaAddIns
{
	/// <summary>
	/// Asks for the date and the description of the accessory transfers (frmAccTransfers.GetDescription reads
	/// dtpTransDate and txtDescription after OK).
	/// </summary>
	public class frmTransferAccessories : DGFormBase
	{
		const string ME_NAME = "frmTransferAccessories";
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// These two controls are internal so the caller can read their values after the dialog
		/// closes.
		/// </summary>
		internal DG.Controls.DGDateTimePicker dtpTransDate;
		internal TextBox txtDescription;
		private Label lblTransDate;
		private Label lblDescription;
		private Button cmdOK;
		private Button cmdCancel;

		public frmTransferAccessories()
		{
			InitializeComponent();
			// Replaces the caption texts set in InitializeComponent with localized strings.
			Text = Strings.StringGet(ME_NAME, "TransferAccessories", Ops.Dynamic);
			lblTransDate.Text = Strings.StringGet(ME_NAME, "TransDate", Ops.Dynamic);
			lblDescription.Text = Strings.StringGet(ME_NAME, "Description", Ops.Dynamic);
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			try
			{
				// OK does no validation: an empty description and any picked date are accepted as
				// they stand.
				FormManager.FormHide(this, DialogResult.OK);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			try
			{
				FormManager.FormHide(this, DialogResult.Cancel);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Only the components container is disposed here; the controls are disposed by
			// base.Dispose as children of the form.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			lblTransDate = new Label();
			dtpTransDate = new DG.Controls.DGDateTimePicker();
			lblDescription = new Label();
			txtDescription = new TextBox();
			cmdOK = new Button();
			cmdCancel = new Button();
			SuspendLayout();

			lblTransDate.Name = "lblTransDate";
			lblTransDate.Text = "Date";
			lblTransDate.Location = new System.Drawing.Point(12, 15);
			lblTransDate.Size = new System.Drawing.Size(90, 20);
			dtpTransDate.Name = "dtpTransDate";
			dtpTransDate.Format = DateTimePickerFormat.Short;
			dtpTransDate.Location = new System.Drawing.Point(108, 12);
			dtpTransDate.Size = new System.Drawing.Size(120, 21);
			dtpTransDate.TabIndex = 0;
			lblDescription.Name = "lblDescription";
			lblDescription.Text = "Description";
			lblDescription.Location = new System.Drawing.Point(12, 45);
			lblDescription.Size = new System.Drawing.Size(90, 20);
			txtDescription.Name = "txtDescription";
			txtDescription.MaxLength = 255;
			txtDescription.Location = new System.Drawing.Point(108, 42);
			txtDescription.Size = new System.Drawing.Size(300, 21);
			txtDescription.TabIndex = 1;
			cmdOK.Name = "cmdOK";
			cmdOK.Text = "OK";
			cmdOK.Location = new System.Drawing.Point(252, 78);
			cmdOK.Size = new System.Drawing.Size(75, 23);
			cmdOK.TabIndex = 2;
			cmdOK.Click += new EventHandler(cmdOK_Click);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.Text = "Cancel";
			cmdCancel.Location = new System.Drawing.Point(333, 78);
			cmdCancel.Size = new System.Drawing.Size(75, 23);
			cmdCancel.TabIndex = 3;
			cmdCancel.Click += new EventHandler(cmdCancel_Click);

			AcceptButton = cmdOK;
			CancelButton = cmdCancel;
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(420, 112);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = ME_NAME;
			Controls.Add(lblTransDate);
			Controls.Add(dtpTransDate);
			Controls.Add(lblDescription);
			Controls.Add(txtDescription);
			Controls.Add(cmdOK);
			Controls.Add(cmdCancel);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
