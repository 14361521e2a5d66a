namespace eadmin
{
	partial class frmUserProperties
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserProperties));
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.cmdAdd = new DG.Controls.DGButton();
			this.cmdRemove = new DG.Controls.DGButton();
			this.cmdGetFromTemplate = new DG.Controls.DGButton();
			this.chkDenyDelete = new DG.Controls.DGCheckBox();
			this.chkDenyEdit = new DG.Controls.DGCheckBox();
			this.chkDenyCreate = new DG.Controls.DGCheckBox();
			this.chkDenyView = new DG.Controls.DGCheckBox();
			this.chkAllDeny = new DG.Controls.DGCheckBox();
			this.Label4 = new DG.Controls.DGLabel();
			this.txtUserID = new DG.Controls.DGTextbox();
			this.cmbEmployee = new DG.Controls.DGComboBox();
			this.SSTab1 = new DG.Controls.DGTabControl();
			this._SSTab1_TabPage0 = new DG.Controls.DGTabControl.DGTabPage();
			this._fra_0 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.Label1 = new DG.Controls.DGLabel();
			this.Label2 = new DG.Controls.DGLabel();
			this.lstMembers = new DG.Controls.CustomLists.CustomList();
			this.lstNonMembers = new DG.Controls.CustomLists.CustomList();
			this._SSTab1_TabPage1 = new DG.Controls.DGTabControl.DGTabPage();
			this._fra_1 = new System.Windows.Forms.Panel();
			this.tblRightsPane = new System.Windows.Forms.TableLayoutPanel();
			this._lblLegend_0 = new DG.Controls.DGLabel();
			this.tblRights = new System.Windows.Forms.TableLayoutPanel();
			this.Label3 = new DG.Controls.DGLabel();
			this.chkView = new DG.Controls.DGCheckBox();
			this.chkEdit = new DG.Controls.DGCheckBox();
			this.chkCreate = new DG.Controls.DGCheckBox();
			this.chkAllRights = new DG.Controls.DGCheckBox();
			this.chkDelete = new DG.Controls.DGCheckBox();
			this._lblLegend_1 = new DG.Controls.DGLabel();
			this.lstPermissions = new DG.Controls.CustomLists.CustomList();
			this.chkActive = new DG.Controls.DGCheckBox();
			this.txtConfirmPassword = new DG.Controls.DGTextbox();
			this.cmdCancel = new DG.Controls.DGButton();
			this.cmdOK = new DG.Controls.DGButton();
			this.txtPassword = new DG.Controls.DGTextbox();
			this.txtUserName = new DG.Controls.DGTextbox();
			this.lblEmployee = new DG.Controls.DGLabel();
			this.Image1 = new System.Windows.Forms.PictureBox();
			this.lblBanner = new DG.Controls.DGLabel();
			this.lblConfirmPassword = new DG.Controls.DGLabel();
			this.lblPassword = new DG.Controls.DGLabel();
			this.lblUserName = new DG.Controls.DGLabel();
			this.lblUserID = new DG.Controls.DGLabel();
			this.tblUser = new System.Windows.Forms.TableLayoutPanel();
			this.chkRequireStrongPwd = new DG.Controls.DGCheckBox();
			this.chkRequirePwdChange = new DG.Controls.DGCheckBox();
			this.chkPasswordAgeLimit = new DG.Controls.DGCheckBox();
			this.calcPwdAge = new DG.Controls.DGCalc();
			this.tblOuter = new System.Windows.Forms.TableLayoutPanel();
			this.tblBottom = new System.Windows.Forms.TableLayoutPanel();
			this.pnlWarning = new System.Windows.Forms.Panel();
			this.SSTab1.SuspendLayout();
			this._SSTab1_TabPage0.SuspendLayout();
			this._fra_0.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this._SSTab1_TabPage1.SuspendLayout();
			this._fra_1.SuspendLayout();
			this.tblRightsPane.SuspendLayout();
			this.tblRights.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Image1)).BeginInit();
			this.tblUser.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.calcPwdAge)).BeginInit();
			this.tblOuter.SuspendLayout();
			this.tblBottom.SuspendLayout();
			this.pnlWarning.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdAdd
			// 
			this.cmdAdd.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAdd.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdAdd.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAdd.Location = new System.Drawing.Point(354, 27);
			this.cmdAdd.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdAdd.RightToView = 0;
			this.cmdAdd.Size = new System.Drawing.Size(36, 24);
			this.cmdAdd.TabIndex = 2;
			this.cmdAdd.Text = "<";
			this.cmdAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTip1.SetToolTip(this.cmdAdd, "[Add user to group]");
			this.cmdAdd.UseVisualStyleBackColor = false;
			this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
			// 
			// cmdRemove
			// 
			this.cmdRemove.BackColor = System.Drawing.SystemColors.Control;
			this.cmdRemove.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdRemove.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdRemove.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdRemove.Location = new System.Drawing.Point(354, 61);
			this.cmdRemove.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdRemove.RightToView = 0;
			this.cmdRemove.Size = new System.Drawing.Size(36, 24);
			this.cmdRemove.TabIndex = 3;
			this.cmdRemove.Text = ">";
			this.cmdRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTip1.SetToolTip(this.cmdRemove, "[Remove user from group]");
			this.cmdRemove.UseVisualStyleBackColor = false;
			this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
			// 
			// cmdGetFromTemplate
			// 
			this.cmdGetFromTemplate.AutoSize = true;
			this.cmdGetFromTemplate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdGetFromTemplate.BackColor = System.Drawing.SystemColors.Control;
			this.tblRights.SetColumnSpan(this.cmdGetFromTemplate, 3);
			this.cmdGetFromTemplate.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdGetFromTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdGetFromTemplate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdGetFromTemplate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdGetFromTemplate.Location = new System.Drawing.Point(0, 147);
			this.cmdGetFromTemplate.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.cmdGetFromTemplate.MaximumSize = new System.Drawing.Size(0, 21);
			this.cmdGetFromTemplate.MinimumSize = new System.Drawing.Size(70, 21);
			this.cmdGetFromTemplate.Name = "cmdGetFromTemplate";
			this.cmdGetFromTemplate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdGetFromTemplate.RightToView = 0;
			this.cmdGetFromTemplate.Size = new System.Drawing.Size(85, 21);
			this.cmdGetFromTemplate.TabIndex = 12;
			this.cmdGetFromTemplate.Text = "[Template...]";
			this.ToolTip1.SetToolTip(this.cmdGetFromTemplate, "[Get rights from system template]");
			this.cmdGetFromTemplate.UseVisualStyleBackColor = false;
			this.cmdGetFromTemplate.Click += new System.EventHandler(this.cmdGetFromTemplate_Click);
			// 
			// chkDenyDelete
			// 
			this.chkDenyDelete.AutoSize = true;
			this.chkDenyDelete.BackColor = System.Drawing.SystemColors.Control;
			this.chkDenyDelete.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkDenyDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkDenyDelete.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkDenyDelete.Location = new System.Drawing.Point(92, 89);
			this.chkDenyDelete.Name = "chkDenyDelete";
			this.chkDenyDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkDenyDelete.RightToModify = 0;
			this.chkDenyDelete.RightToView = 0;
			this.chkDenyDelete.Size = new System.Drawing.Size(65, 17);
			this.chkDenyDelete.TabIndex = 10;
			this.chkDenyDelete.Text = "[&Delete]";
			this.ToolTip1.SetToolTip(this.chkDenyDelete, "[Overrides inherited group rights]");
			this.chkDenyDelete.UseVisualStyleBackColor = false;
			this.chkDenyDelete.CheckStateChanged += new System.EventHandler(this.chkDenyDelete_CheckStateChanged);
			this.chkDenyDelete.Click += new System.EventHandler(this.chkDenyDelete_Click);
			// 
			// chkDenyEdit
			// 
			this.chkDenyEdit.AutoSize = true;
			this.chkDenyEdit.BackColor = System.Drawing.SystemColors.Control;
			this.chkDenyEdit.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkDenyEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkDenyEdit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkDenyEdit.Location = new System.Drawing.Point(92, 43);
			this.chkDenyEdit.Name = "chkDenyEdit";
			this.chkDenyEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkDenyEdit.RightToModify = 0;
			this.chkDenyEdit.RightToView = 0;
			this.chkDenyEdit.Size = new System.Drawing.Size(52, 17);
			this.chkDenyEdit.TabIndex = 8;
			this.chkDenyEdit.Text = "[&Edit]";
			this.ToolTip1.SetToolTip(this.chkDenyEdit, "[Overrides inherited group rights]");
			this.chkDenyEdit.UseVisualStyleBackColor = false;
			this.chkDenyEdit.CheckStateChanged += new System.EventHandler(this.chkDenyEdit_CheckStateChanged);
			this.chkDenyEdit.Click += new System.EventHandler(this.chkDenyEdit_Click);
			// 
			// chkDenyCreate
			// 
			this.chkDenyCreate.AutoSize = true;
			this.chkDenyCreate.BackColor = System.Drawing.SystemColors.Control;
			this.chkDenyCreate.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkDenyCreate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkDenyCreate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkDenyCreate.Location = new System.Drawing.Point(92, 66);
			this.chkDenyCreate.Name = "chkDenyCreate";
			this.chkDenyCreate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkDenyCreate.RightToModify = 0;
			this.chkDenyCreate.RightToView = 0;
			this.chkDenyCreate.Size = new System.Drawing.Size(67, 17);
			this.chkDenyCreate.TabIndex = 9;
			this.chkDenyCreate.Text = "[&Create]";
			this.ToolTip1.SetToolTip(this.chkDenyCreate, "[Overrides inherited group rights]");
			this.chkDenyCreate.UseVisualStyleBackColor = false;
			this.chkDenyCreate.CheckStateChanged += new System.EventHandler(this.chkDenyCreate_CheckStateChanged);
			this.chkDenyCreate.Click += new System.EventHandler(this.chkDenyCreate_Click);
			// 
			// chkDenyView
			// 
			this.chkDenyView.AutoSize = true;
			this.chkDenyView.BackColor = System.Drawing.SystemColors.Control;
			this.chkDenyView.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkDenyView.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkDenyView.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkDenyView.Location = new System.Drawing.Point(92, 20);
			this.chkDenyView.Name = "chkDenyView";
			this.chkDenyView.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkDenyView.RightToModify = 0;
			this.chkDenyView.RightToView = 0;
			this.chkDenyView.Size = new System.Drawing.Size(56, 17);
			this.chkDenyView.TabIndex = 7;
			this.chkDenyView.Text = "[Vie&w]";
			this.ToolTip1.SetToolTip(this.chkDenyView, "[Overrides inherited group rights]");
			this.chkDenyView.UseVisualStyleBackColor = false;
			this.chkDenyView.CheckStateChanged += new System.EventHandler(this.chkDenyView_CheckStateChanged);
			this.chkDenyView.Click += new System.EventHandler(this.chkDenyView_Click);
			// 
			// chkAllDeny
			// 
			this.chkAllDeny.AutoSize = true;
			this.chkAllDeny.BackColor = System.Drawing.SystemColors.Control;
			this.chkAllDeny.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkAllDeny.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkAllDeny.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkAllDeny.Location = new System.Drawing.Point(92, 112);
			this.chkAllDeny.Name = "chkAllDeny";
			this.chkAllDeny.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkAllDeny.RightToModify = 0;
			this.chkAllDeny.RightToView = 0;
			this.chkAllDeny.Size = new System.Drawing.Size(73, 17);
			this.chkAllDeny.TabIndex = 11;
			this.chkAllDeny.Text = "[&Deny All]";
			this.ToolTip1.SetToolTip(this.chkAllDeny, "[Overrides inherited group rights]");
			this.chkAllDeny.UseVisualStyleBackColor = false;
			this.chkAllDeny.CheckStateChanged += new System.EventHandler(this.chkAllDeny_CheckStateChanged);
			this.chkAllDeny.Click += new System.EventHandler(this.chkAllDeny_Click);
			// 
			// Label4
			// 
			this.Label4.AutoSize = true;
			this.Label4.BackColor = System.Drawing.SystemColors.Control;
			this.Label4.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Label4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label4.Location = new System.Drawing.Point(92, 0);
			this.Label4.Name = "Label4";
			this.Label4.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.Label4.Required = false;
			this.Label4.ReserveSpace = false;
			this.Label4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label4.RightToModify = 0;
			this.Label4.RightToView = 0;
			this.Label4.Size = new System.Drawing.Size(104, 17);
			this.Label4.TabIndex = 6;
			this.Label4.Text = "[Deny Inheritance]";
			this.ToolTip1.SetToolTip(this.Label4, "[Overrides inherited group rights]");
			this.Label4.WordWrapWidth = 0;
			// 
			// txtUserID
			// 
			this.txtUserID.AcceptsReturn = true;
			this.txtUserID.BackColor = System.Drawing.SystemColors.Window;
			this.txtUserID.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtUserID.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtUserID.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtUserID.Location = new System.Drawing.Point(139, 0);
			this.txtUserID.Margin = new System.Windows.Forms.Padding(0);
			this.txtUserID.MaxLength = 8;
			this.txtUserID.Name = "txtUserID";
			this.txtUserID.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtUserID.RightToModify = 0;
			this.txtUserID.RightToView = 0;
			this.txtUserID.Size = new System.Drawing.Size(198, 21);
			this.txtUserID.TabIndex = 1;
			this.ToolTip1.SetToolTip(this.txtUserID, "[* Required Field]");
			this.txtUserID.Enter += new System.EventHandler(this.txtUserID_Enter);
			// 
			// cmbEmployee
			// 
			this.cmbEmployee.BackColor = System.Drawing.SystemColors.Window;
			this.cmbEmployee.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmbEmployee.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbEmployee.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbEmployee.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmbEmployee.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cmbEmployee.Location = new System.Drawing.Point(139, 92);
			this.cmbEmployee.Margin = new System.Windows.Forms.Padding(0);
			this.cmbEmployee.Name = "cmbEmployee";
			this.cmbEmployee.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmbEmployee.RightToModify = 0;
			this.cmbEmployee.RightToView = 0;
			this.cmbEmployee.Size = new System.Drawing.Size(198, 21);
			this.cmbEmployee.TabIndex = 9;
			// 
			// SSTab1
			// 
			this.SSTab1.Controls.Add(this._SSTab1_TabPage0);
			this.SSTab1.Controls.Add(this._SSTab1_TabPage1);
			this.SSTab1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SSTab1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SSTab1.ItemSize = new System.Drawing.Size(292, 18);
			this.SSTab1.Location = new System.Drawing.Point(0, 125);
			this.SSTab1.Margin = new System.Windows.Forms.Padding(0);
			this.SSTab1.Multiline = true;
			this.SSTab1.Name = "SSTab1";
			this.SSTab1.Size = new System.Drawing.Size(764, 363);
			this.SSTab1.TabIndex = 43;
			this.SSTab1.TabStop = true;
			this.SSTab1.SelectedIndexChanged += new System.EventHandler(this.SSTab1_SelectedIndexChanged);
			// 
			// _SSTab1_TabPage0
			// 
			this._SSTab1_TabPage0.Controls.Add(this._fra_0);
			this._SSTab1_TabPage0.Location = new System.Drawing.Point(5, 25);
			this._SSTab1_TabPage0.Margin = new System.Windows.Forms.Padding(0);
			this._SSTab1_TabPage0.Name = "_SSTab1_TabPage0";
			this._SSTab1_TabPage0.Padding = new System.Windows.Forms.Padding(5);
			this._SSTab1_TabPage0.RightToView = 0;
			this._SSTab1_TabPage0.Size = new System.Drawing.Size(608, 259);
			this._SSTab1_TabPage0.TabIndex = 0;
			this._SSTab1_TabPage0.Text = "[Groups]";
			// 
			// _fra_0
			// 
			this._fra_0.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
			this._fra_0.Controls.Add(this.tableLayoutPanel1);
			this._fra_0.Cursor = System.Windows.Forms.Cursors.Default;
			this._fra_0.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fra_0.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._fra_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this._fra_0.Location = new System.Drawing.Point(5, 5);
			this._fra_0.Name = "_fra_0";
			this._fra_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._fra_0.Size = new System.Drawing.Size(744, 323);
			this._fra_0.TabIndex = 14;
			this._fra_0.Text = "[    Select Case SSTab1.Tab]";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 5;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.Label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.cmdRemove, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.cmdAdd, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.Label2, 4, 0);
			this.tableLayoutPanel1.Controls.Add(this.lstMembers, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.lstNonMembers, 4, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(744, 323);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// Label1
			// 
			this.Label1.AutoSize = true;
			this.Label1.BackColor = System.Drawing.SystemColors.Control;
			this.Label1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label1.Location = new System.Drawing.Point(0, 0);
			this.Label1.Margin = new System.Windows.Forms.Padding(0);
			this.Label1.Name = "Label1";
			this.Label1.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.Label1.Required = false;
			this.Label1.ReserveSpace = false;
			this.Label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label1.RightToModify = 0;
			this.Label1.RightToView = 0;
			this.Label1.Size = new System.Drawing.Size(176, 17);
			this.Label1.TabIndex = 0;
			this.Label1.Text = "[&Groups this user is a member of:]";
			this.Label1.WordWrapWidth = 0;
			// 
			// Label2
			// 
			this.Label2.AutoSize = true;
			this.Label2.BackColor = System.Drawing.SystemColors.Control;
			this.Label2.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label2.Location = new System.Drawing.Point(400, 0);
			this.Label2.Margin = new System.Windows.Forms.Padding(0);
			this.Label2.Name = "Label2";
			this.Label2.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.Label2.Required = false;
			this.Label2.ReserveSpace = false;
			this.Label2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label2.RightToModify = 0;
			this.Label2.RightToView = 0;
			this.Label2.Size = new System.Drawing.Size(200, 17);
			this.Label2.TabIndex = 4;
			this.Label2.Text = "[Groups this users is &not a member of:]";
			this.Label2.WordWrapWidth = 0;
			// 
			// lstMembers
			// 
			this.lstMembers.AllowColumnReorder = true;
			this.lstMembers.AllowSorting = true;
			this.lstMembers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lstMembers.BackColor = System.Drawing.SystemColors.Window;
			this.lstMembers.CheckBoxes = false;
			this.lstMembers.CheckColumnText = "";
			this.lstMembers.EnableSorting = true;
			this.lstMembers.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstMembers.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstMembers.HideColumnHeaders = false;
			this.lstMembers.LinePad = 2;
			this.lstMembers.Location = new System.Drawing.Point(0, 17);
			this.lstMembers.Margin = new System.Windows.Forms.Padding(0);
			this.lstMembers.MultiSelect = false;
			this.lstMembers.Name = "lstMembers";
			this.lstMembers.ReadOnly = false;
			this.lstMembers.RightToView = 0;
			this.tableLayoutPanel1.SetRowSpan(this.lstMembers, 4);
			this.lstMembers.Size = new System.Drawing.Size(344, 306);
			this.lstMembers.Sorting = DG.Controls.CustomLists.enmSortDirection.ascending;
			this.lstMembers.SortKey = 0;
			this.lstMembers.TabIndex = 1;
			this.lstMembers.VirtualListSize = 0;
			this.lstMembers.DoubleClick += new System.EventHandler(this.lstMembers_DblClick);
			// 
			// lstNonMembers
			// 
			this.lstNonMembers.AllowColumnReorder = true;
			this.lstNonMembers.AllowSorting = true;
			this.lstNonMembers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lstNonMembers.BackColor = System.Drawing.SystemColors.Window;
			this.lstNonMembers.CheckBoxes = false;
			this.lstNonMembers.CheckColumnText = "";
			this.lstNonMembers.EnableSorting = true;
			this.lstNonMembers.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstNonMembers.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstNonMembers.HideColumnHeaders = false;
			this.lstNonMembers.LinePad = 2;
			this.lstNonMembers.Location = new System.Drawing.Point(400, 17);
			this.lstNonMembers.Margin = new System.Windows.Forms.Padding(0);
			this.lstNonMembers.MultiSelect = false;
			this.lstNonMembers.Name = "lstNonMembers";
			this.lstNonMembers.ReadOnly = false;
			this.lstNonMembers.RightToView = 0;
			this.tableLayoutPanel1.SetRowSpan(this.lstNonMembers, 4);
			this.lstNonMembers.Size = new System.Drawing.Size(344, 306);
			this.lstNonMembers.Sorting = DG.Controls.CustomLists.enmSortDirection.ascending;
			this.lstNonMembers.SortKey = 0;
			this.lstNonMembers.TabIndex = 5;
			this.lstNonMembers.VirtualListSize = 0;
			this.lstNonMembers.DoubleClick += new System.EventHandler(this.lstNonMembers_DblClick);
			// 
			// _SSTab1_TabPage1
			// 
			this._SSTab1_TabPage1.Controls.Add(this._fra_1);
			this._SSTab1_TabPage1.Location = new System.Drawing.Point(5, 25);
			this._SSTab1_TabPage1.Margin = new System.Windows.Forms.Padding(0);
			this._SSTab1_TabPage1.Name = "_SSTab1_TabPage1";
			this._SSTab1_TabPage1.Padding = new System.Windows.Forms.Padding(5);
			this._SSTab1_TabPage1.RightToView = 0;
			this._SSTab1_TabPage1.Size = new System.Drawing.Size(192, 74);
			this._SSTab1_TabPage1.TabIndex = 1;
			this._SSTab1_TabPage1.Text = "[Permissions]";
			// 
			// _fra_1
			// 
			this._fra_1.BackColor = System.Drawing.Color.FromArgb(255, 192, 255);
			this._fra_1.Controls.Add(this.tblRightsPane);
			this._fra_1.Cursor = System.Windows.Forms.Cursors.Default;
			this._fra_1.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fra_1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._fra_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this._fra_1.Location = new System.Drawing.Point(5, 5);
			this._fra_1.Name = "_fra_1";
			this._fra_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._fra_1.Size = new System.Drawing.Size(744, 323);
			this._fra_1.TabIndex = 23;
			this._fra_1.Text = "[Permissions]";
			// 
			// tblRightsPane
			// 
			this.tblRightsPane.AutoSize = true;
			this.tblRightsPane.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblRightsPane.ColumnCount = 3;
			this.tblRightsPane.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblRightsPane.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tblRightsPane.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblRightsPane.Controls.Add(this._lblLegend_0, 0, 1);
			this.tblRightsPane.Controls.Add(this.tblRights, 2, 0);
			this.tblRightsPane.Controls.Add(this._lblLegend_1, 0, 2);
			this.tblRightsPane.Controls.Add(this.lstPermissions, 0, 0);
			this.tblRightsPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblRightsPane.Location = new System.Drawing.Point(0, 0);
			this.tblRightsPane.Margin = new System.Windows.Forms.Padding(0);
			this.tblRightsPane.Name = "tblRightsPane";
			this.tblRightsPane.RowCount = 3;
			this.tblRightsPane.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblRightsPane.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRightsPane.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRightsPane.Size = new System.Drawing.Size(744, 323);
			this.tblRightsPane.TabIndex = 0;
			// 
			// _lblLegend_0
			// 
			this._lblLegend_0.AutoSize = true;
			this._lblLegend_0.BackColor = System.Drawing.SystemColors.Control;
			this.tblRightsPane.SetColumnSpan(this._lblLegend_0, 3);
			this._lblLegend_0.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblLegend_0.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblLegend_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblLegend_0.Location = new System.Drawing.Point(3, 289);
			this._lblLegend_0.Name = "_lblLegend_0";
			this._lblLegend_0.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this._lblLegend_0.Required = false;
			this._lblLegend_0.ReserveSpace = false;
			this._lblLegend_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblLegend_0.RightToModify = 0;
			this._lblLegend_0.RightToView = 0;
			this._lblLegend_0.Size = new System.Drawing.Size(271, 17);
			this._lblLegend_0.TabIndex = 1;
			this._lblLegend_0.Text = "[Lowercase indicators specify inherited group rights. ]";
			this._lblLegend_0.WordWrapWidth = 0;
			// 
			// tblRights
			// 
			this.tblRights.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblRights.AutoSize = true;
			this.tblRights.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblRights.ColumnCount = 3;
			this.tblRights.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblRights.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tblRights.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblRights.Controls.Add(this.Label3, 0, 0);
			this.tblRights.Controls.Add(this.chkAllDeny, 2, 5);
			this.tblRights.Controls.Add(this.chkDenyDelete, 2, 4);
			this.tblRights.Controls.Add(this.cmdGetFromTemplate, 0, 6);
			this.tblRights.Controls.Add(this.chkDenyCreate, 2, 3);
			this.tblRights.Controls.Add(this.chkDenyEdit, 2, 2);
			this.tblRights.Controls.Add(this.Label4, 2, 0);
			this.tblRights.Controls.Add(this.chkView, 0, 1);
			this.tblRights.Controls.Add(this.chkDenyView, 2, 1);
			this.tblRights.Controls.Add(this.chkEdit, 0, 2);
			this.tblRights.Controls.Add(this.chkCreate, 0, 3);
			this.tblRights.Controls.Add(this.chkAllRights, 0, 5);
			this.tblRights.Controls.Add(this.chkDelete, 0, 4);
			this.tblRights.Location = new System.Drawing.Point(417, 9);
			this.tblRights.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
			this.tblRights.Name = "tblRights";
			this.tblRights.RowCount = 7;
			this.tblRights.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRights.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRights.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRights.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRights.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRights.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRights.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRights.Size = new System.Drawing.Size(324, 168);
			this.tblRights.TabIndex = 3;
			// 
			// Label3
			// 
			this.Label3.AutoSize = true;
			this.Label3.BackColor = System.Drawing.SystemColors.Control;
			this.Label3.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label3.Location = new System.Drawing.Point(3, 0);
			this.Label3.Name = "Label3";
			this.Label3.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.Label3.Required = false;
			this.Label3.ReserveSpace = false;
			this.Label3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label3.RightToModify = 0;
			this.Label3.RightToView = 0;
			this.Label3.Size = new System.Drawing.Size(46, 17);
			this.Label3.TabIndex = 0;
			this.Label3.Text = "[Allow]";
			this.Label3.WordWrapWidth = 0;
			// 
			// chkView
			// 
			this.chkView.AutoSize = true;
			this.chkView.BackColor = System.Drawing.SystemColors.Control;
			this.chkView.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkView.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkView.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkView.Location = new System.Drawing.Point(3, 20);
			this.chkView.Name = "chkView";
			this.chkView.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkView.RightToModify = 0;
			this.chkView.RightToView = 0;
			this.chkView.Size = new System.Drawing.Size(56, 17);
			this.chkView.TabIndex = 1;
			this.chkView.Text = "[Vie&w]";
			this.chkView.UseVisualStyleBackColor = false;
			this.chkView.CheckStateChanged += new System.EventHandler(this.chkView_CheckStateChanged);
			this.chkView.Click += new System.EventHandler(this.chkView_Click);
			// 
			// chkEdit
			// 
			this.chkEdit.AutoSize = true;
			this.chkEdit.BackColor = System.Drawing.SystemColors.Control;
			this.chkEdit.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkEdit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkEdit.Location = new System.Drawing.Point(3, 43);
			this.chkEdit.Name = "chkEdit";
			this.chkEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkEdit.RightToModify = 0;
			this.chkEdit.RightToView = 0;
			this.chkEdit.Size = new System.Drawing.Size(52, 17);
			this.chkEdit.TabIndex = 2;
			this.chkEdit.Text = "[&Edit]";
			this.chkEdit.UseVisualStyleBackColor = false;
			this.chkEdit.CheckStateChanged += new System.EventHandler(this.chkEdit_CheckStateChanged);
			this.chkEdit.Click += new System.EventHandler(this.chkEdit_Click);
			// 
			// chkCreate
			// 
			this.chkCreate.AutoSize = true;
			this.chkCreate.BackColor = System.Drawing.SystemColors.Control;
			this.chkCreate.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkCreate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkCreate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkCreate.Location = new System.Drawing.Point(3, 66);
			this.chkCreate.Name = "chkCreate";
			this.chkCreate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkCreate.RightToModify = 0;
			this.chkCreate.RightToView = 0;
			this.chkCreate.Size = new System.Drawing.Size(67, 17);
			this.chkCreate.TabIndex = 3;
			this.chkCreate.Text = "[&Create]";
			this.chkCreate.UseVisualStyleBackColor = false;
			this.chkCreate.CheckStateChanged += new System.EventHandler(this.chkCreate_CheckStateChanged);
			this.chkCreate.Click += new System.EventHandler(this.chkCreate_Click);
			// 
			// chkAllRights
			// 
			this.chkAllRights.AutoSize = true;
			this.chkAllRights.BackColor = System.Drawing.SystemColors.Control;
			this.chkAllRights.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkAllRights.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkAllRights.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkAllRights.Location = new System.Drawing.Point(3, 112);
			this.chkAllRights.Name = "chkAllRights";
			this.chkAllRights.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkAllRights.RightToModify = 0;
			this.chkAllRights.RightToView = 0;
			this.chkAllRights.Size = new System.Drawing.Size(73, 17);
			this.chkAllRights.TabIndex = 5;
			this.chkAllRights.Text = "[&Allow All]";
			this.chkAllRights.UseVisualStyleBackColor = false;
			this.chkAllRights.CheckStateChanged += new System.EventHandler(this.chkAllRights_CheckStateChanged);
			this.chkAllRights.Click += new System.EventHandler(this.chkAllRights_Click);
			// 
			// chkDelete
			// 
			this.chkDelete.AutoSize = true;
			this.chkDelete.BackColor = System.Drawing.SystemColors.Control;
			this.chkDelete.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkDelete.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkDelete.Location = new System.Drawing.Point(3, 89);
			this.chkDelete.Name = "chkDelete";
			this.chkDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkDelete.RightToModify = 0;
			this.chkDelete.RightToView = 0;
			this.chkDelete.Size = new System.Drawing.Size(65, 17);
			this.chkDelete.TabIndex = 4;
			this.chkDelete.Text = "[&Delete]";
			this.chkDelete.UseVisualStyleBackColor = false;
			this.chkDelete.CheckStateChanged += new System.EventHandler(this.chkDelete_CheckStateChanged);
			this.chkDelete.Click += new System.EventHandler(this.chkDelete_Click);
			// 
			// _lblLegend_1
			// 
			this._lblLegend_1.AutoSize = true;
			this._lblLegend_1.BackColor = System.Drawing.SystemColors.Control;
			this.tblRightsPane.SetColumnSpan(this._lblLegend_1, 3);
			this._lblLegend_1.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblLegend_1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblLegend_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblLegend_1.Location = new System.Drawing.Point(3, 306);
			this._lblLegend_1.Name = "_lblLegend_1";
			this._lblLegend_1.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this._lblLegend_1.Required = false;
			this._lblLegend_1.ReserveSpace = false;
			this._lblLegend_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblLegend_1.RightToModify = 0;
			this._lblLegend_1.RightToView = 0;
			this._lblLegend_1.Size = new System.Drawing.Size(305, 17);
			this._lblLegend_1.TabIndex = 2;
			this._lblLegend_1.Text = "[Uppercase indicators specify explicitly assigned user rights.]";
			this._lblLegend_1.WordWrapWidth = 0;
			// 
			// lstPermissions
			// 
			this.lstPermissions.AllowColumnReorder = true;
			this.lstPermissions.AllowSorting = true;
			this.lstPermissions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lstPermissions.BackColor = System.Drawing.SystemColors.Window;
			this.lstPermissions.CheckBoxes = false;
			this.lstPermissions.CheckColumnText = "";
			this.lstPermissions.EnableSorting = true;
			this.lstPermissions.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstPermissions.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstPermissions.HideColumnHeaders = false;
			this.lstPermissions.LinePad = 2;
			this.lstPermissions.Location = new System.Drawing.Point(0, 0);
			this.lstPermissions.Margin = new System.Windows.Forms.Padding(0);
			this.lstPermissions.MultiSelect = false;
			this.lstPermissions.Name = "lstPermissions";
			this.lstPermissions.ReadOnly = false;
			this.lstPermissions.RightToView = 0;
			this.lstPermissions.Size = new System.Drawing.Size(404, 289);
			this.lstPermissions.Sorting = DG.Controls.CustomLists.enmSortDirection.ascending;
			this.lstPermissions.SortKey = 0;
			this.lstPermissions.TabIndex = 0;
			this.lstPermissions.VirtualListSize = 0;
			this.lstPermissions.SelectedIndexChanged += new System.EventHandler(this.lstPermissions_SelectedIndexChanged);
			this.lstPermissions.Click += new System.EventHandler(this.lstPermissions_Click);
			// 
			// chkActive
			// 
			this.chkActive.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkActive.AutoSize = true;
			this.chkActive.BackColor = System.Drawing.SystemColors.Control;
			this.chkActive.Checked = true;
			this.chkActive.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkActive.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkActive.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkActive.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkActive.Location = new System.Drawing.Point(3, 6);
			this.chkActive.Name = "chkActive";
			this.chkActive.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkActive.RightToModify = 0;
			this.chkActive.RightToView = 0;
			this.chkActive.Size = new System.Drawing.Size(64, 17);
			this.chkActive.TabIndex = 0;
			this.chkActive.Text = "[Acti&ve]";
			this.chkActive.UseVisualStyleBackColor = false;
			// 
			// txtConfirmPassword
			// 
			this.txtConfirmPassword.AcceptsReturn = true;
			this.txtConfirmPassword.BackColor = System.Drawing.SystemColors.Window;
			this.txtConfirmPassword.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtConfirmPassword.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtConfirmPassword.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtConfirmPassword.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtConfirmPassword.Location = new System.Drawing.Point(139, 69);
			this.txtConfirmPassword.Margin = new System.Windows.Forms.Padding(0);
			this.txtConfirmPassword.MaxLength = 127;
			this.txtConfirmPassword.Name = "txtConfirmPassword";
			this.txtConfirmPassword.PasswordChar = '*';
			this.txtConfirmPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtConfirmPassword.RightToModify = 0;
			this.txtConfirmPassword.RightToView = 0;
			this.txtConfirmPassword.Size = new System.Drawing.Size(198, 21);
			this.txtConfirmPassword.TabIndex = 7;
			this.txtConfirmPassword.Enter += new System.EventHandler(this.txtConfirmPassword_Enter);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.cmdCancel.AutoSize = true;
			this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(694, 2);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.RightToView = 0;
			this.cmdCancel.Size = new System.Drawing.Size(70, 24);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.cmdOK.AutoSize = true;
			this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(618, 2);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.RightToView = 0;
			this.cmdOK.Size = new System.Drawing.Size(70, 24);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "[OK]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// txtPassword
			// 
			this.txtPassword.AcceptsReturn = true;
			this.txtPassword.BackColor = System.Drawing.SystemColors.Window;
			this.txtPassword.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtPassword.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtPassword.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtPassword.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtPassword.Location = new System.Drawing.Point(139, 46);
			this.txtPassword.Margin = new System.Windows.Forms.Padding(0);
			this.txtPassword.MaxLength = 127;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtPassword.RightToModify = 0;
			this.txtPassword.RightToView = 0;
			this.txtPassword.Size = new System.Drawing.Size(198, 21);
			this.txtPassword.TabIndex = 5;
			this.txtPassword.Enter += new System.EventHandler(this.txtPassword_Enter);
			// 
			// txtUserName
			// 
			this.txtUserName.AcceptsReturn = true;
			this.txtUserName.BackColor = System.Drawing.SystemColors.Window;
			this.txtUserName.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtUserName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtUserName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtUserName.Location = new System.Drawing.Point(139, 23);
			this.txtUserName.Margin = new System.Windows.Forms.Padding(0);
			this.txtUserName.MaxLength = 80;
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtUserName.RightToModify = 0;
			this.txtUserName.RightToView = 0;
			this.txtUserName.Size = new System.Drawing.Size(198, 21);
			this.txtUserName.TabIndex = 3;
			this.txtUserName.Enter += new System.EventHandler(this.txtUserName_Enter);
			// 
			// lblEmployee
			// 
			this.lblEmployee.AutoSize = true;
			this.lblEmployee.BackColor = System.Drawing.SystemColors.Control;
			this.lblEmployee.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblEmployee.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblEmployee.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEmployee.Location = new System.Drawing.Point(0, 94);
			this.lblEmployee.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblEmployee.Name = "lblEmployee";
			this.lblEmployee.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblEmployee.Required = false;
			this.lblEmployee.ReserveSpace = true;
			this.lblEmployee.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblEmployee.RightToModify = 0;
			this.lblEmployee.RightToView = 0;
			this.lblEmployee.Size = new System.Drawing.Size(129, 17);
			this.lblEmployee.TabIndex = 8;
			this.lblEmployee.Text = "[&Employee/Contractor]";
			this.lblEmployee.WordWrapWidth = 0;
			// 
			// Image1
			// 
			this.Image1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Image1.Image = ((System.Drawing.Image)(resources.GetObject("Image1.Image")));
			this.Image1.Location = new System.Drawing.Point(3, 2);
			this.Image1.Name = "Image1";
			this.Image1.Size = new System.Drawing.Size(16, 16);
			this.Image1.TabIndex = 44;
			this.Image1.TabStop = false;
			// 
			// lblBanner
			// 
			this.lblBanner.AutoSize = true;
			this.lblBanner.BackColor = System.Drawing.Color.Transparent;
			this.lblBanner.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblBanner.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblBanner.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblBanner.Location = new System.Drawing.Point(25, 3);
			this.lblBanner.Name = "lblBanner";
			this.lblBanner.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBanner.Required = false;
			this.lblBanner.ReserveSpace = false;
			this.lblBanner.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblBanner.RightToModify = 0;
			this.lblBanner.RightToView = 0;
			this.lblBanner.Size = new System.Drawing.Size(346, 17);
			this.lblBanner.TabIndex = 0;
			this.lblBanner.Text = "[The user must be disconnected before new settings will take effect.]";
			this.lblBanner.WordWrapWidth = 0;
			// 
			// lblConfirmPassword
			// 
			this.lblConfirmPassword.AutoSize = true;
			this.lblConfirmPassword.BackColor = System.Drawing.Color.Transparent;
			this.lblConfirmPassword.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblConfirmPassword.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblConfirmPassword.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblConfirmPassword.Location = new System.Drawing.Point(0, 71);
			this.lblConfirmPassword.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblConfirmPassword.Name = "lblConfirmPassword";
			this.lblConfirmPassword.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblConfirmPassword.Required = true;
			this.lblConfirmPassword.ReserveSpace = true;
			this.lblConfirmPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblConfirmPassword.RightToModify = 0;
			this.lblConfirmPassword.RightToView = 0;
			this.lblConfirmPassword.Size = new System.Drawing.Size(117, 17);
			this.lblConfirmPassword.TabIndex = 6;
			this.lblConfirmPassword.Text = "[C&onfirm password:]";
			this.lblConfirmPassword.WordWrapWidth = 0;
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.BackColor = System.Drawing.Color.Transparent;
			this.lblPassword.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblPassword.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPassword.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPassword.Location = new System.Drawing.Point(0, 48);
			this.lblPassword.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblPassword.Required = true;
			this.lblPassword.ReserveSpace = true;
			this.lblPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblPassword.RightToModify = 0;
			this.lblPassword.RightToView = 0;
			this.lblPassword.Size = new System.Drawing.Size(77, 17);
			this.lblPassword.TabIndex = 4;
			this.lblPassword.Text = "[&Password:]";
			this.lblPassword.WordWrapWidth = 0;
			// 
			// lblUserName
			// 
			this.lblUserName.AutoSize = true;
			this.lblUserName.BackColor = System.Drawing.Color.Transparent;
			this.lblUserName.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblUserName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblUserName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUserName.Location = new System.Drawing.Point(0, 25);
			this.lblUserName.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblUserName.Required = true;
			this.lblUserName.ReserveSpace = true;
			this.lblUserName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblUserName.RightToModify = 0;
			this.lblUserName.RightToView = 0;
			this.lblUserName.Size = new System.Drawing.Size(82, 17);
			this.lblUserName.TabIndex = 2;
			this.lblUserName.Text = "[U&ser name:]";
			this.lblUserName.WordWrapWidth = 0;
			// 
			// lblUserID
			// 
			this.lblUserID.AutoSize = true;
			this.lblUserID.BackColor = System.Drawing.Color.Transparent;
			this.lblUserID.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblUserID.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblUserID.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUserID.Location = new System.Drawing.Point(0, 2);
			this.lblUserID.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblUserID.Name = "lblUserID";
			this.lblUserID.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblUserID.Required = true;
			this.lblUserID.ReserveSpace = true;
			this.lblUserID.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblUserID.RightToModify = 0;
			this.lblUserID.RightToView = 0;
			this.lblUserID.Size = new System.Drawing.Size(67, 17);
			this.lblUserID.TabIndex = 0;
			this.lblUserID.Text = "[&User ID:]";
			this.lblUserID.WordWrapWidth = 0;
			// 
			// tblUser
			// 
			this.tblUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblUser.AutoSize = true;
			this.tblUser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblUser.ColumnCount = 6;
			this.tblUser.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblUser.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tblUser.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblUser.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tblUser.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblUser.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblUser.Controls.Add(this.lblUserID, 0, 0);
			this.tblUser.Controls.Add(this.cmbEmployee, 2, 4);
			this.tblUser.Controls.Add(this.lblUserName, 0, 1);
			this.tblUser.Controls.Add(this.lblPassword, 0, 2);
			this.tblUser.Controls.Add(this.lblConfirmPassword, 0, 3);
			this.tblUser.Controls.Add(this.txtConfirmPassword, 2, 3);
			this.tblUser.Controls.Add(this.lblEmployee, 0, 4);
			this.tblUser.Controls.Add(this.txtUserID, 2, 0);
			this.tblUser.Controls.Add(this.txtUserName, 2, 1);
			this.tblUser.Controls.Add(this.txtPassword, 2, 2);
			this.tblUser.Controls.Add(this.chkRequireStrongPwd, 4, 2);
			this.tblUser.Controls.Add(this.chkRequirePwdChange, 4, 3);
			this.tblUser.Controls.Add(this.chkPasswordAgeLimit, 4, 4);
			this.tblUser.Controls.Add(this.calcPwdAge, 5, 4);
			this.tblUser.Location = new System.Drawing.Point(0, 0);
			this.tblUser.Margin = new System.Windows.Forms.Padding(0);
			this.tblUser.Name = "tblUser";
			this.tblUser.RowCount = 6;
			this.tblUser.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tblUser.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tblUser.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tblUser.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tblUser.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblUser.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tblUser.Size = new System.Drawing.Size(764, 125);
			this.tblUser.TabIndex = 1;
			// 
			// chkRequireStrongPwd
			// 
			this.chkRequireStrongPwd.AutoSize = true;
			this.tblUser.SetColumnSpan(this.chkRequireStrongPwd, 2);
			this.chkRequireStrongPwd.Location = new System.Drawing.Point(360, 49);
			this.chkRequireStrongPwd.Name = "chkRequireStrongPwd";
			this.chkRequireStrongPwd.RightToModify = 0;
			this.chkRequireStrongPwd.RightToView = 0;
			this.chkRequireStrongPwd.Size = new System.Drawing.Size(154, 17);
			this.chkRequireStrongPwd.TabIndex = 10;
			this.chkRequireStrongPwd.Text = "[Require strong password]";
			this.chkRequireStrongPwd.UseVisualStyleBackColor = true;
			// 
			// chkRequirePwdChange
			// 
			this.chkRequirePwdChange.AutoSize = true;
			this.tblUser.SetColumnSpan(this.chkRequirePwdChange, 2);
			this.chkRequirePwdChange.Location = new System.Drawing.Point(360, 72);
			this.chkRequirePwdChange.Name = "chkRequirePwdChange";
			this.chkRequirePwdChange.RightToModify = 0;
			this.chkRequirePwdChange.RightToView = 0;
			this.chkRequirePwdChange.Size = new System.Drawing.Size(221, 17);
			this.chkRequirePwdChange.TabIndex = 11;
			this.chkRequirePwdChange.Text = "[Require password change at next login]";
			this.chkRequirePwdChange.UseVisualStyleBackColor = true;
			// 
			// chkPasswordAgeLimit
			// 
			this.chkPasswordAgeLimit.AutoSize = true;
			this.chkPasswordAgeLimit.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chkPasswordAgeLimit.Location = new System.Drawing.Point(360, 95);
			this.chkPasswordAgeLimit.Name = "chkPasswordAgeLimit";
			this.chkPasswordAgeLimit.RightToModify = 0;
			this.chkPasswordAgeLimit.RightToView = 0;
			this.chkPasswordAgeLimit.Size = new System.Drawing.Size(331, 17);
			this.chkPasswordAgeLimit.TabIndex = 12;
			this.chkPasswordAgeLimit.Text = "[Require password change after the following number of days:]";
			this.chkPasswordAgeLimit.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chkPasswordAgeLimit.UseVisualStyleBackColor = true;
			this.chkPasswordAgeLimit.CheckStateChanged += new System.EventHandler(this.chkPasswordAgeLimit_CheckStateChanged);
			// 
			// calcPwdAge
			// 
			this.calcPwdAge.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.calcPwdAge.CalculatorVisible = false;
			this.calcPwdAge.CanBeEmpty = true;
			this.calcPwdAge.CtlEnabled = -1;
			this.calcPwdAge.DecimalPlaces = 0;
			this.calcPwdAge.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.RoundingMethodFixedInteger;
			this.calcPwdAge.Location = new System.Drawing.Point(694, 92);
			this.calcPwdAge.Margin = new System.Windows.Forms.Padding(0);
			this.calcPwdAge.MinimumSize = new System.Drawing.Size(4, 23);
			this.calcPwdAge.Name = "calcPwdAge";
			this.calcPwdAge.NumericMaxValue = 999D;
			this.calcPwdAge.NumericMinValue = -999D;
			this.calcPwdAge.NumericValue = 0;
			this.calcPwdAge.Padding = new System.Windows.Forms.Padding(2);
			this.calcPwdAge.RightToModify = 0;
			this.calcPwdAge.RightToView = 0;
			this.calcPwdAge.Size = new System.Drawing.Size(30, 23);
			this.calcPwdAge.TabIndex = 13;
			this.calcPwdAge.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.Fixed;
			this.calcPwdAge.UseThousandsSeparator = true;
			// 
			// tblOuter
			// 
			this.tblOuter.AutoSize = true;
			this.tblOuter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblOuter.ColumnCount = 1;
			this.tblOuter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblOuter.Controls.Add(this.tblBottom, 0, 2);
			this.tblOuter.Controls.Add(this.tblUser, 0, 0);
			this.tblOuter.Controls.Add(this.SSTab1, 0, 1);
			this.tblOuter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblOuter.Location = new System.Drawing.Point(10, 20);
			this.tblOuter.Margin = new System.Windows.Forms.Padding(0);
			this.tblOuter.Name = "tblOuter";
			this.tblOuter.RowCount = 3;
			this.tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblOuter.Size = new System.Drawing.Size(764, 532);
			this.tblOuter.TabIndex = 0;
			// 
			// tblBottom
			// 
			this.tblBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblBottom.AutoSize = true;
			this.tblBottom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblBottom.ColumnCount = 4;
			this.tblBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblBottom.Controls.Add(this.pnlWarning, 1, 0);
			this.tblBottom.Controls.Add(this.cmdCancel, 3, 0);
			this.tblBottom.Controls.Add(this.cmdOK, 2, 0);
			this.tblBottom.Controls.Add(this.chkActive, 0, 0);
			this.tblBottom.Location = new System.Drawing.Point(0, 503);
			this.tblBottom.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.tblBottom.Name = "tblBottom";
			this.tblBottom.RowCount = 1;
			this.tblBottom.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblBottom.Size = new System.Drawing.Size(764, 29);
			this.tblBottom.TabIndex = 2;
			// 
			// pnlWarning
			// 
			this.pnlWarning.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.pnlWarning.AutoSize = true;
			this.pnlWarning.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.pnlWarning.BackColor = System.Drawing.SystemColors.Info;
			this.pnlWarning.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlWarning.Controls.Add(this.Image1);
			this.pnlWarning.Controls.Add(this.lblBanner);
			this.pnlWarning.Location = new System.Drawing.Point(73, 3);
			this.pnlWarning.Name = "pnlWarning";
			this.pnlWarning.Size = new System.Drawing.Size(376, 23);
			this.pnlWarning.TabIndex = 1;
			// 
			// frmUserProperties
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.tblOuter);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(274, 101);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "frmUserProperties";
			this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "[User Properties]";
			this.Shown += new System.EventHandler(this.frmUserProperties_Shown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmUserProperties_KeyUp);
			this.SSTab1.ResumeLayout(false);
			this.SSTab1.PerformLayout();
			this._SSTab1_TabPage0.ResumeLayout(false);
			this._fra_0.ResumeLayout(false);
			this._fra_0.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this._SSTab1_TabPage1.ResumeLayout(false);
			this._fra_1.ResumeLayout(false);
			this._fra_1.PerformLayout();
			this.tblRightsPane.ResumeLayout(false);
			this.tblRightsPane.PerformLayout();
			this.tblRights.ResumeLayout(false);
			this.tblRights.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Image1)).EndInit();
			this.tblUser.ResumeLayout(false);
			this.tblUser.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.calcPwdAge)).EndInit();
			this.tblOuter.ResumeLayout(false);
			this.tblOuter.PerformLayout();
			this.tblBottom.ResumeLayout(false);
			this.tblBottom.PerformLayout();
			this.pnlWarning.ResumeLayout(false);
			this.pnlWarning.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Arrays

		private void InitializelblLegend()
		{
			lblLegend[1] = _lblLegend_1;
			lblLegend[0] = _lblLegend_0;
		}

		private void Initializefra()
		{
			fra[1] = _fra_1;
			fra[0] = _fra_0;
		}
		#endregion
		public System.Windows.Forms.ToolTip ToolTip1;
		public DG.Controls.DGButton cmdAdd;
		public DG.Controls.DGButton cmdRemove;
		public DG.Controls.CustomLists.CustomList lstNonMembers;
		public DG.Controls.CustomLists.CustomList lstMembers;
		public DG.Controls.DGLabel Label1;
		public DG.Controls.DGLabel Label2;
		private System.Windows.Forms.Panel _fra_0;
		private DG.Controls.DGTabControl.DGTabPage _SSTab1_TabPage0;
		public DG.Controls.DGButton cmdGetFromTemplate;
		public DG.Controls.DGCheckBox chkDenyDelete;
		public DG.Controls.DGCheckBox chkDenyEdit;
		public DG.Controls.DGCheckBox chkDenyCreate;
		public DG.Controls.DGCheckBox chkDenyView;
		public DG.Controls.DGCheckBox chkAllDeny;
		public DG.Controls.DGCheckBox chkAllRights;
		public DG.Controls.DGCheckBox chkView;
		public DG.Controls.DGCheckBox chkCreate;
		public DG.Controls.DGCheckBox chkEdit;
		public DG.Controls.DGCheckBox chkDelete;
		public DG.Controls.CustomLists.CustomList lstPermissions;
		public DG.Controls.DGLabel Label4;
		public DG.Controls.DGLabel Label3;
		private DG.Controls.DGLabel _lblLegend_1;
		private DG.Controls.DGLabel _lblLegend_0;
		private System.Windows.Forms.Panel _fra_1;
		private DG.Controls.DGTabControl.DGTabPage _SSTab1_TabPage1;
		public DG.Controls.DGTabControl SSTab1;
		public DG.Controls.DGCheckBox chkActive;
		public DG.Controls.DGTextbox txtConfirmPassword;
		public DG.Controls.DGButton cmdCancel;
		public DG.Controls.DGButton cmdOK;
		public DG.Controls.DGTextbox txtPassword;
		public DG.Controls.DGTextbox txtUserName;
		public DG.Controls.DGTextbox txtUserID;
		public DG.Controls.DGLabel lblEmployee;
		public System.Windows.Forms.PictureBox Image1;
		public DG.Controls.DGLabel lblBanner;
		public DG.Controls.DGLabel lblConfirmPassword;
		public DG.Controls.DGLabel lblPassword;
		public DG.Controls.DGLabel lblUserName;
		public DG.Controls.DGLabel lblUserID;
		public DG.Controls.DGComboBox cmbEmployee;
		private int SSTab1PreviousTab;
		public System.Windows.Forms.Panel[] fra = new System.Windows.Forms.Panel[2];
		private System.Windows.Forms.TableLayoutPanel tblUser;
		private System.Windows.Forms.TableLayoutPanel tblOuter;
		private System.Windows.Forms.TableLayoutPanel tblBottom;
		private System.Windows.Forms.Panel pnlWarning;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tblRightsPane;
		private System.Windows.Forms.TableLayoutPanel tblRights;
		public DG.Controls.DGLabel[] lblLegend = new DG.Controls.DGLabel[2];
		private DG.Controls.DGCalc calcPwdAge;
		private DG.Controls.DGCheckBox chkRequireStrongPwd;
		private DG.Controls.DGCheckBox chkRequirePwdChange;
		private DG.Controls.DGCheckBox chkPasswordAgeLimit;

	}
}
