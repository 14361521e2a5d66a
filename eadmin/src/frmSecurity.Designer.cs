namespace eadmin
{
    partial class frmSecurity
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ToolTip ToolTip1;
        public DG.Controls.DGButton cmdCopyUser;
        public DG.Controls.DGButton cmdImportUser;
        public DG.Controls.DGButton cmdAddUser;
        public DG.Controls.DGButton cmdEditUser;
        public DG.Controls.DGButton cmdDeleteUser;
        public DG.Controls.CustomLists.CustomList lstUsers;
        private DG.Controls.DGTabControl.DGTabPage _SSTab1_TabPage0;
        public DG.Controls.DGButton cmdImportGroup;
        public DG.Controls.DGButton cmdCopy;
        public DG.Controls.DGButton cmdAddGroup;
        public DG.Controls.DGButton cmdEditGroup;
        public DG.Controls.DGButton cmdDeleteGroup;
        public DG.Controls.CustomLists.CustomList lstGroups;
        private DG.Controls.DGTabControl.DGTabPage _SSTab1_TabPage1;
        public DG.Controls.DGButton cmdCopyTemplate;
        public DG.Controls.DGButton cmdDeleteTemplate;
        public DG.Controls.DGButton cmdEditTemplate;
        public DG.Controls.DGButton cmdAddTemplate;
        public DG.Controls.CustomLists.CustomList lstTemplates;
        private DG.Controls.DGTabControl.DGTabPage _SSTab1_TabPage2;
        public DG.Controls.DGTabControl SSTab1;
        public DG.Controls.DGButton cmdCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.CheckBox chkSystemRequireStrongPassword;

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSecurity));
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SSTab1 = new DG.Controls.DGTabControl();
            this._SSTab1_TabPage0 = new DG.Controls.DGTabControl.DGTabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lstUsers = new DG.Controls.CustomLists.CustomList();
            this.cmdAddUser = new DG.Controls.DGButton();
            this.cmdImportUser = new DG.Controls.DGButton();
            this.cmdEditUser = new DG.Controls.DGButton();
            this.cmdCopyUser = new DG.Controls.DGButton();
            this.cmdDeleteUser = new DG.Controls.DGButton();
            this._SSTab1_TabPage1 = new DG.Controls.DGTabControl.DGTabPage();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.lstGroups = new DG.Controls.CustomLists.CustomList();
            this.cmdAddGroup = new DG.Controls.DGButton();
            this.cmdImportGroup = new DG.Controls.DGButton();
            this.cmdEditGroup = new DG.Controls.DGButton();
            this.cmdCopy = new DG.Controls.DGButton();
            this.cmdDeleteGroup = new DG.Controls.DGButton();
            this._SSTab1_TabPage2 = new DG.Controls.DGTabControl.DGTabPage();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.lstTemplates = new DG.Controls.CustomLists.CustomList();
            this.cmdAddTemplate = new DG.Controls.DGButton();
            this.cmdEditTemplate = new DG.Controls.DGButton();
            this.cmdDeleteTemplate = new DG.Controls.DGButton();
            this.cmdCopyTemplate = new DG.Controls.DGButton();
            this.cmdCancel = new DG.Controls.DGButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chkSystemRequireStrongPassword = new System.Windows.Forms.CheckBox();
            this.SSTab1.SuspendLayout();
            this._SSTab1_TabPage0.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this._SSTab1_TabPage1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this._SSTab1_TabPage2.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // SSTab1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.SSTab1, 2);
            this.SSTab1.Controls.Add(this._SSTab1_TabPage0);
            this.SSTab1.Controls.Add(this._SSTab1_TabPage1);
            this.SSTab1.Controls.Add(this._SSTab1_TabPage2);
            this.SSTab1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SSTab1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SSTab1.ItemSize = new System.Drawing.Size(162, 18);
            this.SSTab1.Location = new System.Drawing.Point(0, 0);
            this.SSTab1.Margin = new System.Windows.Forms.Padding(0);
            this.SSTab1.Multiline = true;
            this.SSTab1.Name = "SSTab1";
            this.SSTab1.Size = new System.Drawing.Size(454, 396);
            this.SSTab1.TabIndex = 0;
            this.SSTab1.TabStop = true;
            this.SSTab1.SelectedIndexChanged += new System.EventHandler(this.SSTab1_SelectedIndexChanged);
            // 
            // _SSTab1_TabPage0
            // 
            this._SSTab1_TabPage0.Controls.Add(this.tableLayoutPanel2);
            this._SSTab1_TabPage0.Location = new System.Drawing.Point(5, 25);
            this._SSTab1_TabPage0.Margin = new System.Windows.Forms.Padding(0);
            this._SSTab1_TabPage0.Name = "_SSTab1_TabPage0";
            this._SSTab1_TabPage0.Padding = new System.Windows.Forms.Padding(5);
            this._SSTab1_TabPage0.RightToView = 0L;
            this._SSTab1_TabPage0.Size = new System.Drawing.Size(487, 385);
            this._SSTab1_TabPage0.TabIndex = 0;
            this._SSTab1_TabPage0.Text = "[Users]";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 6;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.lstUsers, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.cmdAddUser, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmdImportUser, 4, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmdEditUser, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmdCopyUser, 5, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmdDeleteUser, 3, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(434, 356);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // lstUsers
            // 
            this.lstUsers.AllowColumnReorder = true;
            this.lstUsers.AllowSorting = true;
            this.lstUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstUsers.BackColor = System.Drawing.SystemColors.Window;
            this.lstUsers.CheckBoxes = false;
            this.lstUsers.CheckColumnText = "";
            this.tableLayoutPanel2.SetColumnSpan(this.lstUsers, 6);
            this.lstUsers.EnableSorting = true;
            this.lstUsers.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstUsers.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstUsers.HideColumnHeaders = false;
            this.lstUsers.LinePad = 2;
            this.lstUsers.Location = new System.Drawing.Point(0, 0);
            this.lstUsers.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.lstUsers.MultiSelect = false;
            this.lstUsers.Name = "lstUsers";
            this.lstUsers.ReadOnly = false;
            this.lstUsers.RightToView = 0L;
            this.lstUsers.Size = new System.Drawing.Size(434, 330);
            this.lstUsers.Sorting = DG.Controls.CustomLists.enmSortDirection.None;
            this.lstUsers.SortKey = 0;
            this.lstUsers.TabIndex = 0;
            this.lstUsers.VirtualListSize = 0;
            this.lstUsers.SelectedIndexChanged += new System.EventHandler(this.lstUsers_SelectedIndexChanged);
            this.lstUsers.Click += new System.EventHandler(this.lstUsers_Click);
            this.lstUsers.DoubleClick += new System.EventHandler(this.lstUsers_DblClick);
            this.lstUsers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstUsers_KeyDown);
            // 
            // cmdAddUser
            // 
            this.cmdAddUser.AutoSize = true;
            this.cmdAddUser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdAddUser.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddUser.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddUser.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdAddUser.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddUser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddUser.Location = new System.Drawing.Point(57, 335);
            this.cmdAddUser.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdAddUser.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdAddUser.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdAddUser.Name = "cmdAddUser";
            this.cmdAddUser.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddUser.RightToView = 0L;
            this.cmdAddUser.Size = new System.Drawing.Size(70, 21);
            this.cmdAddUser.TabIndex = 1;
            this.cmdAddUser.Text = "[A&dd...]";
            this.cmdAddUser.UseVisualStyleBackColor = false;
            this.cmdAddUser.Click += new System.EventHandler(this.cmdAddUser_Click);
            // 
            // cmdImportUser
            // 
            this.cmdImportUser.AutoSize = true;
            this.cmdImportUser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdImportUser.BackColor = System.Drawing.SystemColors.Control;
            this.cmdImportUser.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdImportUser.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdImportUser.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdImportUser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdImportUser.Location = new System.Drawing.Point(285, 335);
            this.cmdImportUser.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdImportUser.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdImportUser.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdImportUser.Name = "cmdImportUser";
            this.cmdImportUser.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdImportUser.RightToView = 0L;
            this.cmdImportUser.Size = new System.Drawing.Size(73, 21);
            this.cmdImportUser.TabIndex = 4;
            this.cmdImportUser.Text = "[&Import...]";
            this.cmdImportUser.UseVisualStyleBackColor = false;
            this.cmdImportUser.Click += new System.EventHandler(this.cmdImportUser_Click);
            // 
            // cmdEditUser
            // 
            this.cmdEditUser.AutoSize = true;
            this.cmdEditUser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdEditUser.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditUser.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditUser.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdEditUser.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditUser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditUser.Location = new System.Drawing.Point(133, 335);
            this.cmdEditUser.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdEditUser.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdEditUser.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdEditUser.Name = "cmdEditUser";
            this.cmdEditUser.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditUser.RightToView = 0L;
            this.cmdEditUser.Size = new System.Drawing.Size(70, 21);
            this.cmdEditUser.TabIndex = 2;
            this.cmdEditUser.Text = "[&Edit...]";
            this.cmdEditUser.UseVisualStyleBackColor = false;
            this.cmdEditUser.Click += new System.EventHandler(this.cmdEditUser_Click);
            // 
            // cmdCopyUser
            // 
            this.cmdCopyUser.AutoSize = true;
            this.cmdCopyUser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdCopyUser.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopyUser.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopyUser.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdCopyUser.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopyUser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopyUser.Location = new System.Drawing.Point(364, 335);
            this.cmdCopyUser.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdCopyUser.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdCopyUser.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdCopyUser.Name = "cmdCopyUser";
            this.cmdCopyUser.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopyUser.RightToView = 0L;
            this.cmdCopyUser.Size = new System.Drawing.Size(70, 21);
            this.cmdCopyUser.TabIndex = 5;
            this.cmdCopyUser.Text = "[C&opy...]";
            this.cmdCopyUser.UseVisualStyleBackColor = false;
            this.cmdCopyUser.Click += new System.EventHandler(this.cmdCopyUser_Click);
            // 
            // cmdDeleteUser
            // 
            this.cmdDeleteUser.AutoSize = true;
            this.cmdDeleteUser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdDeleteUser.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteUser.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteUser.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdDeleteUser.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteUser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteUser.Location = new System.Drawing.Point(209, 335);
            this.cmdDeleteUser.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdDeleteUser.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdDeleteUser.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdDeleteUser.Name = "cmdDeleteUser";
            this.cmdDeleteUser.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteUser.RightToView = 0L;
            this.cmdDeleteUser.Size = new System.Drawing.Size(70, 21);
            this.cmdDeleteUser.TabIndex = 3;
            this.cmdDeleteUser.Text = "[De&lete]";
            this.cmdDeleteUser.UseVisualStyleBackColor = false;
            this.cmdDeleteUser.Click += new System.EventHandler(this.cmdDeleteUser_Click);
            // 
            // _SSTab1_TabPage1
            // 
            this._SSTab1_TabPage1.Controls.Add(this.tableLayoutPanel3);
            this._SSTab1_TabPage1.Location = new System.Drawing.Point(5, 25);
            this._SSTab1_TabPage1.Margin = new System.Windows.Forms.Padding(0);
            this._SSTab1_TabPage1.Name = "_SSTab1_TabPage1";
            this._SSTab1_TabPage1.Padding = new System.Windows.Forms.Padding(5);
            this._SSTab1_TabPage1.RightToView = 0L;
            this._SSTab1_TabPage1.Size = new System.Drawing.Size(487, 385);
            this._SSTab1_TabPage1.TabIndex = 1;
            this._SSTab1_TabPage1.Text = "[Groups]";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.ColumnCount = 6;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.lstGroups, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.cmdAddGroup, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.cmdImportGroup, 4, 1);
            this.tableLayoutPanel3.Controls.Add(this.cmdEditGroup, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.cmdCopy, 5, 1);
            this.tableLayoutPanel3.Controls.Add(this.cmdDeleteGroup, 3, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(434, 356);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // lstGroups
            // 
            this.lstGroups.AllowColumnReorder = true;
            this.lstGroups.AllowSorting = true;
            this.lstGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstGroups.BackColor = System.Drawing.SystemColors.Window;
            this.lstGroups.CheckBoxes = false;
            this.lstGroups.CheckColumnText = "";
            this.tableLayoutPanel3.SetColumnSpan(this.lstGroups, 6);
            this.lstGroups.EnableSorting = true;
            this.lstGroups.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstGroups.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstGroups.HideColumnHeaders = false;
            this.lstGroups.LinePad = 2;
            this.lstGroups.Location = new System.Drawing.Point(0, 0);
            this.lstGroups.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.lstGroups.MultiSelect = false;
            this.lstGroups.Name = "lstGroups";
            this.lstGroups.ReadOnly = false;
            this.lstGroups.RightToView = 0L;
            this.lstGroups.Size = new System.Drawing.Size(434, 330);
            this.lstGroups.Sorting = DG.Controls.CustomLists.enmSortDirection.None;
            this.lstGroups.SortKey = 0;
            this.lstGroups.TabIndex = 0;
            this.lstGroups.VirtualListSize = 0;
            this.lstGroups.SelectedIndexChanged += new System.EventHandler(this.lstGroups_SelectedIndexChanged);
            this.lstGroups.Click += new System.EventHandler(this.lstGroups_Click);
            this.lstGroups.DoubleClick += new System.EventHandler(this.lstGroups_DblClick);
            this.lstGroups.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstGroups_KeyDown);
            // 
            // cmdAddGroup
            // 
            this.cmdAddGroup.AutoSize = true;
            this.cmdAddGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdAddGroup.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddGroup.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdAddGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddGroup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddGroup.Location = new System.Drawing.Point(57, 335);
            this.cmdAddGroup.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdAddGroup.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdAddGroup.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdAddGroup.Name = "cmdAddGroup";
            this.cmdAddGroup.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddGroup.RightToView = 0L;
            this.cmdAddGroup.Size = new System.Drawing.Size(70, 21);
            this.cmdAddGroup.TabIndex = 1;
            this.cmdAddGroup.Text = "[A&dd...]";
            this.cmdAddGroup.UseVisualStyleBackColor = false;
            this.cmdAddGroup.Click += new System.EventHandler(this.cmdAddGroup_Click);
            // 
            // cmdImportGroup
            // 
            this.cmdImportGroup.AutoSize = true;
            this.cmdImportGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdImportGroup.BackColor = System.Drawing.SystemColors.Control;
            this.cmdImportGroup.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdImportGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdImportGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdImportGroup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdImportGroup.Location = new System.Drawing.Point(285, 335);
            this.cmdImportGroup.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdImportGroup.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdImportGroup.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdImportGroup.Name = "cmdImportGroup";
            this.cmdImportGroup.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdImportGroup.RightToView = 0L;
            this.cmdImportGroup.Size = new System.Drawing.Size(73, 21);
            this.cmdImportGroup.TabIndex = 4;
            this.cmdImportGroup.Text = "[&Import...]";
            this.cmdImportGroup.UseVisualStyleBackColor = false;
            this.cmdImportGroup.Click += new System.EventHandler(this.cmdImportGroup_Click);
            // 
            // cmdEditGroup
            // 
            this.cmdEditGroup.AutoSize = true;
            this.cmdEditGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdEditGroup.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditGroup.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdEditGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditGroup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditGroup.Location = new System.Drawing.Point(133, 335);
            this.cmdEditGroup.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdEditGroup.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdEditGroup.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdEditGroup.Name = "cmdEditGroup";
            this.cmdEditGroup.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditGroup.RightToView = 0L;
            this.cmdEditGroup.Size = new System.Drawing.Size(70, 21);
            this.cmdEditGroup.TabIndex = 2;
            this.cmdEditGroup.Text = "[&Edit...]";
            this.cmdEditGroup.UseVisualStyleBackColor = false;
            this.cmdEditGroup.Click += new System.EventHandler(this.cmdEditGroup_Click);
            // 
            // cmdCopy
            // 
            this.cmdCopy.AutoSize = true;
            this.cmdCopy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdCopy.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopy.Location = new System.Drawing.Point(364, 335);
            this.cmdCopy.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdCopy.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdCopy.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopy.RightToView = 0L;
            this.cmdCopy.Size = new System.Drawing.Size(70, 21);
            this.cmdCopy.TabIndex = 5;
            this.cmdCopy.Text = "[C&opy...]";
            this.cmdCopy.UseVisualStyleBackColor = false;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdDeleteGroup
            // 
            this.cmdDeleteGroup.AutoSize = true;
            this.cmdDeleteGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdDeleteGroup.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteGroup.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdDeleteGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteGroup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteGroup.Location = new System.Drawing.Point(209, 335);
            this.cmdDeleteGroup.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdDeleteGroup.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdDeleteGroup.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdDeleteGroup.Name = "cmdDeleteGroup";
            this.cmdDeleteGroup.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteGroup.RightToView = 0L;
            this.cmdDeleteGroup.Size = new System.Drawing.Size(70, 21);
            this.cmdDeleteGroup.TabIndex = 3;
            this.cmdDeleteGroup.Text = "[De&lete]";
            this.cmdDeleteGroup.UseVisualStyleBackColor = false;
            this.cmdDeleteGroup.Click += new System.EventHandler(this.cmdDeleteGroup_Click);
            // 
            // _SSTab1_TabPage2
            // 
            this._SSTab1_TabPage2.Controls.Add(this.tableLayoutPanel4);
            this._SSTab1_TabPage2.Location = new System.Drawing.Point(5, 25);
            this._SSTab1_TabPage2.Margin = new System.Windows.Forms.Padding(0);
            this._SSTab1_TabPage2.Name = "_SSTab1_TabPage2";
            this._SSTab1_TabPage2.Padding = new System.Windows.Forms.Padding(5);
            this._SSTab1_TabPage2.RightToView = 0L;
            this._SSTab1_TabPage2.Size = new System.Drawing.Size(487, 385);
            this._SSTab1_TabPage2.TabIndex = 2;
            this._SSTab1_TabPage2.Text = "[System Templates]";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.ColumnCount = 5;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.lstTemplates, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.cmdAddTemplate, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.cmdEditTemplate, 2, 1);
            this.tableLayoutPanel4.Controls.Add(this.cmdDeleteTemplate, 3, 1);
            this.tableLayoutPanel4.Controls.Add(this.cmdCopyTemplate, 4, 1);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.Size = new System.Drawing.Size(434, 356);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // lstTemplates
            // 
            this.lstTemplates.AllowColumnReorder = true;
            this.lstTemplates.AllowSorting = true;
            this.lstTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstTemplates.BackColor = System.Drawing.SystemColors.Window;
            this.lstTemplates.CheckBoxes = false;
            this.lstTemplates.CheckColumnText = "";
            this.tableLayoutPanel4.SetColumnSpan(this.lstTemplates, 5);
            this.lstTemplates.EnableSorting = true;
            this.lstTemplates.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstTemplates.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstTemplates.HideColumnHeaders = false;
            this.lstTemplates.LinePad = 2;
            this.lstTemplates.Location = new System.Drawing.Point(0, 0);
            this.lstTemplates.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.lstTemplates.MultiSelect = false;
            this.lstTemplates.Name = "lstTemplates";
            this.lstTemplates.ReadOnly = false;
            this.lstTemplates.RightToView = 0L;
            this.lstTemplates.Size = new System.Drawing.Size(434, 330);
            this.lstTemplates.Sorting = DG.Controls.CustomLists.enmSortDirection.None;
            this.lstTemplates.SortKey = 0;
            this.lstTemplates.TabIndex = 0;
            this.lstTemplates.VirtualListSize = 0;
            this.lstTemplates.SelectedIndexChanged += new System.EventHandler(this.lstTemplates_SelectedIndexChanged);
            this.lstTemplates.Click += new System.EventHandler(this.lstTemplates_Click);
            this.lstTemplates.DoubleClick += new System.EventHandler(this.lstTemplates_DblClick);
            this.lstTemplates.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstTemplates_KeyDown);
            // 
            // cmdAddTemplate
            // 
            this.cmdAddTemplate.AutoSize = true;
            this.cmdAddTemplate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdAddTemplate.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddTemplate.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdAddTemplate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddTemplate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddTemplate.Location = new System.Drawing.Point(136, 335);
            this.cmdAddTemplate.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdAddTemplate.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdAddTemplate.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdAddTemplate.Name = "cmdAddTemplate";
            this.cmdAddTemplate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddTemplate.RightToView = 0L;
            this.cmdAddTemplate.Size = new System.Drawing.Size(70, 21);
            this.cmdAddTemplate.TabIndex = 1;
            this.cmdAddTemplate.Text = "[A&dd...]";
            this.cmdAddTemplate.UseVisualStyleBackColor = false;
            this.cmdAddTemplate.Click += new System.EventHandler(this.cmdAddTemplate_Click);
            // 
            // cmdEditTemplate
            // 
            this.cmdEditTemplate.AutoSize = true;
            this.cmdEditTemplate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdEditTemplate.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditTemplate.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdEditTemplate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditTemplate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditTemplate.Location = new System.Drawing.Point(212, 335);
            this.cmdEditTemplate.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdEditTemplate.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdEditTemplate.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdEditTemplate.Name = "cmdEditTemplate";
            this.cmdEditTemplate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditTemplate.RightToView = 0L;
            this.cmdEditTemplate.Size = new System.Drawing.Size(70, 21);
            this.cmdEditTemplate.TabIndex = 2;
            this.cmdEditTemplate.Text = "[&Edit...]";
            this.cmdEditTemplate.UseVisualStyleBackColor = false;
            this.cmdEditTemplate.Click += new System.EventHandler(this.cmdEditTemplate_Click);
            // 
            // cmdDeleteTemplate
            // 
            this.cmdDeleteTemplate.AutoSize = true;
            this.cmdDeleteTemplate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdDeleteTemplate.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteTemplate.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdDeleteTemplate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteTemplate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteTemplate.Location = new System.Drawing.Point(288, 335);
            this.cmdDeleteTemplate.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdDeleteTemplate.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdDeleteTemplate.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdDeleteTemplate.Name = "cmdDeleteTemplate";
            this.cmdDeleteTemplate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteTemplate.RightToView = 0L;
            this.cmdDeleteTemplate.Size = new System.Drawing.Size(70, 21);
            this.cmdDeleteTemplate.TabIndex = 3;
            this.cmdDeleteTemplate.Text = "[De&lete]";
            this.cmdDeleteTemplate.UseVisualStyleBackColor = false;
            this.cmdDeleteTemplate.Click += new System.EventHandler(this.cmdDeleteTemplate_Click);
            // 
            // cmdCopyTemplate
            // 
            this.cmdCopyTemplate.AutoSize = true;
            this.cmdCopyTemplate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdCopyTemplate.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopyTemplate.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopyTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdCopyTemplate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopyTemplate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopyTemplate.Location = new System.Drawing.Point(364, 335);
            this.cmdCopyTemplate.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdCopyTemplate.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdCopyTemplate.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdCopyTemplate.Name = "cmdCopyTemplate";
            this.cmdCopyTemplate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopyTemplate.RightToView = 0L;
            this.cmdCopyTemplate.Size = new System.Drawing.Size(70, 21);
            this.cmdCopyTemplate.TabIndex = 4;
            this.cmdCopyTemplate.Text = "[C&opy...]";
            this.cmdCopyTemplate.UseVisualStyleBackColor = false;
            this.cmdCopyTemplate.Click += new System.EventHandler(this.cmdCopyTemplate_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.CausesValidation = false;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(379, 411);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 15, 0, 0);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.RightToView = 0L;
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "[&Close]";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.SSTab1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkSystemRequireStrongPassword, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(454, 434);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // chkSystemRequireStrongPassword
            // 
            this.chkSystemRequireStrongPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkSystemRequireStrongPassword.AutoSize = true;
            this.chkSystemRequireStrongPassword.Location = new System.Drawing.Point(3, 414);
            this.chkSystemRequireStrongPassword.Name = "chkSystemRequireStrongPassword";
            this.chkSystemRequireStrongPassword.Size = new System.Drawing.Size(213, 17);
            this.chkSystemRequireStrongPassword.TabIndex = 2;
            this.chkSystemRequireStrongPassword.Text = "[Require strong password for all users]";
            this.chkSystemRequireStrongPassword.UseVisualStyleBackColor = true;
            this.chkSystemRequireStrongPassword.CheckedChanged += new System.EventHandler(this.chkSystemRequireStrongPassword_CheckedChanged);
            // 
            // frmSecurity
            // 
            this.AcceptButton = this.cmdCancel;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(474, 464);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(128, 129);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(490, 400);
            this.Name = "frmSecurity";
            this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "[Security]";
            this.Load += new System.EventHandler(this.frmSecurity_Load);
            this.Shown += new System.EventHandler(this.frmSecurity_Shown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSecurity_KeyUp);
            this.SSTab1.ResumeLayout(false);
            this.SSTab1.PerformLayout();
            this._SSTab1_TabPage0.ResumeLayout(false);
            this._SSTab1_TabPage0.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this._SSTab1_TabPage1.ResumeLayout(false);
            this._SSTab1_TabPage1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this._SSTab1_TabPage2.ResumeLayout(false);
            this._SSTab1_TabPage2.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
