/*
 * Hidden form whose context menu item forwards clicks to a ToolbarHelper's MenuClicked. Init
 * supplies the helper, and closing or disposing the form drops the reference. Disposal runs
 * through the overridden Dispose(bool), which performs the terminate step once and then releases
 * the designer components.
 */
#pragma warning disable 0414, 0108

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DG;
namespace RPF
{
	internal class frmToolbarContextMenu
		: System.Windows.Forms.Form
	{

		private const string ME_NAME = "frmToolbarContextMenu";

		private ToolbarHelper _tbHelper;

		/// <summary>
		/// Hides the base parameterless Dispose, but base.Dispose() still reaches Dispose(bool)
		/// below. That method calls Form_Terminate_Renamed, which comes back here once more.
		/// </summary>
		public void Dispose()
		{
			if (_tbHelper != null)
			{
				_tbHelper = null;
			}
			base.Dispose();
		}

		public void Init(ToolbarHelper tbHelper)
		{
			_tbHelper = tbHelper;
		}

		private void Form_Initialize_Renamed()
		{
		}

		private void Form_Terminate_Renamed()
		{
			Dispose();
		}

		private bool fTerminateCalled_Dispose = false;

		private void frmToolbarContextMenu_Closed(object eventSender, System.EventArgs eventArgs)
		{
			_tbHelper = null;
		}

		public void mnuShowTextLabels_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				// The null check lets the menu be clicked before Init or after close without
				// error. Exceptions from the toggle are displayed rather than rethrown.
				if (_tbHelper != null)
				{
					_tbHelper.MenuClicked();
				}
			}
			catch(System.Exception e)
			{
				DG.Utils.ErrMod.DisplayError(e);
			}
		}

		#region "Windows Form Designer generated code "
		public frmToolbarContextMenu()
			: base()
		{
			InitializeComponent();
			Localize();
			Form_Initialize_Renamed();
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				// Once the terminate step has begun, later Dispose(true) calls skip it,
				// including the one its own Dispose() makes.
				if (! fTerminateCalled_Dispose)
				{
					fTerminateCalled_Dispose = true;
					Form_Terminate_Renamed();
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolTip ToolTip1;
		public System.Windows.Forms.ToolStripMenuItem mnuShowTextLabels;
		public System.Windows.Forms.ToolStripMenuItem mnuContext;
		public System.Windows.Forms.MenuStrip MainMenu1;
		public System.Windows.Forms.Label Label1;
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmToolbarContextMenu));
			this.components = new System.ComponentModel.Container();
			this.ToolTip1 = new System.Windows.Forms.ToolTip(components);
			this.MainMenu1 = new System.Windows.Forms.MenuStrip();
			this.mnuContext = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowTextLabels = new System.Windows.Forms.ToolStripMenuItem();
			this.Label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.ToolTip1.Active = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Text = "[Toolbar Context Menu Form]";
			this.ClientSize = new System.Drawing.Size(312, 237);
			this.Location = new System.Drawing.Point(10, 48);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
			this.Visible = false;
			this.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ControlBox = true;
			this.Enabled = true;
			this.KeyPreview = false;
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.HelpButton = false;
			this.WindowState = System.Windows.Forms.FormWindowState.Normal;
			this.Name = "frmToolbarContextMenu";
			this.mnuContext.Name = "mnuContext";
			this.mnuContext.Text = "[Toolbar Context Menu]";
			this.mnuContext.Checked = false;
			this.mnuContext.Enabled = true;
			this.mnuContext.Visible = true;
			this.mnuShowTextLabels.Name = "mnuShowTextLabels";
			this.mnuShowTextLabels.Text = "[Show Text Labels]";
			this.mnuShowTextLabels.Checked = false;
			this.mnuShowTextLabels.Enabled = true;
			this.mnuShowTextLabels.Visible = true;
			this.Label1.Text = "[This form should always be hidden in the product.]";
			this.Label1.Size = new System.Drawing.Size(160, 29);
			this.Label1.Location = new System.Drawing.Point(88, 172);
			this.Label1.TabIndex = 0;
			this.Label1.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Label1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.Label1.BackColor = System.Drawing.SystemColors.Control;
			this.Label1.Enabled = true;
			this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label1.UseMnemonic = true;
			this.Label1.Visible = true;
			this.Label1.AutoSize = false;
			this.Label1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.Label1.Name = "Label1";
			this.Controls.Add(Label1);
			this.Closed += new System.EventHandler(this.frmToolbarContextMenu_Closed);
			this.mnuShowTextLabels.Click += new System.EventHandler(this.mnuShowTextLabels_Click);
			this.MainMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuContext });
			this.mnuContext.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuShowTextLabels });
			this.Controls.Add(MainMenu1);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		[System.Diagnostics.DebuggerStepThrough()]
		private void Localize()
		{
		}
	}
}
