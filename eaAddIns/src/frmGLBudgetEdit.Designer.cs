namespace eaAddIns
{
	internal partial class frmGLBudgetEdit : DG.Utils.UI.DGFormEntity
	{

		#region Windows Form Designer generated code

		public frmGLBudgetEdit() : base()
		{
			if (_vb6FormDefInstance == null)
			{
				if (_InitializingDefInstance)
				{
					_vb6FormDefInstance = this;
				}
				else
				{
					try
					{
						//For the start-up form, the first instance created is the default instance.
						if (System.Reflection.Assembly.GetEntryAssembly().EntryPoint.DeclaringType == this.GetType())
							_vb6FormDefInstance = this;
					}
					catch
					{
					}
				}
			}
			//This call is required by the Windows Form Designer.
			InitializeComponent();
			Localize();
		}
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (!bTerminateCalled_Dispose)
				{
					FormTerminate();
					bTerminateCalled_Dispose = true;
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		public System.Windows.Forms.Label[] lblReq = new System.Windows.Forms.Label[2];
		private static frmGLBudgetEdit _vb6FormDefInstance = null;
		private static bool _InitializingDefInstance = false;
		[global::System.Obsolete("Avoid using default instances in new code.  Instead, request instances from the DG.Utils.UI.FormManager.")]
		private static frmGLBudgetEdit VBDefInstance
		{
			get
			{
				if (_vb6FormDefInstance == null || _vb6FormDefInstance.IsDisposed)
				{
					_InitializingDefInstance = true;
					_vb6FormDefInstance = new frmGLBudgetEdit();
					_InitializingDefInstance = false;
				}
				return _vb6FormDefInstance;
			}
			set
			{
				_vb6FormDefInstance = value;
			}
		}
		private bool bTerminateCalled_Dispose;
		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.ToolTip ToolTip1;
		private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private global::DG.Controls.DGLabel lblDescription;
		private global::DG.Controls.DGLabel lblBudget;
		private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private global::DG.Controls.DGButton cmdCancel;
		private global::DG.Controls.DGButton cmdOK;
		private global::DG.Controls.DGButton cmdApply;
		private global::DG.Controls.DGTextbox txtDescription;
		private global::DG.Controls.DGTextbox txtBudget;
		public global::DG.Controls.DGCheckBox chkActive;
		[global::System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.txtBudget = new global::DG.Controls.DGTextbox();
			this.lblBudget = new global::DG.Controls.DGLabel();
			this.txtDescription = new global::DG.Controls.DGTextbox();
			this.lblDescription = new global::DG.Controls.DGLabel();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.chkActive = new global::DG.Controls.DGCheckBox();
			this.cmdApply = new global::DG.Controls.DGButton();
			this.cmdCancel = new global::DG.Controls.DGButton();
			this.cmdOK = new global::DG.Controls.DGButton();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add((System.Windows.Forms.ColumnStyle)(new System.Windows.Forms.ColumnStyle()));
			this.tableLayoutPanel1.ColumnStyles.Add((System.Windows.Forms.ColumnStyle)(new System.Windows.Forms.ColumnStyle()));
			this.tableLayoutPanel1.Controls.Add(this.txtBudget, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblBudget, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.txtDescription, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.lblDescription, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add((System.Windows.Forms.RowStyle)(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F)));
			this.tableLayoutPanel1.RowStyles.Add((System.Windows.Forms.RowStyle)(new System.Windows.Forms.RowStyle()));
			this.tableLayoutPanel1.RowStyles.Add((System.Windows.Forms.RowStyle)(new System.Windows.Forms.RowStyle()));
			this.tableLayoutPanel1.RowStyles.Add((System.Windows.Forms.RowStyle)(new System.Windows.Forms.RowStyle()));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(341, 83);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// txtBudget
			// 
			this.txtBudget.AcceptsReturn = true;
			this.txtBudget.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Top);
			this.txtBudget.BackColor = System.Drawing.SystemColors.Window;
			this.txtBudget.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtBudget.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtBudget.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtBudget.Location = new System.Drawing.Point(104, 0);
			this.txtBudget.Margin = new System.Windows.Forms.Padding(0);
			this.txtBudget.MaxLength = 255;
			this.txtBudget.Name = "txtBudget";
			this.txtBudget.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtBudget.RightToModify = 0;
			this.txtBudget.RightToView = 0;
			this.txtBudget.Size = new System.Drawing.Size(237, 21);
			this.txtBudget.TabIndex = 1;
			this.txtBudget.TextChanged += new System.EventHandler(this.txtBudget_TextChanged);
			// 
			// lblBudget
			// 
			this.lblBudget.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblBudget.AutoSize = true;
			this.lblBudget.Location = new System.Drawing.Point(0, 4);
			this.lblBudget.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblBudget.Name = "lblBudget";
			this.lblBudget.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBudget.Required = true;
			this.lblBudget.ReserveSpace = true;
			this.lblBudget.RightToModify = 0;
			this.lblBudget.RightToView = 0;
			this.lblBudget.Size = new System.Drawing.Size(104, 17);
			this.lblBudget.TabIndex = 0;
			this.lblBudget.Text = "[Budget n&umber:]";
			this.lblBudget.WordWrapWidth = 0;
			// 
			// txtDescription
			// 
			this.txtDescription.AcceptsReturn = true;
			this.txtDescription.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Top);
			this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
			this.txtDescription.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDescription.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtDescription.Location = new System.Drawing.Point(104, 23);
			this.txtDescription.Margin = new System.Windows.Forms.Padding(0);
			this.txtDescription.MaxLength = 255;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtDescription.RightToModify = 0;
			this.txtDescription.RightToView = 0;
			this.txtDescription.Size = new System.Drawing.Size(237, 21);
			this.txtDescription.TabIndex = 3;
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new System.Drawing.Point(0, 26);
			this.lblDescription.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblDescription.Required = true;
			this.lblDescription.ReserveSpace = true;
			this.lblDescription.RightToModify = 0;
			this.lblDescription.RightToView = 0;
			this.lblDescription.Size = new System.Drawing.Size(94, 17);
			this.lblDescription.TabIndex = 2;
			this.lblDescription.Text = "[Budget n&ame:]";
			this.lblDescription.WordWrapWidth = 0;
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.tableLayoutPanel3.AutoSize = true;
			this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel3.ColumnCount = 5;
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel3, 2);
			this.tableLayoutPanel3.ColumnStyles.Add((System.Windows.Forms.ColumnStyle)(new System.Windows.Forms.ColumnStyle()));
			this.tableLayoutPanel3.ColumnStyles.Add((System.Windows.Forms.ColumnStyle)(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F)));
			this.tableLayoutPanel3.ColumnStyles.Add((System.Windows.Forms.ColumnStyle)(new System.Windows.Forms.ColumnStyle()));
			this.tableLayoutPanel3.ColumnStyles.Add((System.Windows.Forms.ColumnStyle)(new System.Windows.Forms.ColumnStyle()));
			this.tableLayoutPanel3.ColumnStyles.Add((System.Windows.Forms.ColumnStyle)(new System.Windows.Forms.ColumnStyle()));
			this.tableLayoutPanel3.Controls.Add(this.chkActive, 1, 0);
			this.tableLayoutPanel3.Controls.Add(this.cmdApply, 4, 0);
			this.tableLayoutPanel3.Controls.Add(this.cmdCancel, 3, 0);
			this.tableLayoutPanel3.Controls.Add(this.cmdOK, 2, 0);
			this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 59);
			this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add((System.Windows.Forms.RowStyle)(new System.Windows.Forms.RowStyle()));
			this.tableLayoutPanel3.RowStyles.Add((System.Windows.Forms.RowStyle)(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F)));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(341, 24);
			this.tableLayoutPanel3.TabIndex = 4;
			// 
			// chkActive
			// 
			this.chkActive.AutoSize = true;
			this.chkActive.BackColor = System.Drawing.SystemColors.Control;
			this.chkActive.Checked = true;
			this.chkActive.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkActive.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkActive.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkActive.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkActive.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkActive.Location = new System.Drawing.Point(3, 3);
			this.chkActive.Name = "chkActive";
			this.chkActive.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkActive.RightToModify = 0;
			this.chkActive.RightToView = 0;
			this.chkActive.Size = new System.Drawing.Size(70, 18);
			this.chkActive.TabIndex = 0;
			this.chkActive.Text = "[Acti&ve]";
			this.chkActive.UseVisualStyleBackColor = false;
			// 
			// cmdApply
			// 
			this.cmdApply.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cmdApply.AutoSize = true;
			this.cmdApply.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdApply.BackColor = System.Drawing.SystemColors.Control;
			this.cmdApply.CausesValidation = false;
			this.cmdApply.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdApply.DialogResult = System.Windows.Forms.DialogResult.None;
			this.cmdApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdApply.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdApply.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdApply.Location = new System.Drawing.Point(271, 0);
			this.cmdApply.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdApply.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdApply.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdApply.Name = "cmdApply";
			this.cmdApply.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdApply.RightToView = 0;
			this.cmdApply.Size = new System.Drawing.Size(70, 24);
			this.cmdApply.TabIndex = 3;
			this.cmdApply.Text = "[Apply]";
			this.cmdApply.UseVisualStyleBackColor = false;
			this.cmdApply.Click += new System.EventHandler(this.cmdApply_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cmdCancel.AutoSize = true;
			this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.CausesValidation = false;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(195, 0);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.RightToView = 0;
			this.cmdCancel.Size = new System.Drawing.Size(70, 24);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cmdOK.AutoSize = true;
			this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(119, 0);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.RightToView = 0;
			this.cmdOK.Size = new System.Drawing.Size(70, 24);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "[OK]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmGLBudgetEdit
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(367, 134);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(11, 28);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmGLBudgetEdit";
			this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "[Add Budget]";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmGLBudgetEdit_KeyUp);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
