using System.Windows.Forms;
using DG.Utils.UI;
using static DG.Utils.Consts;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.Resources;

namespace eadmin
{
    partial class frmGroupProperties : DGFormBase
    {

        DialogOpenMode _enmOpenMode = DialogOpenMode.dlgModeNone;
        
        #region Windows Form Designer generated code
	public System.Windows.Forms.Panel[] fra = new System.Windows.Forms.Panel[3];
	public DG.Controls.DGLabel lblDescription;
	public DG.Controls.DGLabel lblGroupID;
	public DG.Controls.DGCheckBox chkAllRights;
	public System.Windows.Forms.ToolTip ToolTip1;
	public DG.Controls.DGTextbox txtGroupID;
	public DG.Controls.DGButton cmdGetFromTemplate;
	public DG.Controls.DGButton cmdRemove;
	public DG.Controls.DGButton cmdAdd;
	public DG.Controls.DGCheckBox chkDelete;
	public DG.Controls.DGCheckBox chkActive;
	public DG.Controls.DGCheckBox chkCreate;
	public DG.Controls.DGLabel Label3;
	public DG.Controls.DGCheckBox chkView;
	public DG.Controls.DGCheckBox chkEdit;
	public DG.Controls.DGButton cmdCancel;
    private TableLayoutPanel tblBottom;
    private Panel pnlWarning;
    public PictureBox Image1;
    public DG.Controls.DGLabel lblBanner;
	public DG.Controls.DGButton cmdOK;
	TableLayoutPanel tblUser;
	public DG.Controls.DGTextbox txtDescription;
	private TableLayoutPanel tblRightsPane;
	private TableLayoutPanel tblRights;
	public DG.Controls.CustomLists.CustomList lstPermissions;
	public DG.Controls.DGTabControl SSTab1;
	private DG.Controls.DGTabControl.DGTabPage _SSTab1_TabPage0;
	private Panel _fra_0;
	private TableLayoutPanel tableLayoutPanel1;
	public DG.Controls.DGLabel Label1;
	public DG.Controls.DGLabel Label2;
	public DG.Controls.CustomLists.CustomList lstMembers;
	public DG.Controls.CustomLists.CustomList lstNonMembers;
    private DG.Controls.DGTabControl.DGTabPage _SSTab1_TabPage1;
    private Panel _fra_1;
    private DG.Controls.DGTabControl.DGTabPage _SSTab1_TabPage2;
    private Panel _fra_2;
    private TableLayoutPanel tableLayoutPanel2;
    private DG.Controls.DGPanel pnlGroupID;
	private DG.Controls.DGLabel lblGroupIDValue;
	private TableLayoutPanel tableLayoutPanel3;
	public DG.Controls.CustomLists.CustomList lstDialogs;
	private System.Windows.Forms.Label lblDialogs;
	public DG.Controls.DGButton cmdEditDialog;

        public frmGroupProperties()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
            Localize();

            //Add any initialization after the InitializeComponent() call
            SSTab1PreviousTab = SSTab1.SelectedIndex;
            Initializefra();
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGroupProperties));
			
			this.lblDescription = new DG.Controls.DGLabel();
			this.lblGroupID = new DG.Controls.DGLabel();
			this.chkAllRights = new DG.Controls.DGCheckBox();
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.txtGroupID = new DG.Controls.DGTextbox();
			this.cmdGetFromTemplate = new DG.Controls.DGButton();
			this.cmdRemove = new DG.Controls.DGButton();
			this.cmdAdd = new DG.Controls.DGButton();
			this.chkDelete = new DG.Controls.DGCheckBox();
			this.chkActive = new DG.Controls.DGCheckBox();
			this.chkCreate = new DG.Controls.DGCheckBox();
			this.Label3 = new DG.Controls.DGLabel();
			this.chkView = new DG.Controls.DGCheckBox();
			this.chkEdit = new DG.Controls.DGCheckBox();
			this.cmdCancel = new DG.Controls.DGButton();
            this.tblBottom = new TableLayoutPanel();
            this.pnlWarning = new Panel();
            this.Image1 = new PictureBox();
            this.lblBanner = new DG.Controls.DGLabel();
			this.cmdOK = new DG.Controls.DGButton();
			this.tblUser = new System.Windows.Forms.TableLayoutPanel();
			this.txtDescription = new DG.Controls.DGTextbox();
			this.pnlGroupID = new DG.Controls.DGPanel();
			this.lblGroupIDValue = new DG.Controls.DGLabel();
			this.tblRights = new System.Windows.Forms.TableLayoutPanel();
			this.tblRightsPane = new System.Windows.Forms.TableLayoutPanel();
			this.lstPermissions = new DG.Controls.CustomLists.CustomList();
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
			this._SSTab1_TabPage2 = new DG.Controls.DGTabControl.DGTabPage();
			this._fra_2 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.lstDialogs = new DG.Controls.CustomLists.CustomList();
			this.lblDialogs = new System.Windows.Forms.Label();
			this.cmdEditDialog = new DG.Controls.DGButton();
			this.tableLayoutPanel2 = new TableLayoutPanel();
            this.tblBottom.SuspendLayout();
            this.pnlWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Image1)).BeginInit();
            this.tblUser.SuspendLayout();
            this.pnlGroupID.SuspendLayout();
            this.tblRights.SuspendLayout();
            this.tblRightsPane.SuspendLayout();
            this.SSTab1.SuspendLayout();
            this._SSTab1_TabPage0.SuspendLayout();
            this._fra_0.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this._SSTab1_TabPage1.SuspendLayout();
            this._fra_1.SuspendLayout();
            this._SSTab1_TabPage2.SuspendLayout();
            this._fra_2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.BackColor = System.Drawing.Color.Transparent;
			this.lblDescription.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDescription.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDescription.Location = new System.Drawing.Point(0, 25);
			this.lblDescription.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblDescription.Required = true;
			this.lblDescription.ReserveSpace = true;
			this.lblDescription.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblDescription.RightToModify = 0;
			this.lblDescription.RightToView = 0;
			this.lblDescription.Size = new System.Drawing.Size(84, 17);
			this.lblDescription.TabIndex = 2;
			this.lblDescription.Text = "[Description:]";
			this.lblDescription.WordWrapWidth = 0;
			// 
			// lblGroupID
			// 
			this.lblGroupID.AutoSize = true;
			this.lblGroupID.BackColor = System.Drawing.Color.Transparent;
			this.lblGroupID.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblGroupID.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGroupID.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblGroupID.Location = new System.Drawing.Point(0, 2);
			this.lblGroupID.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblGroupID.Name = "lblGroupID";
			this.lblGroupID.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblGroupID.Required = true;
			this.lblGroupID.ReserveSpace = true;
			this.lblGroupID.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblGroupID.RightToModify = 0;
			this.lblGroupID.RightToView = 0;
			this.lblGroupID.Size = new System.Drawing.Size(71, 17);
			this.lblGroupID.TabIndex = 0;
			this.lblGroupID.Text = "[&GroupID:]";
			this.lblGroupID.WordWrapWidth = 0;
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
			// txtGroupID
			// 
			this.txtGroupID.AcceptsReturn = true;
			this.txtGroupID.BackColor = System.Drawing.SystemColors.Window;
			this.txtGroupID.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtGroupID.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtGroupID.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtGroupID.Location = new System.Drawing.Point(0, 0);
			this.txtGroupID.Margin = new System.Windows.Forms.Padding(0);
			this.txtGroupID.MaxLength = 8;
			this.txtGroupID.Name = "txtGroupID";
			this.txtGroupID.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtGroupID.RightToModify = 0;
			this.txtGroupID.RightToView = 0;
			this.txtGroupID.Size = new System.Drawing.Size(297, 21);
			this.txtGroupID.TabIndex = 0;
			this.ToolTip1.SetToolTip(this.txtGroupID, "[* Required Field]");
			this.txtGroupID.Enter += new System.EventHandler(this.txtGroupID_Enter);
			// 
			// cmdGetFromTemplate
			// 
			this.cmdGetFromTemplate.BackColor = System.Drawing.SystemColors.Control;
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
			this.cmdGetFromTemplate.Size = new System.Drawing.Size(70, 21);
			this.cmdGetFromTemplate.TabIndex = 6;
			this.cmdGetFromTemplate.Text = "[Template...]";
			this.ToolTip1.SetToolTip(this.cmdGetFromTemplate, "[Get rights from system template]");
			this.cmdGetFromTemplate.UseVisualStyleBackColor = false;
			this.cmdGetFromTemplate.Click += new System.EventHandler(this.cmdGetFromTemplate_Click);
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
			this.cmdRemove.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTip1.SetToolTip(this.cmdRemove, "[Remove user from group]");
			this.cmdRemove.UseVisualStyleBackColor = false;
			this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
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
			this.cmdAdd.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTip1.SetToolTip(this.cmdAdd, "[Add user to group]");
			this.cmdAdd.UseVisualStyleBackColor = false;
			this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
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
			this.chkActive.Location = new System.Drawing.Point(3, 3);
			this.chkActive.Name = "chkActive";
			this.chkActive.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkActive.RightToModify = 0;
			this.chkActive.RightToView = 0;
			this.chkActive.Size = new System.Drawing.Size(64, 17);
			this.chkActive.TabIndex = 0;
			this.chkActive.Text = "[Acti&ve]";
			this.chkActive.UseVisualStyleBackColor = false;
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
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(689, 0);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.RightToView = 0;
			this.cmdCancel.Size = new System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// tblBottom
			// 
			this.tblBottom.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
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
			this.tblBottom.Location = new System.Drawing.Point(0, 511);
			this.tblBottom.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.tblBottom.Name = "tblBottom";
			this.tblBottom.RowCount = 1;
			this.tblBottom.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblBottom.Size = new System.Drawing.Size(764, 23);
			this.tblBottom.TabIndex = 2;
			// 
			// pnlWarning
			// 
			this.pnlWarning.AutoSize = true;
			this.pnlWarning.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.pnlWarning.BackColor = System.Drawing.SystemColors.Info;
			this.pnlWarning.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlWarning.Controls.Add(this.Image1);
			this.pnlWarning.Controls.Add(this.lblBanner);
			this.pnlWarning.Location = new System.Drawing.Point(70, 0);
			this.pnlWarning.Margin = new System.Windows.Forms.Padding(0);
			this.pnlWarning.Name = "pnlWarning";
			this.pnlWarning.Size = new System.Drawing.Size(381, 23);
			this.pnlWarning.TabIndex = 1;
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
			this.lblBanner.BackColor = System.Drawing.SystemColors.Info;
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
			this.lblBanner.Size = new System.Drawing.Size(351, 17);
			this.lblBanner.TabIndex = 0;
			this.lblBanner.Text = "[The users must be disconnected before new settings will take effect.]";
			this.lblBanner.WordWrapWidth = 0;
			// 
			// cmdOK
			// 
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(608, 0);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.RightToView = 0;
			this.cmdOK.Size = new System.Drawing.Size(75, 23);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "[OK]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// tblUser
			// 
			this.tblUser.AutoSize = true;
            this.tblUser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblUser.ColumnCount = 3;
			this.tblUser.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblUser.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tblUser.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblUser.Controls.Add(this.lblGroupID, 0, 0);
			this.tblUser.Controls.Add(this.lblDescription, 0, 1);
			this.tblUser.Controls.Add(this.txtDescription, 2, 1);
			this.tblUser.Controls.Add(this.pnlGroupID, 2, 0);
			this.tblUser.Location = new System.Drawing.Point(0, 0);
			this.tblUser.Margin = new System.Windows.Forms.Padding(0);
			this.tblUser.Name = "tblUser";
			this.tblUser.RowCount = 3;
			this.tblUser.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tblUser.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tblUser.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tblUser.Size = new System.Drawing.Size(391, 56);
			this.tblUser.TabIndex = 0;
			// 
			// txtDescription
			// 
			this.txtDescription.AcceptsReturn = true;
			this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
			this.txtDescription.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDescription.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtDescription.Location = new System.Drawing.Point(94, 23);
			this.txtDescription.Margin = new System.Windows.Forms.Padding(0);
			this.txtDescription.MaxLength = 80;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtDescription.RightToModify = 0;
			this.txtDescription.RightToView = 0;
			this.txtDescription.Size = new System.Drawing.Size(297, 21);
			this.txtDescription.TabIndex = 3;
			this.txtDescription.Enter += new System.EventHandler(this.txtDescription_Enter);
			// 
			// pnlGroupID
			// 
			this.pnlGroupID.Controls.Add(this.txtGroupID);
			this.pnlGroupID.Controls.Add(this.lblGroupIDValue);
			this.pnlGroupID.ForwardMouseEvents = false;
			this.pnlGroupID.Location = new System.Drawing.Point(94, 0);
			this.pnlGroupID.MaintainSpace = false;
			this.pnlGroupID.Margin = new System.Windows.Forms.Padding(0);
			this.pnlGroupID.Name = "pnlGroupID";
			this.pnlGroupID.Size = new System.Drawing.Size(297, 21);
			this.pnlGroupID.TabIndex = 1;
			// 
			// lblGroupIDValue
			// 
			this.lblGroupIDValue.AutoSize = true;
			this.lblGroupIDValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGroupIDValue.Location = new System.Drawing.Point(0, 0);
			this.lblGroupIDValue.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblGroupIDValue.Name = "lblGroupIDValue";
			this.lblGroupIDValue.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblGroupIDValue.Required = false;
			this.lblGroupIDValue.ReserveSpace = false;
			this.lblGroupIDValue.RightToModify = 0;
			this.lblGroupIDValue.RightToView = 0;
			this.lblGroupIDValue.Size = new System.Drawing.Size(101, 17);
			this.lblGroupIDValue.TabIndex = 1;
			this.lblGroupIDValue.Text = "[GroupIDValue]";
			this.lblGroupIDValue.WordWrapWidth = 0;
			// 
			// tblRights
			// 
			this.tblRights.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.tblRights.AutoSize = true;
            this.tblRights.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblRights.ColumnCount = 1;
			this.tblRights.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblRights.Controls.Add(this.Label3, 0, 0);
			this.tblRights.Controls.Add(this.cmdGetFromTemplate, 0, 6);
			this.tblRights.Controls.Add(this.chkView, 0, 1);
			this.tblRights.Controls.Add(this.chkEdit, 0, 2);
			this.tblRights.Controls.Add(this.chkCreate, 0, 3);
			this.tblRights.Controls.Add(this.chkAllRights, 0, 5);
			this.tblRights.Controls.Add(this.chkDelete, 0, 4);
			this.tblRights.Location = new System.Drawing.Point(600, 9);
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
			this.tblRights.Size = new System.Drawing.Size(141, 168);
			this.tblRights.TabIndex = 40;
			// 
			// tblRightsPane
			// 
			this.tblRightsPane.AutoSize = true;
            this.tblRightsPane.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblRightsPane.ColumnCount = 3;
			this.tblRightsPane.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
			this.tblRightsPane.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tblRightsPane.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tblRightsPane.Controls.Add(this.tblRights, 2, 0);
			this.tblRightsPane.Controls.Add(this.lstPermissions, 0, 0);
			this.tblRightsPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblRightsPane.Location = new System.Drawing.Point(0, 0);
			this.tblRightsPane.Margin = new System.Windows.Forms.Padding(0);
			this.tblRightsPane.Name = "tblRightsPane";
			this.tblRightsPane.RowCount = 1;
			this.tblRightsPane.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblRightsPane.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 400F));
			this.tblRightsPane.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 400F));
			this.tblRightsPane.Size = new System.Drawing.Size(744, 400);
			this.tblRightsPane.TabIndex = 0;
			// 
			// lstPermissions
			// 
			this.lstPermissions.AllowColumnReorder = true;
			this.lstPermissions.AllowSorting = true;
			this.lstPermissions.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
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
			this.lstPermissions.Size = new System.Drawing.Size(587, 400);
			this.lstPermissions.Sorting = DG.Controls.CustomLists.enmSortDirection.sortNone;
			this.lstPermissions.SortKey = 0;
			this.lstPermissions.TabIndex = 0;
			this.lstPermissions.VirtualListSize = 0;
			this.lstPermissions.SelectedIndexChanged += new System.EventHandler(this.lstPermissions_SelectedIndexChanged);
			this.lstPermissions.Click += new System.EventHandler(this.lstPermissions_Click);
			// 
			// SSTab1
			// 
			this.SSTab1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
			this.SSTab1.Controls.Add(this._SSTab1_TabPage0);
			this.SSTab1.Controls.Add(this._SSTab1_TabPage1);
			this.SSTab1.Controls.Add(this._SSTab1_TabPage2);
			this.SSTab1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SSTab1.ItemSize = new System.Drawing.Size(292, 18);
			this.SSTab1.Location = new System.Drawing.Point(0, 56);
			this.SSTab1.Margin = new System.Windows.Forms.Padding(0);
			this.SSTab1.Multiline = true;
			this.SSTab1.Name = "SSTab1";
			this.SSTab1.Size = new System.Drawing.Size(764, 440);
			this.SSTab1.TabIndex = 1;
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
			this._SSTab1_TabPage0.Text = "[Users]";
			// 
			// _fra_0
			// 
			this._fra_0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this._fra_0.Controls.Add(this.tableLayoutPanel1);
			this._fra_0.Cursor = System.Windows.Forms.Cursors.Default;
			this._fra_0.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fra_0.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._fra_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this._fra_0.Location = new System.Drawing.Point(5, 5);
			this._fra_0.Name = "_fra_0";
			this._fra_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._fra_0.Size = new System.Drawing.Size(744, 400);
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
			this.tableLayoutPanel1.Size = new System.Drawing.Size(744, 400);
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
			this.Label1.Size = new System.Drawing.Size(114, 17);
			this.Label1.TabIndex = 0;
			this.Label1.Text = "[Users in this group:]";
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
			this.Label2.Size = new System.Drawing.Size(133, 17);
			this.Label2.TabIndex = 4;
			this.Label2.Text = "[Users not in this group:]";
			this.Label2.WordWrapWidth = 0;
			// 
			// lstMembers
			// 
			this.lstMembers.AllowColumnReorder = true;
			this.lstMembers.AllowSorting = true;
			this.lstMembers.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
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
			this.lstMembers.Size = new System.Drawing.Size(344, 383);
			this.lstMembers.Sorting = DG.Controls.CustomLists.enmSortDirection.sortNone;
			this.lstMembers.SortKey = 0;
			this.lstMembers.TabIndex = 1;
			this.lstMembers.VirtualListSize = 0;
			this.lstMembers.DoubleClick += new System.EventHandler(this.lstMembers_DblClick);
			// 
			// lstNonMembers
			// 
			this.lstNonMembers.AllowColumnReorder = true;
			this.lstNonMembers.AllowSorting = true;
			this.lstNonMembers.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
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
			this.lstNonMembers.Size = new System.Drawing.Size(344, 383);
			this.lstNonMembers.Sorting = DG.Controls.CustomLists.enmSortDirection.sortNone;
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
			this._SSTab1_TabPage1.Size = new System.Drawing.Size(608, 259);
			this._SSTab1_TabPage1.TabIndex = 1;
			this._SSTab1_TabPage1.Text = "[Permissions]";
			// 
			// _fra_1
			// 
			this._fra_1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this._fra_1.Controls.Add(this.tblRightsPane);
			this._fra_1.Cursor = System.Windows.Forms.Cursors.Default;
			this._fra_1.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fra_1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._fra_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this._fra_1.Location = new System.Drawing.Point(5, 5);
			this._fra_1.Name = "_fra_1";
			this._fra_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._fra_1.Size = new System.Drawing.Size(744, 400);
			this._fra_1.TabIndex = 23;
			this._fra_1.Text = "[Permissions]";
			// 
			// _SSTab1_TabPage2
			// 
			this._SSTab1_TabPage2.Controls.Add(this._fra_2);
			this._SSTab1_TabPage2.Location = new System.Drawing.Point(5, 25);
			this._SSTab1_TabPage2.Name = "_SSTab1_TabPage2";
			this._SSTab1_TabPage2.Padding = new System.Windows.Forms.Padding(5);
			this._SSTab1_TabPage2.RightToView = 0;
			this._SSTab1_TabPage2.Size = new System.Drawing.Size(0, 0);
			this._SSTab1_TabPage2.TabIndex = 0;
			this._SSTab1_TabPage2.Text = "[Dialogs]";
			// 
			// _fra_2
			// 
			this._fra_2.BackColor = System.Drawing.Color.MistyRose;
			this._fra_2.Controls.Add(this.tableLayoutPanel3);
			this._fra_2.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fra_2.Location = new System.Drawing.Point(5, 5);
			this._fra_2.Name = "_fra_2";
			this._fra_2.Size = new System.Drawing.Size(744, 400);
			this._fra_2.TabIndex = 0;
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 1;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this.lstDialogs, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.lblDialogs, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.cmdEditDialog, 0, 2);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 3;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(744, 400);
			this.tableLayoutPanel3.TabIndex = 0;
			// 
			// lstDialogs
			// 
			this.lstDialogs.AllowColumnReorder = true;
			this.lstDialogs.AllowSorting = true;
			this.lstDialogs.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
			this.lstDialogs.BackColor = System.Drawing.SystemColors.Window;
			this.lstDialogs.CheckBoxes = false;
			this.lstDialogs.CheckColumnText = "";
			this.lstDialogs.EnableSorting = true;
			this.lstDialogs.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstDialogs.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstDialogs.HideColumnHeaders = false;
			this.lstDialogs.LinePad = 2;
			this.lstDialogs.Location = new System.Drawing.Point(0, 20);
			this.lstDialogs.Margin = new System.Windows.Forms.Padding(0);
			this.lstDialogs.MultiSelect = false;
			this.lstDialogs.Name = "lstDialogs";
			this.lstDialogs.ReadOnly = false;
			this.lstDialogs.RightToView = 0;
			this.lstDialogs.Size = new System.Drawing.Size(744, 351);
			this.lstDialogs.Sorting = DG.Controls.CustomLists.enmSortDirection.sortNone;
			this.lstDialogs.SortKey = 0;
			this.lstDialogs.TabIndex = 4;
			this.lstDialogs.VirtualListSize = 0;
			this.lstDialogs.Click += new System.EventHandler(this.lstDialogs_Click);
			this.lstDialogs.DoubleClick += new System.EventHandler(this.lstDialogs_DoubleClick);
			// 
			// lblDialogs
			// 
			this.lblDialogs.AutoSize = true;
			this.lblDialogs.Location = new System.Drawing.Point(0, 2);
			this.lblDialogs.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblDialogs.Name = "lblDialogs";
			this.lblDialogs.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblDialogs.Size = new System.Drawing.Size(59, 13);
			this.lblDialogs.TabIndex = 0;
			this.lblDialogs.Text = "[Dialogs:]";
			// 
			// cmdEditDialog
			// 
			this.cmdEditDialog.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEditDialog.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEditDialog.Enabled = false;
			this.cmdEditDialog.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdEditDialog.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdEditDialog.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEditDialog.Location = new System.Drawing.Point(0, 377);
			this.cmdEditDialog.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
			this.cmdEditDialog.MinimumSize = new System.Drawing.Size(0, 23);
			this.cmdEditDialog.Name = "cmdEditDialog";
			this.cmdEditDialog.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEditDialog.RightToView = 0;
			this.cmdEditDialog.Size = new System.Drawing.Size(75, 23);
			this.cmdEditDialog.TabIndex = 3;
			this.cmdEditDialog.Text = "[Edit]";
			this.cmdEditDialog.UseVisualStyleBackColor = false;
			this.cmdEditDialog.Click += new System.EventHandler(this.cmdEditDialog_Click);
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 1;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.Controls.Add(this.tblBottom, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.SSTab1, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.tblUser, 0, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(10, 20);
			this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 3;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(764, 534);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// frmGroupProperties
			// 
			this.AcceptButton = this.cmdOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(784, 564);
			this.Controls.Add(this.tableLayoutPanel2);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(274, 102);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(720, 480);
			this.Name = "frmGroupProperties";
			this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "[Group Properties]";
			this.Shown += new System.EventHandler(this.frmGroupProperties_Shown);
			this.KeyUp += new KeyEventHandler(frmGroupProperties_KeyUp);
            this.tblBottom.ResumeLayout(false);
            this.tblBottom.PerformLayout();
            this.pnlWarning.ResumeLayout(false);
            this.pnlWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Image1)).EndInit();
            this.tblUser.ResumeLayout(false);
            this.tblUser.PerformLayout();
            this.pnlGroupID.ResumeLayout(false);
            this.pnlGroupID.PerformLayout();
            this.tblRights.ResumeLayout(false);
            this.tblRights.PerformLayout();
            this.tblRightsPane.ResumeLayout(false);
            this.tblRightsPane.PerformLayout();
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
            this._SSTab1_TabPage2.ResumeLayout(false);
            this._fra_2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        private void Initializefra()
        {
            this.fra[0] = _fra_0;
            this.fra[1] = _fra_1;
            this.fra[2] = _fra_2;
        }
        #endregion
    }
}
