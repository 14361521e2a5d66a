/*
 * Provides a lookup text box with a pop-up list, whose SQL (select, from, search criteria,
 * constraints and grouping) is loaded per dropdown type by SetControlType; that call must come
 * before values are set or typed. On each key-up, typing runs a TOP 1 prefix query and completes
 * the text inline. The button, Down or F4 opens a borderless popup list filtered by the search
 * criteria. Leaving the control first retries unmatched text through a simulated Tab, and
 * Validating then asks the user to pick a match or clears it. The key lives in _sSelectedValue,
 * where "" means nothing and "0" means typed text that matched no key. GetFieldValue and its typed
 * wrappers read other columns of the selected row, cached until the value changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using DG.DB;
using DG.DB.Parsing;
using DG.DB.Utils.ControlBL;
using DG.Controls.CustomLists;
using DG.Exceptions;

namespace DG.Controls
{
    public class DGDBDropdown : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Serves both as the section name for resource string lookups and as the control's Name
        /// set in InitializeComponent.
        /// </summary>
        private const string ME_NAME = "DGDBDropdown";
        private const string REGKEY_DBDROPDOWNS = @"Software\Example Vendor Ltd\e-automate\DBDropdown\ColumnWidth";

        private System.ComponentModel.IContainer components = null;
        private DGTextbox txtEdit;
        private System.Windows.Forms.Button btnMag;

        [System.ComponentModel.Category("RightToView")]
        [System.ComponentModel.Description("Required security right to view this control")]
        public long RightToView { get; set; }

        [System.ComponentModel.Category("RightToModify")]
        [System.ComponentModel.Description("Required security right to modify this control")]
        public long RightToModify { get; set; }

        /// <summary>
        /// Raised only through FireSelectedValueChanged, which suppresses repeats of the value that
        /// was last reported.
        /// </summary>
        public event EventHandler SelectedValueChanged;
        /// <summary>
        /// Value carried by the last SelectedValueChanged raised. The SelectedValue setter and
        /// _CleanUpSessionVars write it directly, so a programmatic value counts as already
        /// reported and OnLeave won't raise the event for it.
        /// </summary>
        private string _sLastFired = "";
        private bool FireSelectedValueChanged()
        {
            return FireSelectedValueChanged(false);
        }
        /// <summary>
        /// Returns true only when the event was raised. With no subscribers nothing fires and
        /// _sLastFired keeps its old value, so a handler attached later compares against that older
        /// value. bForce raises even when the value equals the one last reported;
        /// SetValueFireSelectedValueChanged uses this so that clearing an already-empty value still
        /// notifies.
        /// </summary>
        private bool FireSelectedValueChanged(bool bForce)
        {
            if (SelectedValueChanged != null)
            {
                string sNew = _sSelectedValue;
                if (bForce || _sLastFired != sNew)
                {
                    _sLastFired = sNew;
                    this.SelectedValueChanged(this, new EventArgs());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Raised by _IsEmpty when the text switches between empty and non-empty, not on every text
        /// change.
        /// </summary>
        public event EventHandler EmptyChanged;
       
        /// <summary>
        /// Column layout text from the type row's ColumnStringEx, handed to the CoListDialog that
        /// supplies list column settings.
        /// </summary>
        string _sColumnStringEx;
        /// <summary>
        /// Sum of all list column widths plus 17, computed in SetControlType; it sets the popup
        /// width in SizeList and the resolve list width in ValidateText.
        /// </summary>
        int _lColumnsWidth;
        /// <summary>
        /// SQL fragments loaded by SetControlType and joined by GetQueryWhere. _sFrom is appended
        /// straight after the selected field, so it carries its own FROM clause text.
        /// </summary>
        string _sStaticBaseConstraints = "";
        string _sSelectionConstraints = "";
        string _sSelect;
        string _sFrom;
        string _sSearchCriteria = "";
        string _sGrouping = "";
        string _sOrderBy;
        /// <summary>
        /// Raw branch list text substituted into the type's BranchFilter when SetControlType runs.
        /// </summary>
        string _sBranchIDList;
        string _sDBDropdownType = "";
        string _sSelectedValue = "";
        /// <summary>
        /// First field of the type's SQLSelect. It is the key: prefix searches match on it, lists
        /// and autofill sort by it, and GetFieldValue finds the selected row by it.
        /// </summary>
        string _sPrimaryDataField;
        /// <summary>
        /// Column values of the selected row, keyed by lower-cased column name and trimmed, filled
        /// by GetFieldValue.
        /// </summary>
        private Dictionary<string, string> _FieldValues = new Dictionary<string, string>();
        /// <summary>
        /// True whenever the selected value may have changed; the next GetFieldValue then reloads
        /// the whole row instead of reading the cache.
        /// </summary>
        bool _bFieldValueMapDirty = true; 

        /// <summary>
        /// Full key text of the last autocomplete match, trailing blanks removed. While the typed
        /// text stays a case-insensitive prefix of it, HandleKeyStroke skips the query, and Return
        /// completes the text to it.
        /// </summary>
        private string _sLastQuery;
        /// <summary>
        /// Extra filter text, stored with a leading " AND " by SetConstraint or SetConstraintEx;
        /// GetQueryWhere applies it only for Quick and List searches.
        /// </summary>
        private string _sConstraint;

        /// <summary>
        /// Emptiness of the text as last seen by _IsEmpty. It starts true, so the first non-empty
        /// text raises EmptyChanged.
        /// </summary>
        private bool _bIsEmpty = true;

        private bool _bStringID = true;

        bool _bEditing;
        /// <summary>
        /// Set only while SetDisplayText writes the text box, so TextChanged can tell text set by
        /// code from user edits.
        /// </summary>
        bool _bSettingDisplayText;

        /// <summary>
        /// Chooses which optional filters GetQueryWhere adds: Code adds none, while Quick and List
        /// add the selection constraints and _sConstraint.
        /// </summary>
        enum enmFilterSource
        {
            Code,
            Quick,
            List
        }
        /// <summary>
        /// Chooses the search filter: PrimaryStart matches keys beginning with the typed text, Any
        /// uses the type's search criteria.
        /// </summary>
        enum enmFilterLevel
        {
            PrimaryStart,
            Any
        }

        /// <summary>
        /// Popup list and its borderless host form. OpenList creates them and CloseList disposes
        /// them, so both are null whenever the list is closed.
        /// </summary>
        DBCustomVList _lstDropDown;
        Form _frmPopup;
        /// <summary>
        /// Built in SetControlType from the type's select, from and column text; both the popup
        /// list and the resolve dialog take their column settings from it.
        /// </summary>
        CoListDialog _oListDlg;
        bool _bListOpen;

        /// <summary>
        /// The handler added to the static ThemeChanged event keeps this control reachable until
        /// Dispose removes it.
        /// </summary>
        public DGDBDropdown()
        {
            InitializeComponent();
            DGControlErrors.ThemeChanged += new EventHandler(DGControlErrors_ThemeChanged);
            this.btnMag.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        }

        /// <summary>
        /// A theme change can alter button rendering, so the button is laid out again and the child
        /// sizes are recomputed.
        /// </summary>
        private void DGControlErrors_ThemeChanged(object sender, System.EventArgs e)
        {
            this.btnMag.PerformLayout();
            SizeDBDropdownControls();
        }

        /// <summary>
        /// Applies field-level security: it hides the control when the user has neither right and
        /// disables it when the modify right is missing. It never shows or enables the control
        /// again.
        /// </summary>
        public void CheckFLS()
        {
            // Nothing is checked when both rights are -1, when the control is not yet on a form,
            // or at design time. The text box receives the same rights only once these checks
            // pass.
            if ((RightToModify == -1 && RightToView == -1) || this.FindForm() == null || this.DesignMode)
            {
                return;
            }

            this.txtEdit.RightToModify = RightToModify;
            this.txtEdit.RightToView = RightToView;

            if (this.Visible)
            {
                // Setting Visible to false re-enters CheckFLS through OnVisibleChanged. There
                // Visible is already false, so this branch is skipped and the recursion ends; the
                // Enabled branch behaves the same way.
                if (!FieldLevelSecurity.IsUserAuthorized(RightToModify, this.FindForm()) && !FieldLevelSecurity.IsUserAuthorized(RightToView, this.FindForm()))    //if the control have no view or modify rights for user, it shouldn't be visible
                {
                    this.Visible = false;
                    this.Invalidate();                        
                }
            }

            if (this.Enabled)
            {
                if (!FieldLevelSecurity.IsUserAuthorized(RightToModify, this.FindForm()) && !this.DesignMode)  //if the control have no modify rights for user, it shouldn't be enabled (but it could still be visible)     
                {
                    this.Enabled = false;  
                    this.Invalidate();
                }
            }
 
        }
        /// <summary>
        /// Any enable or visibility change, including one made by code after load, re-applies the
        /// rights, so code can't re-enable a control the user may not modify.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            CheckFLS();
            base.OnEnabledChanged(e);
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            CheckFLS();
            base.OnVisibleChanged(e);
        }
        /// <summary>
        /// Used after a list pick: it stores the value, marks the field cache stale and raises
        /// SelectedValueChanged, unless the value equals the current one.
        /// </summary>
        private bool SetValueAndFireIfChanged(string sValue)
        {
            if (_sSelectedValue != sValue)
            {
                this._sSelectedValue = sValue;
                _bFieldValueMapDirty = true;
                return FireSelectedValueChanged();
            }
            return false;
        }
        private void SetValueAndDoQuery(string sValue)
        {
            SetValueAndDoQuery(sValue, false);
        }
        /// <summary>
        /// An empty value clears the text and the autocomplete memory without a query. A non-empty
        /// value is looked up, so the stored value can differ from the one passed in; the event is
        /// raised only when forced.
        /// </summary>
        private void SetValueAndDoQuery(string sValue, bool bForceFireSelectedValueChangedEvent)
        {
            if (string.IsNullOrEmpty(sValue))
            {
                this._sSelectedValue = "";
                _bFieldValueMapDirty = true;
                SetDisplayText("");
                // Clearing the remembered match makes the next keystroke run a fresh query instead
                // of reusing an old completion.
                _sLastQuery = null;
                if (bForceFireSelectedValueChangedEvent)
                {
                    FireSelectedValueChanged(true);
                }
                _IsEmpty();
            }
            else
            {
                // The lookup is a prefix match. For example, "A1" stores the first key starting
                // with "A1" in key order, such as "A100", or "" when none exists.
                _DoDBQueryForValue(sValue);
                _IsEmpty();
                if (bForceFireSelectedValueChangedEvent)
                {
                    FireSelectedValueChanged(true);
                }
            }
        }
        /// <summary>
        /// Trims before assigning. A value with trailing blanks therefore shows without them, and
        /// GetQueryTextFromTextbox trims the current value before comparing.
        /// </summary>
        private void SetDisplayText(string str)
        {
            _bSettingDisplayText = true;
            this.txtEdit.Text = str.Trim();
            _bSettingDisplayText = false;

        }

        /// <summary>
        /// Acts as a toggle: if the list is open it is closed and focus returns to the text box.
        /// Otherwise a new list and form are built, filled, shown owned by this control's form, and
        /// given focus.
        /// </summary>
        private void OpenList()
        {
            bool bWasOpen = _bListOpen;
            CloseList();
            if (bWasOpen)
            {
                txtEdit.Focus();
                return;
            }

            this.BringToFront();

            // CloseList has just run and disposed any earlier list, so this branch runs on every
            // open and builds fresh objects.
            if (_lstDropDown == null)
            {
                _lstDropDown = new DBCustomVList();
                _lstDropDown.CheckBoxes = false;
                _lstDropDown.View = View.Details;
                _lstDropDown.ItemClick += new EventHandler(lstDropDown_ItemClick);
                _lstDropDown.KeyDown += new KeyEventHandler(lstDropDown_KeyDown);
                _lstDropDown.QueryDetails += new DBCustomVList.QueryDetailsEventHandler(lstDropDown_QueryDetails);

                _frmPopup = new Form();
                _frmPopup.Name = this.Name + "_ListForm";
                _lstDropDown.Name = _frmPopup.Name + "_List";
               
                _frmPopup.FormBorderStyle = FormBorderStyle.None;
                _frmPopup.ShowInTaskbar = false;
                _frmPopup.StartPosition = FormStartPosition.Manual;
                _frmPopup.Deactivate += new EventHandler(frmPopup_Deactivate);
                _frmPopup.Controls.Add(_lstDropDown);
                _lstDropDown.Dock = DockStyle.Fill;
                _lstDropDown.AllowColumnReorder = true;
                _lstDropDown.FullRowSelect = true;
                _lstDropDown.BorderStyle = BorderStyle.FixedSingle;
                _lstDropDown.EmptyMessage = DG.Resources.Strings.StringGet(ME_NAME, "NoResultsFound");
                // A move of the top-level window calls SizeList, which repositions the popup while
                // it is visible.
                if (this.TopLevelControl != null)
                {
                    this.TopLevelControl.Move += new EventHandler(txtEdit_Move);
                }
            }

            // The list is filled before the form is shown. Its QueryDetails event calls
            // SizeList(true) because the form is not visible yet at that point.
            _DBPopulateList();
            _lstDropDown.Visible = true;
            _frmPopup.Show(this);
            _lstDropDown.Invalidate();
           
            _frmPopup.Refresh();
            _lstDropDown.Focus();
            _bListOpen = true;
        }
        /// <summary>
        /// May be called at any time, even with no list. The list is cleared and hidden, the form
        /// closed, handlers detached and both disposed, and _bListOpen reset.
        /// </summary>
        private void CloseList()
        {
            if (_lstDropDown != null)
            {
                _lstDropDown.Visible = false;
                _lstDropDown.Clear();
            }
            if (_frmPopup != null)
            {
                _frmPopup.Close();
            }

            if (_lstDropDown != null)
            {
                _lstDropDown.ItemClick -= new EventHandler(lstDropDown_ItemClick);
                _lstDropDown.KeyDown -= new KeyEventHandler(lstDropDown_KeyDown);
                _lstDropDown.QueryDetails -= new DBCustomVList.QueryDetailsEventHandler(lstDropDown_QueryDetails);
                _lstDropDown.Dispose();
                _lstDropDown = null;
            }
            if (_frmPopup != null)
            {
                _frmPopup.Deactivate -= new EventHandler(frmPopup_Deactivate);
                _frmPopup.Dispose();
                _frmPopup = null;
            }
            _bListOpen = false;
        }

        /// <summary>
        /// AutoSize DataMemberChangeHandled in DesignTime
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ] 
        public override bool AutoSize
        {
            // Always false, and the setter forces the base value to false, so the size is only
            // ever set by layout or the designer.
            get
            {
                return false;
            }
       
            set
            {
                base.AutoSize = false;
            }
        }
       
        /// <summary>
        /// Places the text box and the square button inside a 2-pixel padding and flattens their
        /// borders so PaintControl can draw a single border for the whole control.
        /// </summary>
        private void SizeDBDropdownControls()
        {
            int borderStyle = 1;   
            //Size Textbox and button according to padding & enabled
            
            if (borderStyle != 0 || Application.RenderWithVisualStyles)
            {
                // Modifies Text Control
                this.Padding = new Padding(2);
                // With Height 20, Padding 2 and the text box's top margin of 2 from
                // InitializeComponent, the text box gets Left 3 and Height 20-4-2=14, and Top
                // 10-7=3, centring it. The button gets Height 16, Top 2 and Width 16.
                txtEdit.Left = this.Padding.Left + 1;
                txtEdit.Height = (this.Height - this.Padding.Vertical - this.txtEdit.Margin.Vertical);
                txtEdit.Top = this.Height / 2;
                txtEdit.Top -= (this.txtEdit.Height) / 2;

                // Modifies Button
                btnMag.Height = (this.Height - this.Padding.Vertical);
                btnMag.Top = this.Padding.Top;
                btnMag.Width = btnMag.Height;
            }
            else
            {
                // Modifies Text Control
                this.Padding = new Padding(0);
                txtEdit.Left = 0;
                txtEdit.Height = this.Height;
                txtEdit.Top = this.Height / 2;
                txtEdit.Top -= (this.txtEdit.Height) / 2 + 2;

                // Modifies Button
                btnMag.Height = this.Height;
                btnMag.Top = 0;
                btnMag.Width = btnMag.Height;
            }

            // Modifies Entire Control
            this.BackColor = (this.txtEdit.Enabled == true) ? System.Drawing.SystemColors.Window : System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtEdit.BorderStyle = BorderStyle.None;

            if (borderStyle != 0 || Application.RenderWithVisualStyles)
            {
                // With Width 311, the button gets Left 311-2-16=293 and the text box Width
                // 293-3-2=288.
                btnMag.Left = this.Width - this.Padding.Right - btnMag.Width;
                txtEdit.Width = btnMag.Left - txtEdit.Left - 2;
            }
            else
            {
                btnMag.Left = this.Width - btnMag.Width - 5;
                txtEdit.Width = this.btnMag.Left - this.txtEdit.Left - 2;
            }
        }
        /// <summary>
        /// The empty override means calls that reach ScaleCore neither move nor resize this
        /// control; layout comes from SizeDBDropdownControls instead.
        /// </summary>
        protected override void ScaleCore(float dx, float dy)
        {
        }
        private void SizeList()
        {
            SizeList(false);
        }
        /// <summary>
        /// Does nothing while the popup is hidden unless bForce is set. It anchors the popup just
        /// below the text box, slightly left of its screen position, and limits its width to the
        /// screen's working area.
        /// </summary>
        private void SizeList(bool bForce)
        {
            if (_frmPopup != null && (_frmPopup.Visible || bForce))
            {
                int iRowHeight = _lstDropDown.Font.Height;
                int iBorderAllowance = iRowHeight + 4;
                Point ptTopLeft = this.PointToScreen(txtEdit.Location);
                ptTopLeft.Offset(-2, 0);
                _frmPopup.Top = ptTopLeft.Y + txtEdit.Height;
                _frmPopup.Left = ptTopLeft.X - 1;
                // Each border allowance is one row height plus 4. With a 13-pixel font that is 17,
                // so columns totalling 300 give a width of 317.
                _frmPopup.Width = Math.Min(_lColumnsWidth + iBorderAllowance, SystemInformation.WorkingArea.Width);
                // Height allows three border allowances plus at most ten rows. With 13-pixel rows,
                // 25 results give 51+130=181 pixels and 3 results give 51+39=90.
                _frmPopup.Height = (iBorderAllowance * 3) + Math.Min(_lstDropDown.VirtualListSize * iRowHeight, iRowHeight * 10);
                DG.Controls.Utils.ShiftPopupWindowOntoScreen(ptTopLeft, _frmPopup);
            }
        }

        public void SetBranchIDList(string sBranchIDList)
        {
            _sBranchIDList = sBranchIDList;
        }

        /// <summary>
        /// Builds one extra filter for Quick and List searches. A string value is quoted with
        /// apostrophes doubled and compared with LIKE, so ("Name", "O'B%") gives " AND Name LIKE
        /// 'O''B%'". Any other value uses = and ToString, so ("BranchID", 5) gives " AND BranchID =
        /// 5". A null value reaches ToString and throws.
        /// </summary>
        public void SetConstraint(string sFieldName, object oValue)
        {
            string sUseVal;
            string sCompareOp;

            if (oValue is string)
            {
                sUseVal = "'" + ((string)oValue).Replace("'", "''") + "'"; 
                sCompareOp = " LIKE ";
            }
            else
            {
                sUseVal = oValue.ToString();
                sCompareOp = " = ";
            }

            // A null or empty field name clears the constraint, whatever the value.
            this._sConstraint = sFieldName;
            if (_sConstraint != null && _sConstraint.Length > 0)
            {
                this._sConstraint = " AND " + _sConstraint + sCompareOp + sUseVal;
            }
            else
            {
                this._sConstraint = "";
            }
        }
        /// <summary>
        /// Takes raw SQL: "Active = 1" is stored as " AND Active = 1", and null or empty clears it.
        /// SetControlType clears it too, so it must be called after that.
        /// </summary>
        public void SetConstraintEx(string sConstraint)
        {
            this._sConstraint = sConstraint;
            if (!string.IsNullOrEmpty(_sConstraint))
            {
                this._sConstraint = " AND " + _sConstraint;
            }
            else
            {
                this._sConstraint = "";
            }
        }

        /// <summary>
        /// Resets the text, value, fired marker, autocomplete memory and every SQL fragment,
        /// including _sConstraint and the branch list, without raising any event.
        /// </summary>
        private void _CleanUpSessionVars()
        {
            SetDisplayText("");
            // "" means no value. This differs from "0", the marker for "text typed but not
            // resolved to a key", which ValidateText, the Tab handling and GetFieldValue test for.
            _sSelectedValue = "";
            _sLastFired = "";
            _bFieldValueMapDirty = true;
            _bStringID = true;
            this._sBranchIDList = "";

            this._sLastQuery = "";

            if (_sSelect != null)
            {
                _sSelect = null;
            }
            if (_sFrom != null)
            {
                _sFrom = null;
            }
            if (_sStaticBaseConstraints != null)
            {
                _sStaticBaseConstraints = null;
            }
            if (_sSelectionConstraints != null)
            {
                _sSelectionConstraints = null;
            }
            if (_sSearchCriteria != null)
            {
                _sSearchCriteria = null;
            }
            if (_sGrouping != null)
            {
                _sGrouping = null;
            }
            if (_sColumnStringEx != null)
            {
                _sColumnStringEx = null;
            }
            if (_sLastQuery != null)
            {
                _sLastQuery = null;
            }
            if (_sConstraint != null)
            {
                _sConstraint = null;
            }
        }
        /// <summary>
        /// Loads the SQL for a dropdown type and resets all per-type state. It must run before
        /// values are set, and constraints must be set after it. An empty type leaves blank
        /// fragments. An unknown type throws, and the throw happens after the old state has already
        /// been cleared.
        /// </summary>
        public void SetControlType(string strDBDropdownType)
        {

            // The branch list survives the reset because it must be set before this call to take
            // effect.
            string sBranchIDList = this._sBranchIDList;
            _CleanUpSessionVars();
            this._sBranchIDList = sBranchIDList;

            this._sDBDropdownType = strDBDropdownType;

            if (string.IsNullOrEmpty(this._sDBDropdownType))
            {
                _sSelect = "";
                _sFrom = "";

                _sStaticBaseConstraints = "";
                _sSelectionConstraints = "";
                _sSearchCriteria = "";
                _sGrouping = "";
         
                _sColumnStringEx = "";
              
                SetDisplayText("");
                return;
            }

            bool bFoundControlType = false;
            SQLString sqlComm = new SQLString();
            Results rs = new Results();

            // Which definition table is read depends on whether CtrlDBDropdownTypes exists in the
            // database; if it doesn't, LookupCtrlTypes is used.
            sqlComm.Append("SELECT CAST(COUNT(*) AS BIT) FROM sys.objects WHERE object_id = OBJECT_ID('[dbo].[CtrlDBDropdownTypes]')");
            if (!DG.DB.Connection.GetSingleDBValueBool(sqlComm.getSQLString()))
            {
                sqlComm.Reset();
                // ColumnStringEx is derived in SQL by inserting ",0" after every ",0", ",1" or
                // ",2" in ColumnString; for example "Code,1" becomes "Code,1,0". The temporary
                // ",XX" marker keeps later REPLACE steps from matching the inserted text.
                sqlComm.Append("SELECT *, ColumnStringEx = REPLACE(REPLACE(REPLACE(REPLACE(ColumnString, ',0',',0,XX'), ',1',',1,XX'), ',2',',2,XX'), ',XX',',0') FROM LookupCtrlTypes WHERE Type = [@DBDropdownType]");
                sqlComm.addString("@DBDropdownType", this._sDBDropdownType);

                string SQLWhere = "";

                if (DG.DB.Connection.ExecuteSQLStringWithRs(sqlComm, out rs))
                {
                    bFoundControlType = true;
                    SQLWhere = rs.FieldValueString("SQLWhere");
                    SQLWhere = SQLWhere.TrimStart();
                    // A leading WHERE keyword is removed, whatever its case, because GetQueryWhere
                    // adds its own WHERE.
                    if (SQLWhere.Length >= 5 && SQLWhere.Substring(0, 5).ToUpper() == "WHERE")
                    {
                        SQLWhere = SQLWhere.Substring(5);
                    }
                    this._sSearchCriteria = SQLWhere;
                    this._sStaticBaseConstraints = "";
                    this._sSelectionConstraints = "";
                    this._sGrouping = "";
                    //fix for TaskId 358457 - TIP sync issues when using DR Codes DBDropdown
                    string upper = SQLWhere.ToUpper();
                    // A GROUP BY tail is split off the criteria. For example, "Active = 1 GROUP BY
                    // Code" gives criteria "Active = 1" and grouping "GROUP BY CODE"; the grouping
                    // is taken from the upper-cased copy.
                    if (upper.Contains("GROUP BY "))
                    {
                        this._sGrouping = upper.Substring(upper.IndexOf("GROUP BY "), upper.Length - upper.IndexOf("GROUP BY ")).Trim();
                        SQLWhere = SQLWhere.Substring(0, upper.IndexOf("GROUP BY ")).Trim();
                        this._sSearchCriteria = SQLWhere;
                    }
                }
            }
            else
            {
                sqlComm.Reset();
                // The newer table supplies the static, selection, search and grouping fragments as
                // separate columns, so no splitting is needed.
                sqlComm.Append("SELECT * FROM CtrlDBDropdownTypes WHERE Type = [@DBDropdownType]");
                sqlComm.addString("@DBDropdownType", this._sDBDropdownType);
                if (DG.DB.Connection.ExecuteSQLStringWithRs(sqlComm, out rs))
                {
                    bFoundControlType = true;

                    this._sStaticBaseConstraints = rs.FieldValueString("StaticBaseConstraints");
                    this._sSelectionConstraints = rs.FieldValueString("SelectionConstraints");
                    this._sSearchCriteria = rs.FieldValueString("SearchCriteria");
                    //fix for TaskId 358457 - TIP sync issues when using DR Codes DBDropdown
                    this._sGrouping = rs.FieldValueString("Grouping");
                }
            }

            if (!bFoundControlType)
            {
                throw new ApplicationException("Unable to initialize DBDropdown type provided:  " + this._sDBDropdownType);
            }
            // These columns must exist in whichever table was read. The legacy path computes
            // ColumnStringEx in its own query.
            this._sSelect = rs.FieldValueString("SQLSelect");
            this._sFrom = rs.FieldValueString("SQLFrom");
            this._sColumnStringEx = rs.FieldValueString("ColumnStringEx");

            // The branch filter is only applied when SetBranchIDList was called before
            // SetControlType. The list is kept across _CleanUpSessionVars for this. Its "<var>"
            // placeholder is replaced with the raw list text, not with the typed search text.
            if (_sBranchIDList != null && _sBranchIDList.Length > 0)
            {
                if (_sBranchIDList.Length > 0)
                {
                    string sBranchFilter = rs.NZFieldValueString("BranchFilter");
                    if (sBranchFilter != "")
                    {
                        sBranchFilter = sBranchFilter.Replace("<var>", _sBranchIDList);
                        _sSelectionConstraints = "(" + _sSelectionConstraints + ") AND (" + sBranchFilter + ") ";
                    }
                }
            }
            SQLParser p = new SQLParser();

            // The first select field becomes both the key field and the sort column for the popup
            // list.
            p.Parse(_sSelect, true);
            _sPrimaryDataField = p.oQuery.selectPart.selectFields[0].value;

            //Set up _oListdlg for List & Quick Search
            //This block will perhaps be better suited in a DBDropdown constructor
            //however, since constructors can't take parameters, and the SetControlType just sets all the
            //select & where clauses, it has to stay here.

            _oListDlg = new CoListDialog();

            _oListDlg.InitQueryValues(_sSelect, _sFrom, "", "", _sColumnStringEx);

            string sFirstColumnName = p.oQuery.selectPart.selectFields[0].value;
            this._sOrderBy = " ORDER BY " + sFirstColumnName + " ASC";

            // To populate our popup list box we will use the column settings of the oListDlg object
            // But we also want the select clause to base the order by clause on, so we'll use the tag object
            #region Code to populate the list box from Shared code

            int i = 1;
            // List column n is tagged with select field n, where field 0 is the key. SQLSelect
            // therefore needs at least one more field than there are column settings, or the
            // indexing fails.
            foreach (ColumnInfo curCol in _oListDlg.ColumnSettings.Values)
            {
                _lColumnsWidth = _lColumnsWidth + curCol.ColumnWidth;
                curCol.Tag = p.oQuery.selectPart.selectFields[i++].value;
            }
            _lColumnsWidth = _lColumnsWidth + 17;          

            #endregion
        }

        /// <summary>
        /// Sets the value through the prefix lookup and always raises SelectedValueChanged, even
        /// when the value is unchanged or the lookup found nothing.
        /// </summary>
        public void SetValueFireSelectedValueChanged(string sValue)
        {
            SetValueAndDoQuery(sValue, true);
        }

          [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ] 
        public string SelectedValue
        {
            get
            {
                return (this._sSelectedValue);
            }
            // The value is recorded as already fired before the lookup runs, so an assignment
            // raises no event. If the lookup turns "A1" into "A100", the values differ and the
            // next FireSelectedValueChanged, for example from OnLeave, reports "A100".
            set
            {
                this._sLastFired = value;
                SetValueAndDoQuery(value, false);
            }
        }
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ] 
        public string DisplayText
        {
            // Returns the text exactly as shown. While typing this can include an inline
            // completion that is not yet accepted.
            get
            {
                return (this.txtEdit.Text);
            }
        }


        /// <summary>
        /// Builds SELECT key FROM ... WHERE key LIKE 'value%', plus any static constraints and
        /// grouping, sorted by the key, and keeps the first row. Selection constraints and
        /// _sConstraint are not applied.
        /// </summary>
        private void _DoDBQueryForValue(string sValue)
        {
            this._bFieldValueMapDirty = true;
            bool bFoundValue = false;
            if (!string.IsNullOrEmpty(sValue))
            {
                StringBuilder sbSQLString = new StringBuilder();
                sbSQLString.Append("SELECT " + this._sPrimaryDataField + " " + _sFrom);
                GetQueryWhere(sbSQLString, sValue, enmFilterSource.Code, enmFilterLevel.PrimaryStart);
                sbSQLString.Append(this._sOrderBy);
                string sData;
                Results rs = new Results();
                if (Connection.GetResults(sbSQLString.ToString(), out rs))
                {
                    sData = rs.FieldValueString(0);
                    if (!string.IsNullOrEmpty(sData))
                    {
                        bFoundValue = true;
                        _sSelectedValue = sData;
                        SetDisplayText(sData);
                    }
                }
                Connection.CloseResults(rs);
            }
            // On a miss the value becomes "" while the text box keeps whatever it showed.
            if (!bFoundValue)
            {
                _sSelectedValue = "";
            }
        }
        /// <summary>
        /// Returns "" when the text equals the resolved value, so opening the list for an already
        /// chosen "A100" searches with an empty term and &lt;var&gt; becomes "%%".
        /// </summary>
        private string GetQueryTextFromTextbox()
        {
            string sQuerytext = "";
            sQuerytext = txtEdit.Text.Trim();
            if (!string.IsNullOrEmpty(this.SelectedValue) && sQuerytext == this.SelectedValue.Trim())
            {
                sQuerytext = "";
            }
            return sQuerytext;
        }
        /// <summary>
        /// For typed "ab" with key Code this gives "SELECT TOP 1 Code FROM ... WHERE ( Code LIKE
        /// 'ab%') ... ORDER BY Code ASC". Any grouping sits before the ORDER BY.
        /// </summary>
        private StringBuilder GetAutoFillQuery(string sQuerytext, enmFilterSource enmSource, enmFilterLevel enmLevel)
        {
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT TOP 1 ");
            sbQuery.Append(this._sPrimaryDataField);
            sbQuery.Append(" ");
            sbQuery.Append(this._sFrom);
            GetQueryWhere(sbQuery, sQuerytext, enmSource, enmLevel);
            sbQuery.Append(" ORDER BY ");
            sbQuery.Append(this._sPrimaryDataField);
            sbQuery.Append(" ASC");

            return sbQuery;
        }
        /// <summary>
        /// Appends the WHERE text for every lookup. For Quick, PrimaryStart, key Code, text "ab",
        /// selection constraints "Active = 1" and _sConstraint " AND BranchID = 5", the result is "
        /// WHERE  ( Code LIKE 'ab%')  AND ( Active = 1 )  AND BranchID = 5".
        /// </summary>
        private void GetQueryWhere(StringBuilder sbQuery, string strQueryText, enmFilterSource enmSource, enmFilterLevel enmFilter)
        {
            //This function is a little complicated so I'm going to document it here:
            //Each piece of a where clause is evaluated and added to the sbWhere object and is surrounded by ()
            //Each filter is between then with an AND.  At the very end all the filters are wrapped with () and then 
            //prefaced with a "WHERE " clause and then the sbWhere object is added to the sbQuery for the query.

            //Clauses/filters
            //0.5)  Search criteria is used to handle special situations where a simple like clause wont suffice (Full Size)
            //1) Selection constraints are passed where you want to filter based on a field value property, or user property. (Primary Only)
            //2) Control constraints are passed based on control properties like EDB, Branch, Source, or trust. (Primary Only)
            //3) Static base constraints are always added to any query (General)
            //4) Selection criteria is always added to any query
            //5) Grouping is always added to any query

            //Passing Wild cards
            //Need to add wild cards using <var>, <varstart>, and <varfull> to a query to pass text typed in, or selected from
            //a list to the query.
            StringBuilder sbFilter = new StringBuilder();

            //Escape out single quotes -- only place we should find these would be SearchCriteria
            strQueryText = strQueryText.Replace("'", "''");

            switch (enmFilter)
            {
                case enmFilterLevel.PrimaryStart:
                    sbFilter.Append(" ( ");
                    sbFilter.Append(this._sPrimaryDataField);
                    sbFilter.Append(" LIKE '<varstart>') ");
                    break;
                case enmFilterLevel.Any:
                    if (!string.IsNullOrEmpty(_sSearchCriteria))
                    {
                        sbFilter.Append(" ( ");
                        sbFilter.Append(_sSearchCriteria);
                        sbFilter.Append(" ) ");
                    }
                    break;
            }
            //Second switch, if supply branch filter, dispensation filter, show all process filter

            switch (enmSource)
            {
                case enmFilterSource.Code:
                    //FilterDispensation & FilterBranch is not used in this source
                    break;
                case enmFilterSource.List:
                case enmFilterSource.Quick:
                    //For any quick or list lookup we will add any show all, or dispensation, or branch filtering
                    if (!string.IsNullOrEmpty(_sSelectionConstraints))
                    {
                        bool bNeedToCloseExtraBracket = (sbFilter.Length > 0);
                        if (bNeedToCloseExtraBracket)
                        {
                            sbFilter.Append(" AND ( ");
                        }
                        sbFilter.Append(_sSelectionConstraints);
                        if (bNeedToCloseExtraBracket)
                        {
                            sbFilter.Append(" ) ");
                        }
                    }
                    //SelectionConstraint & Constraint is modifiable based on control properties and determines the filtering of the list
                    if ((this._sConstraint != null) && (this._sConstraint.Length > 0))
                    {
                        // A constraint that already begins with AND is appended as it stands; one
                        // without is wrapped in " AND ( ... ) " when something precedes it.
                        bool bNeedToCloseExtraBracket = (sbFilter.Length > 0) && (!(_sConstraint.TrimStart().ToUpper().StartsWith("AND")));
                        if (bNeedToCloseExtraBracket)
                        {
                            sbFilter.Append(" AND ( ");
                        }
                        sbFilter.Append(_sConstraint);
                        if (bNeedToCloseExtraBracket)
                        {
                            sbFilter.Append(" ) ");
                        }
                    }
                    break;
            }
            //This Filter is always added
            if (!string.IsNullOrEmpty(_sStaticBaseConstraints))
            {
                bool bNeedToCloseExtraBracket = (sbFilter.Length > 0);
                if (bNeedToCloseExtraBracket)
                {
                    sbFilter.Append(" AND (");
                }
                sbFilter.Append(_sStaticBaseConstraints);
                if (bNeedToCloseExtraBracket)
                {
                    sbFilter.Append(" ) ");
                }
            }

            // Grouping is appended last and unbracketed, so it ends the WHERE text and callers can
            // still add ORDER BY after it.
            if (!string.IsNullOrEmpty(_sGrouping))
            {
                sbFilter.Append(" ");
                sbFilter.Append(_sGrouping);
            }

            //Replacing wild card parms
            sbFilter.Replace("<varfull>", strQueryText);
            sbFilter.Replace("<varstart>", (strQueryText + "%"));
            sbFilter.Replace("<var>", ("%" + strQueryText + "%"));

            // With no filter at all, no WHERE keyword is added and the table's rows are used
            // unfiltered.
            if (sbFilter.Length > 0)
            {
                sbFilter.Insert(0, " WHERE ");
            }

            sbQuery.Append(sbFilter);
        }

        /// <summary>
        /// Fills the popup list with the search criteria and the List filters, using the current
        /// text as the search term. Nothing is loaded at design time.
        /// </summary>
        private void _DBPopulateList()
        {
            if (!this.DesignMode)
            {
                try
                {
                    StringBuilder sbQuery = new StringBuilder();
                    this.GetQueryWhere(sbQuery, this.GetQueryTextFromTextbox(), enmFilterSource.List, enmFilterLevel.Any);

                    _lstDropDown.SetListInfo(_oListDlg);
                    _lstDropDown.SetQueryWhere(sbQuery.ToString(), false);

                    // The sort key passes through -1 before 0, so assigning 0 is always a new
                    // value and the list ends up sorted ascending on its first column.
                    this._lstDropDown.SortKey = -1;
                    this._lstDropDown.Sorting = enmSortDirection.Ascending;
                    this._lstDropDown.SortKey = 0;

                    this._lstDropDown.Refresh();

                }
                catch
                {
                    // A failed load leaves an empty list; the exception is rethrown, and
                    // btnMag_Click reports it.
                    this._lstDropDown.VirtualListSize = 0;
                    throw;
                }
            }
        }

        /// <summary>
        /// Compares the current text with the last recorded emptiness and raises EmptyChanged on a
        /// switch. The flag is updated even when nobody listens. It returns true only if the event
        /// was raised.
        /// </summary>
        private bool _IsEmpty()
        {
            bool lReturn = false;

            // Empty with fired event.
            if (txtEdit.Text.Length == 0 && !this._bIsEmpty && this.EmptyChanged != null)
            {
                this.EmptyChanged(this, new EventArgs());
                lReturn = true;
            }

            // Not Empty with fired event.
            if (txtEdit.Text.Length > 0 && this._bIsEmpty && this.EmptyChanged != null)
            {
                this.EmptyChanged(this, new EventArgs());
                lReturn = true;
            }

            // Set marker
            this._bIsEmpty = txtEdit.Text.Length == 0;

            return lReturn;
        }
        /// <summary>
        /// Runs on key-up, so the text already contains the key just typed. Autofill uses a TOP 1
        /// prefix query and stores the match as the value at once, without raising
        /// SelectedValueChanged; a miss stores "0".
        /// </summary>
        private void HandleKeyStroke(KeyEventArgs e)
        {
            bool quickLook = true;

            // Ctrl+X empties the control and always notifies listeners, even if it was already
            // empty.
            if (e.Control && e.KeyCode == Keys.X)
            {
                this._sLastQuery = null;
                SetValueFireSelectedValueChanged("");
                return;
            }

            StringBuilder sbQuery;

            // Deleting clears the value with a forced notification and then puts back the edited
            // text and caret. The text stays, but the value is "" until it is resolved again.
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
            {
                string str = this.txtEdit.Text;
                int selpos = this.txtEdit.SelectionStart;
                SetValueFireSelectedValueChanged("");
                SetDisplayText(str);
                this.txtEdit.SelectionStart = selpos;
                _sLastQuery = null;
                return;
            }
            else if (e.KeyCode == Keys.Return && this.txtEdit.Text.Length > 0)
            {
                //We will only set the value (& fire valueChanged event) if the developer has expliticly set the display text 
                //to _sLastQuery (like in an onleave event), or if the user presses enter in the middle of the search text 
                //and clicks the drop down arrow ("Return" keycode shows up on the down keystroke before the drop down list shows up)

                if (!string.IsNullOrEmpty(_sLastQuery) && _sLastQuery.Contains(this.txtEdit.Text))
                {
                    this.SetDisplayText(_sLastQuery);
                    txtEdit.SelectionStart = 0;
                    txtEdit.SelectionLength = 0;
                    FireSelectedValueChanged();
                }
                return;
            }
            else if (e.KeyCode == Keys.Tab && txtEdit.Text.Length > 0)
            {
                //When we tab through, we move the cursor to the end and highlight nothing.
                //The way a user sees it is that they immediately typed 'Tab' & the cursor 
                //moved to the end, so that they could add in a character if they wanted to
                //If we didn't include the following code, their tab funtionality would be 
                //lost and they'd have to press 'right' to move off the text -- very annoying
                if (this._sSelectedValue == "0")
                {
                    sbQuery = GetAutoFillQuery(this.GetQueryTextFromTextbox(), enmFilterSource.Quick, enmFilterLevel.Any);
                }
                else
                {
                    this.txtEdit.SelectionStart = this.txtEdit.Text.Length;
                    this.txtEdit.SelectionLength = 0;
                    return;
                }
            }
            else if (e.KeyCode == Keys.ShiftKey) //Capitals! Only catch this as the shift key will be pressed before any cap letter
            {
                return;
            }
            else if (e.KeyValue == 32 || (e.KeyValue >= 48 && e.KeyValue <= 90) || (e.KeyValue >= 96 && e.KeyValue <= 111) || (e.KeyValue >= 184 && e.KeyValue <= 226))
            {
                //Key codes of 186-192 may be found on the US Keyboard only.  Their reason is: 
                //186: ";" semicolon 187: "=" equal sign  188: "," comma  189: "-" minus 190: "." Period/full  191: "/" forward slash  192: "`"
                //Note... they escape me as to whether they are also on the UK keyboard, but i suspect not, so I'll just expand the range a little bit
                sbQuery = GetAutoFillQuery(this.GetQueryTextFromTextbox(), enmFilterSource.Quick, enmFilterLevel.PrimaryStart);
            }
            else
            {
                //To filter out any weird ctrls, or other keys that can be used to navigate the program that we don't know of
                return;
            }

            // Text of only blanks clears the value with a forced notification instead of querying.
            if (txtEdit.Text.Trim().Length == 0)
            {
                _sLastQuery = null;
                SetValueFireSelectedValueChanged("");
                return;
            }

            try
            {
                // The cached match is reused while the typed text is a case-insensitive prefix of
                // it. For example, "ABC100" still serves "abc1", but not "abd" and not "ABC1005",
                // which is longer than it.
                if (_sLastQuery != null)
                {
                    if (_sLastQuery.Substring(0, Math.Min(txtEdit.Text.Length, _sLastQuery.Length)).ToLower() != txtEdit.Text.ToLower())
                    {
                        _sLastQuery = null;
                    }
                    else
                    {
                        quickLook = false;
                    }
                }

                if (quickLook)
                {
                    Results rs;
                    if (Connection.GetResults(sbQuery.ToString(), out rs))
                    {
                        // The match becomes both the completion text and the value. The field
                        // cache is marked stale because a different row may now be selected.
                        _sLastQuery = rs.FieldValueString(0);
                        _sLastQuery = _sLastQuery.TrimEnd();

                        this._sSelectedValue = rs.FieldValue(0).ToString().Trim();
                        this._bFieldValueMapDirty = true;
                    }
                    else
                    {
                        // "0" marks typed text with no matching key. OnLeave, ValidateText and
                        // GetFieldValue act on this marker.
                        this._sSelectedValue = "0";
                    }

                    Connection.CloseResults(rs);
                    
                    SetEditSelectionMark();
                }
                else
                {
                    SetEditSelectionMark();
                }
                _IsEmpty();
            }
            catch
            {
                //items in combobox should always be unique
                if (_sLastQuery != null)
                {
                    _sLastQuery = null;
                }
                SetValueFireSelectedValueChanged("");
            }
        }

        /// <summary>
        /// Shows the remembered match and selects the part not yet typed, so further typing
        /// overwrites it. For example, typed "ab" with match "ABC100" shows "ABC100" with 4
        /// characters selected from position 2. The case of the typed part takes on the match's
        /// case.
        /// </summary>
        private void SetEditSelectionMark()
        {
            if (_sLastQuery != null)
            {
                int iLen = txtEdit.Text.Length;
                int iSelectionLength = _sLastQuery.Length - iLen;
                if (iSelectionLength > 0)
                {
                    SetDisplayText(_sLastQuery);
                    txtEdit.SelectionStart = iLen;
                    txtEdit.SelectionLength = iSelectionLength;
                }
            }
        }

        /// <summary>
        /// Clicking anywhere outside the popup deactivates its form, which closes the list and
        /// returns the caret to the text box.
        /// </summary>
        private void frmPopup_Deactivate(object sender, EventArgs e)
        {
            try
            {
                CloseList();
                this.txtEdit.Select();
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            PaintControl(e.Graphics);
        }

        /// <summary>
        /// Paints the background and one border around the whole control, highlighted while the
        /// control or its text box has focus. This is why the focus handlers invalidate.
        /// </summary>
        private void PaintControl(Graphics g)
        {
            g.Clear(this.BackColor);
            DG.Controls.Utils.DrawControlBorder(g, this, this.ClientRectangle, this.txtEdit.Focused || this.Focused, BorderStyle.Fixed3D);
        }
        /// <summary>
        /// A layout error is reported rather than thrown, and the base resize handling still runs.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                SizeDBDropdownControls();
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            base.OnResize(e);

        }

        private void btnMag_Click(object sender, EventArgs e)
        {
            try
            {
                OpenList();
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }
        /// <summary>
        /// Runs from OnValidating. With unresolved text it shows a modal list of matches, using the
        /// search criteria and List filters. The user must pick one row and press OK to keep the
        /// text; otherwise the text is cleared and false cancels validation. Text that is empty or
        /// already resolved passes.
        /// </summary>
        protected bool ValidateText()
        {
            bool bValidate = true;
            if (this._sSelectedValue == "0" && this.txtEdit.Text.Length > 0)
            {
                DBCustomVList lstResolve = new DBCustomVList();
                DGLabel lblResolveMessage = new DGLabel();
                Button btnOK = new Button();
                Button btnCancel = new Button();

                Form frmResolve = new Form();
                TableLayoutPanel pnlResolve = new TableLayoutPanel();

                try
                {
                    lstResolve.SuspendLayout();
                    lblResolveMessage.SuspendLayout();
                    btnOK.SuspendLayout();
                    btnCancel.SuspendLayout();
                    frmResolve.SuspendLayout();
                    pnlResolve.SuspendLayout();

                    lstResolve.CheckBoxes = false;
                    // The list is as wide as the popup list's columns and 85 pixels high. It grows
                    // with the form, which sizes itself to its contents.
                    lstResolve.Size = new System.Drawing.Size(_lColumnsWidth, 85);
                    lstResolve.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
                    lstResolve.AllowColumnReorder = true;
                    lstResolve.FullRowSelect = true;
                    lstResolve.BorderStyle = BorderStyle.Fixed3D;
                    lstResolve.EmptyMessage = DG.Resources.Strings.StringGet(ME_NAME, "NoResultsFound");
                    lstResolve.DoubleClick += new EventHandler(lstResolve_DoubleClick);

                    lblResolveMessage.AutoSize = true;
                    lblResolveMessage.ReserveSpace = false;
                    lblResolveMessage.Required = false;
                    lblResolveMessage.WordWrapWidth = 600;
                    lblResolveMessage.Text = "[ResolveMessage]";
                    lblResolveMessage.Anchor = AnchorStyles.Left;

                    btnOK.AutoSize = true;
                    btnOK.DialogResult = DialogResult.OK;
                    btnOK.Text = "[Ok]";
                    btnOK.MinimumSize = new System.Drawing.Size(65, 0);
                    btnOK.Anchor = AnchorStyles.Right;

                    btnCancel.AutoSize = true;
                    btnCancel.DialogResult = DialogResult.Cancel;
                    btnCancel.Text = "[Cancel]";
                    btnCancel.MinimumSize = new System.Drawing.Size(65, 0);
                    btnCancel.Anchor = AnchorStyles.Right;

                    frmResolve.AutoSize = true;
                    frmResolve.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    frmResolve.Name = this.Name + "_ResolveForm";
                    lstResolve.Name = frmResolve.Name + "_List";
                    frmResolve.FormBorderStyle = FormBorderStyle.FixedDialog;
                    frmResolve.ShowInTaskbar = false;
                    frmResolve.StartPosition = FormStartPosition.CenterParent;
                    frmResolve.ShowIcon = false;
                    frmResolve.MinimizeBox = false;
                    frmResolve.MaximizeBox = false;
                    frmResolve.CancelButton = btnCancel;
                    frmResolve.AcceptButton = btnOK;
                    frmResolve.KeyPreview = true;
                    frmResolve.KeyUp += new KeyEventHandler(frmResolve_KeyUp);

                    pnlResolve.AutoSize = true;
                    pnlResolve.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    pnlResolve.ColumnCount = 3;
                    pnlResolve.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                    pnlResolve.ColumnStyles.Add(new ColumnStyle());
                    pnlResolve.ColumnStyles.Add(new ColumnStyle());

                    pnlResolve.Location = new System.Drawing.Point(0, 0);
                    pnlResolve.Margin = new Padding(0);
                    pnlResolve.Name = "pnlResolve";
                    pnlResolve.RowCount = 3;
                    pnlResolve.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    pnlResolve.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    pnlResolve.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    pnlResolve.TabIndex = 1;

                    pnlResolve.Controls.Add(lblResolveMessage, 0, 0);
                    pnlResolve.SetColumnSpan(lblResolveMessage, 3);

                    pnlResolve.Controls.Add(lstResolve, 0, 1);
                    pnlResolve.SetColumnSpan(lstResolve, 3);

                    pnlResolve.Controls.Add(btnOK, 1, 2);
                    pnlResolve.Controls.Add(btnCancel, 2, 2);
                    frmResolve.Controls.Add(pnlResolve);

                    StringBuilder sbQuery = new StringBuilder();
                    this.GetQueryWhere(sbQuery, this.GetQueryTextFromTextbox(), enmFilterSource.List, enmFilterLevel.Any);

                    lstResolve.SetListInfo(_oListDlg);
                    lstResolve.SetQueryWhere(sbQuery.ToString(), false);
                    lblResolveMessage.WordWrapWidth = _lColumnsWidth;
                    lstResolve.SortKey = -1;
                    lstResolve.Sorting = enmSortDirection.Ascending;
                    lstResolve.SortKey = 0;

                    lstResolve.Invalidate();
                    frmResolve.Refresh();
                    lstResolve.Focus();

                    // With no matches there is nothing to choose from: the text is cleared and
                    // validation fails without showing the dialog. Once the text is empty, the
                    // next validation passes.
                    if (lstResolve.VirtualListSize == 0)
                    {
                        bValidate = false;
                        SetDisplayText("");
                        return bValidate;
                    }
                    else if (lstResolve.VirtualListSize == 1)//Changing language for result of 1.  
                    {
                        frmResolve.Text = "Confirm data match";
                        lblResolveMessage.Text = "The entered value does not resolve to a key field, but a search using this value resulted in the following result.  Press Ok to accept the selected result or Cancel to clear the DBDropdown.";
                        lstResolve.SelectFirstVisibleListRow();
                    }
                    else
                    {
                        frmResolve.Text = "Resolve data match";
                        lstResolve.SelectedRows.Clear();
                        lblResolveMessage.Text = "The entered value does not resolve to a key field, but a search using this value resulted in the following results.  You can select a result and press Ok to accept it or Cancel to clear the DBDropdown.";
                    }

                    btnOK.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OK", btnOK);
                    btnCancel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Cancel", btnCancel);

                    lstResolve.ResumeLayout();
                    lblResolveMessage.ResumeLayout();
                    btnOK.ResumeLayout();
                    btnCancel.ResumeLayout();
                    frmResolve.ResumeLayout();
                    pnlResolve.ResumeLayout();

                    frmResolve.PerformLayout();

                    // The picked row's tag goes through the SelectedValue setter, so the value is
                    // looked up again and counts as already fired; this assignment itself raises
                    // no SelectedValueChanged.
                    if (frmResolve.ShowDialog(this) == DialogResult.OK && lstResolve.SelectedRows.Count == 1)
                    {
                        bValidate = true;
                        SelectedValue = lstResolve.SelectedRows[0].Tag.ToString();
                    }
                    else
                    {
                        bValidate = false;
                        SetDisplayText("");
                    }
                }
                finally
                {
                    lblResolveMessage.Dispose();
                    btnOK.Dispose();
                    btnCancel.Dispose();
                    lstResolve.DoubleClick -= new EventHandler(lstResolve_DoubleClick);
                    lstResolve.Dispose();
                    pnlResolve.Dispose();
                    frmResolve.KeyUp -= new KeyEventHandler(frmResolve_KeyUp);
                    frmResolve.Dispose();
                }
            }

            return bValidate;
        }
        /// <summary>
        /// F12 in the resolve dialog throws UserRequestedInputException out of the key handler,
        /// while in the popup list the same key is passed to DGControlErrors.OnError.
        /// </summary>
        private void frmResolve_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F12)
            {
                throw new UserRequestedInputException();
            }
        }
        /// <summary>
        /// Setting DialogResult on the modal form closes it as OK. This only happens when exactly
        /// one row is selected, which ValidateText also requires.
        /// </summary>
        private void lstResolve_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                CustomVList lst = (CustomVList)sender;
                if (lst.SelectedRows.Count == 1)
                {
                    lst.FindForm().DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }
        /// <summary>
        /// An exception inside ValidateText is reported and leaves e.Cancel as it was, so focus may
        /// still leave the control.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                e.Cancel = (!ValidateText());
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            base.OnValidating(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Invalidating the children as well redraws the focus border and the text box
            // together.
            this.Invalidate(true); ;
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            this.Invalidate(true); ;
            base.OnLostFocus(e);

        }
        /// <summary>
        /// Closes the list and replays a Tab so unresolved text gets one more search, then raises
        /// SelectedValueChanged if the value differs from the last one reported. Validating runs
        /// after Leave and handles text that is still unresolved.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            try
            {
                this._bEditing = false;

                CloseList();

                if (!this.DesignMode)
                {
                    HandleKeyStroke(new KeyEventArgs(Keys.Tab));
                }
                FireSelectedValueChanged();
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            base.OnLeave(e);

        }

        /// <summary>
        /// The row tag is used both as the displayed text and as the value. The list is closed
        /// before the event is raised, so handlers see a closed popup.
        /// </summary>
        private void lstDropDown_ItemClick(object sender, EventArgs e)
        {
            try
            {
                if (_lstDropDown.SelectedRows.Count > 0)
                {
                    SetDisplayText(_lstDropDown.SelectedRows[0].Tag.ToString());

                    object oSelectedValue = _lstDropDown.SelectedRows[0].Tag;
                    CloseList();
                    SetValueAndFireIfChanged(oSelectedValue.ToString());

                    _IsEmpty();

                    this.txtEdit.SelectAll();
                    this.txtEdit.Focus();
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        /// <summary>
        /// The list raises this while loading, before its form is shown, so sizing is forced.
        /// </summary>
        private void lstDropDown_QueryDetails(object sender, DBCustomVList.QueryDetailsEventArgs args)
        {
            SizeList(true);
        }

        /// <summary>
        /// Return accepts the highlighted row, Escape closes the list without changing the value,
        /// and F12 is passed to the error handler.
        /// </summary>
        private void lstDropDown_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    lstDropDown_ItemClick(sender, e);
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    CloseList();
                    this.txtEdit.Focus();
                }
                else if (e.KeyCode == Keys.F12)
                {
                    DGControlErrors.OnError(this, new UserRequestedInputException());
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        private void txtEdit_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Down or F4 opens the list only if it is closed. Marking the key handled stops
                // the text box from acting on it.
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.F4)
                {
                    if (!_bListOpen)
                    {
                        btnMag.Focus();
                        OpenList();
                    }
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Escape)
                {
                    // Up or Escape closes the list and leaves the text and value as they are.
                    CloseList();
                }

            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        private void txtEdit_LostFocus(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }
        private void txtEdit_GotFocus(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        /// <summary>
        /// Re-entering the text box closes any popup still open, for example after focus came back
        /// from elsewhere.
        /// </summary>
        private void txtEdit_Enter(object sender, EventArgs e)
        {
            try
            {
                CloseList();
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        private void txtEdit_Move(object sender, EventArgs e)
        {
            try
            {
                SizeList();
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        private void txtEdit_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                HandleKeyStroke(e);
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        /// <summary>
        /// Only edits not made by SetDisplayText set the editing flag; OnLeave clears it.
        /// </summary>
        private void txtEdit_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_bSettingDisplayText)
                {
                    _bEditing = true;
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        /// <summary>
        /// GetFieldValue returns "" for an unresolved value or at design time, so callers get ""
        /// rather than null.
        /// </summary>
        public string GetFieldValueNZString(string fieldName)
        {
            string DBVal = GetFieldValue(fieldName);
            if (DBVal == null)
                DBVal = "";
            return DBVal;
        }


        public double GetFieldValueDouble(string fieldName)
        {
            return Convert.ToDouble(GetFieldValue(fieldName));
        }

        public double GetFieldValueDoubleNZ(string fieldName)
        {
            string value = GetFieldValue(fieldName);

            if (string.IsNullOrEmpty(value))
                return 0.0;
            else
                return Convert.ToDouble(value);
        }

        public double GetFieldValueCurrency(string fieldName)
        {
            return Convert.ToDouble(GetFieldValue(fieldName));
        }

        public string GetFieldValueString(string fieldName)
        {
            return GetFieldValue(fieldName);
        }

        /// <summary>
        /// "", "0" and any case of "false" give false; every other value, such as "1", "True" or
        /// "Y", gives true.
        /// </summary>
        public bool GetFieldValueBool(string fieldName)
        {
            string value = GetFieldValue(fieldName);
            return !string.IsNullOrEmpty(value) && value != "0" && value.ToLower() != "false";
        }

        public int GetFieldValueInt(string fieldName)
        {
            return Convert.ToInt32(GetFieldValue(fieldName));
        }

        /// <summary>
        /// DateTime.Parse throws on "", so an unresolved value throws here; the NZ variant returns
        /// DateNull instead.
        /// </summary>
        public DateTime GetFieldValueDateTime(string fieldName)
        {
            return DateTime.Parse(GetFieldValue(fieldName));
        }

        /// <summary>
        /// Empty or unparsable text yields DateNull instead of an exception.
        /// </summary>
        public DateTime GetFieldValueNZDateTime(string fieldName)
        {
            string value = GetFieldValue(fieldName);
            DateTime dt;
            if (!string.IsNullOrEmpty(value) && DateTime.TryParse(value, out dt))
            {
                return dt;
            }
            else
            {
                return DG.DB.Utils.Basic.DateNull;
            }
        }

        /// <summary>
        /// Same as GetFieldValueIntNz: empty gives 0, and other text must parse as an Int32 or
        /// Convert.ToInt32 throws.
        /// </summary>
        public int GetFieldValueID(string fieldName)
        {
            string value = GetFieldValue(fieldName);

            if (string.IsNullOrEmpty(value))
                return 0;
            else
                return Convert.ToInt32(value);
        }

        public int GetFieldValueIntNz(string fieldName)
        {
            string value = GetFieldValue(fieldName);

            if (string.IsNullOrEmpty(value))
                return 0;
            else
                return Convert.ToInt32(value);
        }

        /// <summary>
        /// Reads one column of the selected row by case-insensitive name. It first tries the cached
        /// row, reloading the row with SELECT * when the cache is stale or empty. A column still
        /// not found is queried alone by name; a failed single-column read gives "".
        /// </summary>
        private string GetFieldValue(string sFieldName)
        {
            sFieldName = sFieldName.ToLower();
            string sReturn = null;
            bool bGotValue = false;
            if (!DesignMode && this._sSelectedValue != "0")
            {
                string sSQLComm;
                bool useQuotes = true;
                // A clean, filled cache is trusted. A name missing from it skips the reload and
                // goes straight to the single-column query.
                if (!_bFieldValueMapDirty && _FieldValues.Count > 0)
                {
                    bGotValue = this._FieldValues.TryGetValue(sFieldName, out sReturn);
                }
                if (!bGotValue)
                {
                    if (_FieldValues.Count == 0 || _bFieldValueMapDirty)
                    {
                        //It seems that the field values didn't get loaded to the properties collection. 
                        //Let's get them now.
                        this._FieldValues.Clear();

                        sSQLComm = "SELECT *" + " " + _sFrom;
                        sSQLComm = sSQLComm + " WHERE " + _sPrimaryDataField + " = ";

                        if (useQuotes)
                        {
                            sSQLComm = sSQLComm + "'";
                        }

                        // The key is compared as quoted text with apostrophes doubled, so "O'B" is
                        // sent as 'O''B'.
                        sSQLComm = sSQLComm + _sSelectedValue.Replace("'", "''");

                        if (useQuotes)
                        {
                            sSQLComm = sSQLComm + "'";
                        }
                        try
                        {
                            Results rs;
                            Connection.GetResults(sSQLComm, out rs);
                            int columnCount = rs.ColumnCount();
                            
                            for (int i = 0; i < columnCount; i++)
                            {
                                try // We want to make sure we don't add a 'HIERARCHYID' to the _FieldValues
                                {
                                    // A column whose type or value can't be read is skipped by the
                                    // empty catch. A repeated column name from a join makes Add
                                    // throw, so the first occurrence is kept.
                                    if (rs.FieldType(i) != null) 
                                    {
                                        // Flatten the field name so that we don't have to worry 
                                        // about case consistancy issues when we do lookups
                                        string Key = rs.FieldName(i);
                                        Key = Key.ToLower();
                                        string Val = rs.FieldValue(i).ToString();
                                        Val = Val.Trim();
                                        this._FieldValues.Add(Key, Val);
                                    }
                                }
                                catch { }
                            }
                            Connection.CloseResults(rs);
                            this._bFieldValueMapDirty = false;
                        }
                        catch
                        {
                            // A failed row load leaves the cache marked stale, so the next call
                            // tries the load again.
                            this._bFieldValueMapDirty = true;
                        }
                        bGotValue = this._FieldValues.TryGetValue(sFieldName, out sReturn);
                    }
                }
                if (!bGotValue)
                {
                    try
                    {
                        // The field name is inserted into the SQL as given (lower-cased), so it
                        // may be a column or an expression the SELECT * result lacks.
                        sSQLComm = "SELECT " + sFieldName + " " + this._sFrom;
                        sSQLComm = sSQLComm + " WHERE " + _sPrimaryDataField + " = ";
                        if (useQuotes)
                        {
                            sSQLComm = sSQLComm + "'";
                        }
                        sSQLComm = sSQLComm + _sSelectedValue.Replace("'", "''");
                        if (useQuotes)
                        {
                            sSQLComm = sSQLComm + "'";
                        }

                        Results rs;
                        Connection.GetResults(sSQLComm, out rs);

                        try
                        {
                            string result = rs.FieldValue(0).ToString();
                            result = result.Trim();
                            sReturn = result;
                        }
                        catch
                        {
                            sReturn = "";
                        }

                        Connection.CloseResults(rs);
                    }
                    catch
                    {
                        sReturn = "";
                    }
                }
                return sReturn;
            }
            else
            {
                // To make sure we always get a fresh batch from the database as soon as we 
                // get a value selected
                this._bFieldValueMapDirty = true;

                return "";
            }
            
        }

        /// <summary>
        /// Removing the ThemeChanged handler releases this control from the static event.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DGControlErrors.ThemeChanged -= new EventHandler(DGControlErrors_ThemeChanged);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box is multiline so SizeDBDropdownControls can set its height freely. The
        /// button is left out of the tab order so Tab moves from the text box straight to the next
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DGDBDropdown));
            this.btnMag = new System.Windows.Forms.Button();
            this.txtEdit = new DGTextbox();
            this.SuspendLayout();
            // 
            // btnMag
            // 
            this.btnMag.BackColor = System.Drawing.SystemColors.Control;
            this.btnMag.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnMag.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnMag.Image = ((System.Drawing.Image)(resources.GetObject("btnMag.Image")));
            this.btnMag.Location = new System.Drawing.Point(291, 0);
            this.btnMag.Margin = new System.Windows.Forms.Padding(0);
            this.btnMag.Name = "btnMag";
            this.btnMag.Size = new System.Drawing.Size(20, 21);
            this.btnMag.TabIndex = 2;
            this.btnMag.TabStop = false;
            this.btnMag.UseVisualStyleBackColor = false;
            this.btnMag.Click += new System.EventHandler(this.btnMag_Click);
            // 
            // txtEdit
            // 
            this.txtEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtEdit.Location = new System.Drawing.Point(0, 0);
            this.txtEdit.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.txtEdit.Multiline = true;
            this.txtEdit.Name = "txtEdit";
            this.txtEdit.Size = new System.Drawing.Size(286, 21);
            this.txtEdit.TabIndex = 0;
            this.txtEdit.WordWrap = false;
            this.txtEdit.TextChanged += new System.EventHandler(this.txtEdit_TextChanged);
            this.txtEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEdit_KeyDown);
            this.txtEdit.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtEdit_KeyUp);
            this.txtEdit.Enter += new System.EventHandler(this.txtEdit_Enter);
            // 
            // DGDBDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.btnMag);
            this.Controls.Add(this.txtEdit);
            this.Name = ME_NAME;
            this.Size = new System.Drawing.Size(311, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }

}
