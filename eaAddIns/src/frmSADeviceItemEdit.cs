/*
 * A modal dialog for adding, editing, copying or viewing one device item record, made up of a
 * code, a make and a linked item chosen from a lookup. It overrides the base form's hooks:
 * ObjectLoad builds or loads the record from _iID, ObjectToScreen copies it into the controls and
 * sets the caption and enabled state for _enmOpenMode, and ScreenValidateAndSave runs
 * ScreenToObject, ObjectSave and ObjectPostSave in that order. OK closes the dialog after a
 * successful save. Apply saves and then reloads a blank record, so several items can be added in
 * one session. The fields _oDeviceItem, _iID and _iIDLastAdded carry the state between these
 * steps.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DG.DB.Utils;
using DG.EA.UI;
using DG.Resources;
using static DG.Utils.Consts;
using DG.Utils.UI;

namespace eaAddIns
{
    public class frmSADeviceItemEdit : DGFormEntity, IFormEx
    {

        public frmSADeviceItemEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new, unconfigured instance of this dialog rather than this one.
        /// </summary>
        public override DGFormBase NewInstance
        {
            get
            {
                return new frmSADeviceItemEdit();
            }
        }
        public override bool SupportsReuse
        {
            get
            {
                return true;
            }
        }
        public int GetHelpContextID
        {
            get
            {
                return 2010;
            }
        }
        private const string ME_NAME = "frmSADeviceItemEdit";

        private clsFormEXInterface _oFormEx;
        /// <summary>
        /// Creates and initializes the helper on first access only. OpenMode is copied from
        /// _enmOpenMode on every read, so the helper always sees the current mode even if the mode
        /// changed after creation.
        /// </summary>
        public clsFormEXInterface Ex
        {
            get
            {
                if ( _oFormEx == null )
                {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(CoConsts.SH_IO_frmSADeviceItemEdit);
                }
                _oFormEx.OpenMode = _enmOpenMode;
                return _oFormEx;
            }
        }

        /// <summary>
        /// The Apply button is shown only when several records are to be added in a row; it is
        /// hidden in every other case.
        /// </summary>
        private void SetMultiAdd( bool bMultiAdd )
        {
            cmdApply.Visible = bMultiAdd;
        }

        public static int GetFormCaps()
        {
            return 39;
        }
        /// <summary>
        /// Set by txtDeviceItem_TextChanged and reset to false at the end of each ObjectToScreen.
        /// </summary>
        private bool _blnDeviceItemChanged;

        private CoSADeviceItem _oDeviceItem;
        /// <summary>
        /// True only while ObjectToScreen is copying values into controls; the finally block clears
        /// it even if loading throws.
        /// </summary>
        private bool _bLoadingData;
        /// <summary>
        /// This method loads all the intrinsic elements of the form.
        /// </summary>

        public override void FormInitOnce()
        {
            try
            {
                Icon = Images.IconGet(ME_NAME, "ico1EA");

                Localize();

                // The helper must be initialized with the form before the lookup control is
                // registered, and the final setup runs after all registrations.
                Ex.LookupsHelper.Init(this);
                Ex.LookupsHelper.AddLookupControl(lkupItem, "IC_ITEM_EQUIPCODE_ACTIVE", false);
                Ex.LookupsHelper.DoPostFormLoadFinalSetUp();
            }
            catch ( Exception ex )
            {
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }
        protected override string[] SecuredObjectGet()
        {
            return new string[] { "SADeviceItems" };
        }
        protected override void ObjectLoad()
        {

            // A real ID loads that record. IDNull produces an empty object, which Save later
            // stores as a new record.
            if ( _iID != DG.DB.Utils.Basic.IDNull )
            {
                _oDeviceItem = new CoSADeviceItem();
                _oDeviceItem.Load(_iID);
            }
            else
            {
                _oDeviceItem = new CoSADeviceItem();
            }
        }

        /// <summary>
        /// This method updates the controls on the screen
        /// from the loaded device item.
        /// </summary>

        protected override void ObjectToScreen()
        {
            try
            {
                _bLoadingData = true;

                // In Add mode Apply visibility follows _bMultiAdd; Edit, Copy and MultiEdit always
                // hide it. View is handled by the second switch.
                switch ( _enmOpenMode )
                {
                    case DialogOpenMode.enmModeAdd:
                        Forms.DisableControlsOnForm(this, true);
                        SetMultiAdd(_bMultiAdd);
                        break;
                    case DialogOpenMode.enmModeEdit:
                        Forms.DisableControlsOnForm(this, true);
                        SetMultiAdd(false);
                        break;
                    case DialogOpenMode.enmModeCopy:
                    case DialogOpenMode.enmModeMultiEdit:
                        Forms.DisableControlsOnForm(this, true);
                        SetMultiAdd(false);
                        break;
                }



                txtDeviceItem.Text = _oDeviceItem.DeviceItem;
                txtMake.Text = _oDeviceItem.Make;

                lkupItem.ID = _oDeviceItem.ItemID;

                // Disabled these controls because the same DQM Model we have to assign to multiple items
                txtDeviceItem.Enabled = false;
                txtMake.Enabled = false;
                // Setting txtDeviceItem.Text above raises TextChanged, which sets this flag, so it
                // is cleared afterwards to keep loaded values from counting as user changes.
                _blnDeviceItemChanged = false;

                // Only Add, Edit and View set a caption. Copy and MultiEdit keep whatever caption
                // the form already has. View also disables all controls after the values are
                // filled in.
                switch ( _enmOpenMode )
                {
                    case DialogOpenMode.enmModeAdd:
                        Text = Strings.StringGet(ME_NAME, "AddDQMMasterModel");
                        break;
                    case DialogOpenMode.enmModeEdit:
                        Text = Strings.StringGet(ME_NAME, "EditDQMMasterModel");
                        break;
                    case DialogOpenMode.enmModeView:
                        Text = Strings.StringGet(ME_NAME, "ViewDQMMasterModel");
                        Forms.DisableControlsOnForm(this);
                        break;
                }
            }
            finally
            {
                _bLoadingData = false;
            }
        }

        /// <summary>
        /// This method saves the previously loaded object to the database.
        /// </summary>

        protected override bool ObjectSave()
        {

            // Always reports success; a failed save surfaces as an exception from Save and
            // propagates to the click handler.
            _oDeviceItem.Save();
            return true;
        }
        protected override void ObjectPostSave()
        {
            // Overwrites the _iID value that ScreenValidateAndSave stored just before, so after
            // adding a new record the caller gets the ID assigned by the save.
            this._iIDLastAdded = _oDeviceItem.DeviceItemID;
        }
        protected override bool EntityDelete()
        {
            // Ask the user if he wants to delete the device item
            string sTitle = Strings.StringGet(ME_NAME, "AreYouSure");
           
            string sText1 = Strings.StringGet(ME_NAME, "Record");
            // The prompt shows the record as "code : make". Only a Yes answer deletes the record
            // by _iID; any other answer returns false and leaves it in place.
            if ( DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "AreYouSureYouWantToDeleteTheItemnameItemtext", sText1, _oDeviceItem.DeviceItem + " : " + _oDeviceItem.Make), sTitle, System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes )
            {
                _oDeviceItem.Delete(_iID);
                return true;
            }
            else
            {
                return false;
            }
        }
        private void cmdApply_Click( object eventSender, EventArgs eventArgs )
        {
            try
            {
                // Passing true keeps the dialog open and resets it to a blank record after a
                // successful save.
                ScreenValidateAndSave(true);
            }
            catch ( Exception ex )
            {
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }
        private void cmdCancel_Click( object eventSender, EventArgs eventArgs )
        {
            try
            {
                // Clearing the last-added ID before hiding means a cancelled dialog reports no new
                // record to its caller.
                _iIDLastAdded = DG.DB.Utils.Basic.IDNull;
                FormManager.FormHide(this, DialogResult.Cancel);
            }
            catch ( Exception ex )
            {
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }


        private void cmdOK_Click( object eventSender, EventArgs eventArgs )
        {
            try
            {

                // The dialog closes only when validation and save both succeed. A missing required
                // field returns false and leaves the form open for correction.
                if ( ScreenValidateAndSave(false) )
                {

                    FormManager.FormHide(this, DialogResult.OK);
                }
            }
            catch ( Exception ex )
            {
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }

        protected override bool ScreenToObject()
        {

            // Check all the fields
            CFieldRequired _oFieldReq = new CFieldRequired();

            _oFieldReq.AddControl(txtDeviceItem, lblDeviceItem);
            _oFieldReq.AddControl(txtMake, lblDescription);
            _oFieldReq.AddControl(lkupItem, lblItem);

            // When any required field is empty, the object is left unchanged and nothing is saved.
            if ( !_oFieldReq.CheckRequiredControls() )
            {
                return false;
            }

            this._oDeviceItem.DeviceItem = txtDeviceItem.Text;
            this._oDeviceItem.Make = txtMake.Text;
            this._oDeviceItem.ItemID = lkupItem.ID;

            return true;
        }
        /// <summary>
        /// Handles the complete saving process of the device item
        /// </summary>
        protected override bool ScreenValidateAndSave( bool bApplyClicked )
        {
            try
            {
                // The finally block restores the default cursor on every exit path, including
                // early returns and exceptions.
                Cursor.Current = Cursors.WaitCursor;

                // Copy the contents of the screen to the device item object.
                // ScreenToObject automatically does validation checks as well
                if ( !ScreenToObject() )
                {
                    return false;
                }

                // Save the device item object to the database
                if ( !ObjectSave() )
                {
                    return false;
                }


                // For a new record _iID may still be IDNull here; ObjectPostSave replaces this
                // with the saved record's ID.
                _iIDLastAdded = _iID;

                // Allow sub classes to extend this function
                try
                {
                    ObjectPostSave();
                }
                catch ( Exception ex )
                {
                    DG.Utils.ErrMod.DisplayError(ex);
                }
                // The order matters: _iID must be cleared before ObjectLoad, which reads it to
                // decide between loading and creating, and ObjectToScreen must follow to show the
                // new blank object.
                if ( bApplyClicked )
                {
                    _iID = DG.DB.Utils.Basic.IDNull;
                    ObjectLoad();
                    ObjectToScreen();
                }
                return true;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        private void frmARDeviceItemEdit_KeyUp( object eventSender, KeyEventArgs eventArgs )
        {
           
        }

        private void txtDeviceItem_TextChanged( object eventSender, EventArgs eventArgs )
        {
            try
            {

                _blnDeviceItemChanged = true;
            }
            catch ( Exception ex )
            {
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }
        /// <summary>
        /// Drops the parent reference and clears the helper. The next read of Ex creates and
        /// initializes a fresh one.
        /// </summary>
        private void FormTerminate()
        {
            _frmParent = null;

            if ( _oFormEx != null )
            {
                _oFormEx.Clear();
                _oFormEx = null;
            }
        }
        [DebuggerStepThrough()]
        private void Localize()
        {
            // LocalizeCommit runs in finally, so the localization begun by LocalizeInit is always
            // committed, even if a string lookup throws part way through.
            try
            {
                Global.LocalizeInit(ME_NAME, this);
                cmdApply.Text = Strings.ControlStringGet(ME_NAME, "Apply", cmdApply);
                cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, Ops.amp);
                lblDeviceItem.Text = Strings.ControlStringGet(ME_NAME, "DQMModel", lblDeviceItem, Ops.colon);
                lblDescription.Text = Strings.ControlStringGet(ME_NAME, "DQMMake", lblDescription, Ops.colon);
                lblItem.Text = Strings.ControlStringGet(ME_NAME, "LinkedItem", lblItem, Ops.colon);
                cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", cmdOK, Ops.amp);
            }
            finally
            {
                Global.LocalizeCommit(this);
            }
        }
        #region "Windows Form Designer generated code "
        /// <summary>
        /// Disposes the designer component container before the base form releases its own
        /// resources.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private DG.Controls.DGLabel lblDescription;
        private TableLayoutPanel tableLayoutPanel3;
        public Button cmdCancel;
        public Button cmdApply;
        public Button cmdOK;
        private DG.Controls.DGLabel lblDeviceItem;
        public DG.Controls.DGTextbox txtMake;
        public DG.Controls.DGTextbox txtDeviceItem;
        private DG.Controls.DGLabel lblItem;
        public DG.Controls.DGLookup lkupItem;
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            lkupItem = new DG.Controls.DGLookup();
            lblItem = new DG.Controls.DGLabel();
            lblDescription = new DG.Controls.DGLabel();
            tableLayoutPanel3 = new TableLayoutPanel();
            cmdCancel = new Button();
            cmdApply = new Button();
            cmdOK = new Button();
            lblDeviceItem = new DG.Controls.DGLabel();
            txtMake = new DG.Controls.DGTextbox();
            txtDeviceItem = new DG.Controls.DGTextbox();
            tableLayoutPanel1.SuspendLayout();
            ( (ISupportInitialize)lkupItem ).BeginInit();
            tableLayoutPanel3.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(lkupItem, 1, 2);
            tableLayoutPanel1.Controls.Add(lblItem, 0, 2);
            tableLayoutPanel1.Controls.Add(lblDescription, 0, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 0, 4);
            tableLayoutPanel1.Controls.Add(lblDeviceItem, 0, 0);
            tableLayoutPanel1.Controls.Add(txtMake, 1, 1);
            tableLayoutPanel1.Controls.Add(txtDeviceItem, 1, 0);
            tableLayoutPanel1.Location = new Point(12, 12);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10f));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(331, 125);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // lkupItem
            // 
            lkupItem.Anchor = AnchorStyles.Left;
            lkupItem.BorderStyle = BorderStyle.Fixed3D;
            lkupItem.Location = new Point(91, 55);
            lkupItem.Name = "lkupItem";
            lkupItem.Size = new Size(237, 21);
            lkupItem.TabIndex = 6;
            // 
            // lblItem
            // 
            lblItem.Anchor = AnchorStyles.Left;
            lblItem.AutoSize = true;
            lblItem.Location = new Point(3, 57);
            lblItem.Name = "lblItem";
            lblItem.Padding = new Padding(0, 0, 6, 0);
            lblItem.Required = true;
            lblItem.ReserveSpace = true;
            lblItem.Size = new Size(48, 17);
            lblItem.TabIndex = 3;
            lblItem.Text = "[&Item:]";
            lblItem.WordWrapWidth = 0;
            // 
            // lblDescription
            // 
            lblDescription.Anchor = AnchorStyles.Left;
            lblDescription.AutoSize = true;
            lblDescription.Location = new Point(3, 30);
            lblDescription.Name = "lblDescription";
            lblDescription.Padding = new Padding(0, 0, 6, 0);
            lblDescription.Required = true;
            lblDescription.ReserveSpace = true;
            lblDescription.Size = new Size(55, 17);
            lblDescription.TabIndex = 2;
            lblDescription.Text = "[&Make:]";
            lblDescription.WordWrapWidth = 0;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel3.AutoSize = true;
            tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel3.ColumnCount = 5;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel3, 2);
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel3.Controls.Add(cmdCancel, 4, 0);
            tableLayoutPanel3.Controls.Add(cmdApply, 3, 0);
            tableLayoutPanel3.Controls.Add(cmdOK, 2, 0);
            tableLayoutPanel3.Location = new Point(3, 92);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.Size = new Size(325, 30);
            tableLayoutPanel3.TabIndex = 4;
            // 
            // cmdCancel
            // 
            cmdCancel.AutoSize = true;
            cmdCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cmdCancel.BackColor = SystemColors.Control;
            cmdCancel.Cursor = Cursors.Default;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ));
            cmdCancel.ForeColor = SystemColors.ControlText;
            cmdCancel.Location = new Point(266, 3);
            cmdCancel.MinimumSize = new Size(56, 0);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = RightToLeft.No;
            cmdCancel.Size = new Size(56, 24);
            cmdCancel.TabIndex = 3;
            cmdCancel.Text = "[Cancel]";
            cmdCancel.UseVisualStyleBackColor = false;
            cmdCancel.Click += new EventHandler(cmdCancel_Click);
            // 
            // cmdApply
            // 
            cmdApply.AutoSize = true;
            cmdApply.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cmdApply.BackColor = SystemColors.Control;
            cmdApply.Cursor = Cursors.Default;
            cmdApply.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ));
            cmdApply.ForeColor = SystemColors.ControlText;
            cmdApply.Location = new Point(204, 3);
            cmdApply.MinimumSize = new Size(56, 0);
            cmdApply.Name = "cmdApply";
            cmdApply.RightToLeft = RightToLeft.No;
            cmdApply.Size = new Size(56, 24);
            cmdApply.TabIndex = 2;
            cmdApply.Text = "[&Apply]";
            cmdApply.UseVisualStyleBackColor = false;
            cmdApply.Click += new EventHandler(cmdApply_Click);
            // 
            // cmdOK
            // 
            cmdOK.AutoSize = true;
            cmdOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cmdOK.BackColor = SystemColors.Control;
            cmdOK.Cursor = Cursors.Default;
            cmdOK.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ));
            cmdOK.ForeColor = SystemColors.ControlText;
            cmdOK.Location = new Point(142, 3);
            cmdOK.MinimumSize = new Size(56, 0);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = RightToLeft.No;
            cmdOK.Size = new Size(56, 24);
            cmdOK.TabIndex = 1;
            cmdOK.Text = "[OK]";
            cmdOK.UseVisualStyleBackColor = false;
            cmdOK.Click += new EventHandler(cmdOK_Click);
            // 
            // lblDeviceItem
            // 
            lblDeviceItem.Anchor = AnchorStyles.Left;
            lblDeviceItem.AutoSize = true;
            lblDeviceItem.Location = new Point(3, 4);
            lblDeviceItem.Name = "lblDeviceItem";
            lblDeviceItem.Padding = new Padding(0, 0, 6, 0);
            lblDeviceItem.Required = true;
            lblDeviceItem.ReserveSpace = true;
            lblDeviceItem.Size = new Size(82, 17);
            lblDeviceItem.TabIndex = 0;
            lblDeviceItem.Text = "[&DeviceItem:]";
            lblDeviceItem.WordWrapWidth = 0;
            // 
            // txtMake
            // 
            txtMake.AcceptsReturn = true;
            txtMake.BackColor = SystemColors.Window;
            txtMake.Cursor = Cursors.IBeam;
            txtMake.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ));
            txtMake.ForeColor = SystemColors.WindowText;
            txtMake.Location = new Point(91, 29);
            txtMake.MaxLength = 255;
            txtMake.Name = "txtMake";
            txtMake.RightToLeft = RightToLeft.No;
            txtMake.Size = new Size(237, 20);
            txtMake.TabIndex = 3;
            // 
            // txtDeviceItem
            // 
            txtDeviceItem.AcceptsReturn = true;
            txtDeviceItem.BackColor = SystemColors.Window;
            txtDeviceItem.Cursor = Cursors.IBeam;
            txtDeviceItem.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ));
            txtDeviceItem.ForeColor = SystemColors.WindowText;
            txtDeviceItem.Location = new Point(91, 3);
            txtDeviceItem.MaxLength = 255;
            txtDeviceItem.Name = "txtDeviceItem";
            txtDeviceItem.RightToLeft = RightToLeft.No;
            txtDeviceItem.Size = new Size(237, 20);
            txtDeviceItem.TabIndex = 1;
            txtDeviceItem.TextChanged += new EventHandler(txtDeviceItem_TextChanged);
            // 
            // frmSADeviceItemEdit
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new Size(354, 143);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSADeviceItemEdit";
            StartPosition = FormStartPosition.CenterParent;
            Text = "DQM Master Model";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ( (ISupportInitialize)lkupItem ).EndInit();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

    }
}
