/*
 * Provides a lookup box that resolves typed text or a drop-down pick to one database record, then
 * shows that record's code and description. SetControlType must run first, because it stores the
 * SQL parts, the ID field and the column settings that every query reads. Each edit goes through
 * ProcessSearchTextInput and RunSearchQuery, which run a TOP 1 query on the primary field and then
 * on the secondary field. The result is stored in _lstMatchedRow, where index 0 holds the ID,
 * index 1 the code and index 2 the description. A hint window, a drop-down list and a custom menu
 * read that same row, and GetFieldValue loads further columns on demand and caches them per
 * record.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using DG.Controls.CustomLists;
using DG.Common;
using DG.DB.Utils.ControlBL;

namespace DG.Controls
{
  /// <summary>
  /// The control is built from txtEdit, btnMag, which opens the list, and btnMenu, which opens the
  /// caller-defined menu. Before SetControlType has run, _oListDlg and _sIDDataField are unset, so
  /// the query builders and the column-based properties have nothing to read.
  /// </summary>
  public class DGLookup : UserControl, ISupportInitialize
  {
    #region constants, enums, declarations

    private const string ME_NAME = "DGLookup";

    /// <summary>
    /// Created on mouse enter with an 800 ms interval and disposed on its first tick or on mouse
    /// leave, so at most one hover timer exists at a time.
    /// </summary>
    private Timer _oHoverTimer;

    const string
      REGKEY_LOOKUPS = @"Software\Example Vendor Inc\e-automate\LookUp\ColumnWidth";

    private int
      _lColumnsWidth;
    /// <summary>
    /// Query fragments copied from the lookup type by SetControlType and combined by GetQueryWhere
    /// and GetAutoFillQuery. _sOrderBy is built from the second select field.
    /// </summary>
    private string
      _sSelect,
      _sFrom,
      _sStaticBaseConstraints,
      _sSelectionConstraints,
      _sSearchCriteria,
      _sGrouping,
      _sOrderBy,
      _sColumnStringEx,
      _sBranchIDList;
    private bool
      _bHideSystemCodes;
    /// <summary>
    /// _sLastQuerySubmitted, _sLastQueryMatch and _sLastQueryFail let ProcessSearchTextInput skip a
    /// database round trip when the new text can only give the same answer. ClearQueryHistory
    /// resets all three whenever a constraint changes.
    /// </summary>
    private string
      _sIDDataField,
      _sLastQuerySubmitted,
      _sLastQueryMatch,
      _sLastQueryFail,
      _sConstraint;
    /// <summary>
    /// _bStringID sends SetIDAndDoQuery through the quoted IDString path. _bEditing is true while
    /// the user is typing, and it changes how the query text, the hints and the matched-row data
    /// behave.
    /// </summary>
    private bool
      _bShowMenu,
      _bStringID,
      _bEditing;

    /// <summary>
    /// _bSettingLookupText is raised around programmatic writes to txtEdit.Text so that
    /// txtEdit_TextChanged does not treat them as user typing and start a search.
    /// </summary>
    private bool
      _bDoLookupEvent,
      _bSettingLookupText;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object OcxState;

    private FormHints _frmHints;
    /// <summary>
    /// Tracks whether the pointer is over txtEdit while mouse events are captured from the parent,
    /// so that only transitions raise the synthetic enter and leave.
    /// </summary>
    private bool _bMouseInBounds;
    /// <summary>
    /// True between a successful OpenList and the next CloseList. OpenList reads it to toggle the
    /// list.
    /// </summary>
    private bool _bListOpen;
    /// <summary>
    /// Short retry timer used when a new search arrives while the background query thread is still
    /// alive.
    /// </summary>
    private Timer _tmrInputDelay;
    private DG.Common.Utils.TrackedThreads.TrackedThread _threadSearchQuery;
    /// <summary>
    /// Set when txtEdit is entered and cleared by HandleLeaving, so leave handling runs once per
    /// visit.
    /// </summary>
    private bool _bHandleLeaving;
    private IContainer components;

    /// <summary>
    /// Selects which clauses GetQueryWhere adds. Quick and List add the selection constraints,
    /// _sConstraint and the branch filter; Code adds only the static and keyed base constraints.
    /// Only List ignores the quick-search exclusion of the secondary field.
    /// </summary>
    private enum enmFilterSource
    {
      Code,
      Quick,
      List
    }

    /// <summary>
    /// Selects the search predicate in GetQueryWhere: an exact ID, an exact, starts-with or
    /// contains match on the primary field, a starts-with or contains match on the secondary field,
    /// or the lookup type's own search criteria.
    /// </summary>
    private enum enmFilterLevel
    {
      ID,
      PrimaryFull,
      PrimaryStart,
      PrimaryContains,
      SecondaryStart,
      SecondaryContains,
      Any
    }

    #endregion constants, enums, declarations

    #region Security (FLS)
    /// <summary>
    /// Required security right to view this control. Setting to -1 will ignore right level
    /// </summary>
    [Category("RightToView"),
    Description("Required security right to view this control")]
    public long RightToView
    {
      get;
      set;
    }
    /// <summary>
    /// Required security right to modify this control. Setting to -1 will ignore right level
    /// </summary>
    [Category("RightToModify"),
     Description("Required security right to modify this control")]
    public long RightToModify
    {
      get;
      set;
    }
    /// <summary>
    /// Enables or disables the control based on security.
    /// </summary>
    /// <remarks>
    /// Hides the control if no modify or view rights, and disables it if only view rights.
    /// If both RightToModifty and RightToView are -1 or enabled through FLSOverride or AllRights, the control will not be hidden nor disabled
    /// The Enabled and Visible states can be permanently overriden by manually controlling them.
    /// </remarks>
    public void CheckFLS()
    {
      // Nothing is enforced when both rights are -1, when the control is not yet on a form, or in
      // the designer. In those cases the states the caller set are kept.
      if ((RightToModify == -1 && RightToView == -1) || FindForm() == null || DesignMode)
        return;
      // Hides the control only when the user holds neither right. This method only turns Visible
      // and Enabled off and never back on, so a manual re-enable is needed to restore them.
      if (Visible && !FieldLevelSecurity.IsUserAuthorized(RightToModify, FindForm()) && !FieldLevelSecurity.IsUserAuthorized(RightToView, FindForm()))
      {
        Visible = false;
        Invalidate();
      }
      // A user with the view right but without the modify right still sees the control, in its
      // disabled state.
      if (Enabled && !FieldLevelSecurity.IsUserAuthorized(RightToModify, FindForm()) && !DesignMode)
      {
        Enabled = false;
        Invalidate();
      }
    }
    #endregion

    #region Events
    /// <summary>
    /// A disabled control receives no mouse events, so the parent's mouse events are captured to
    /// keep hints and the context menu working. SetBackColor then grays the box.
    /// </summary>
    protected override void OnEnabledChanged(EventArgs e)
    {
      if (!Enabled)
      {
        CaptureMouseFromParent();
      }
      SetBackColor();
      CheckFLS();
      base.OnEnabledChanged(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      CheckFLS();
      base.OnVisibleChanged(e);
    }
    #endregion Events

    #region Textbox Events
    private void txtEdit_MouseEnter(object sender, System.EventArgs e)
    {
      try
      {
        // The Visible check stops hints from being armed for a hidden control. The null check
        // keeps a second enter from stacking timers.
        if (Visible && _oHoverTimer == null)
        {
          _oHoverTimer = new Timer();
          _oHoverTimer.Tick += new EventHandler(_oHoverTimer_Tick);
          _oHoverTimer.Interval = 800;
          _oHoverTimer.Start();
        }
      }
      catch( Exception Ex )
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void txtEdit_MouseDown(object sender, MouseEventArgs e)
    {
      try
      {
        ConfigureContextMenu();
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    /// <summary>
    /// Menu positions come from SetControlType: 0 Cut, 1 Copy (a submenu with one entry per
    /// column), 2 Paste, 3 Delete, 4 separator, 5 Select All. Select All is enabled only when some
    /// text is not yet selected.
    /// </summary>
    private void ConfigureContextMenu()
    {
      txtEdit.ContextMenu.MenuItems[0].Enabled = (txtEdit.Text.Length > 0) && txtEdit.Enabled && !txtEdit.ReadOnly;
      if( _lstMatchedRow.Count > 0 )
      {
        txtEdit.ContextMenu.MenuItems[1].Enabled = true;
        for( int i = 0; i < txtEdit.ContextMenu.MenuItems[1].MenuItems.Count; i++ )
        {
          // Submenu entry i copies _lstMatchedRow[i + 1], because entry 0 of the row holds the
          // record ID. An entry is disabled when that column is empty.
          if( ( _lstMatchedRow.Count >= ( i + 1 ) ) && !string.IsNullOrEmpty( _lstMatchedRow[i + 1].ToString() ) )
            txtEdit.ContextMenu.MenuItems[1].MenuItems[i].Enabled = true;
          else
            txtEdit.ContextMenu.MenuItems[1].MenuItems[i].Enabled = false;
        }
      }
      else
      {
        txtEdit.ContextMenu.MenuItems[1].Enabled = false;
      }
      txtEdit.ContextMenu.MenuItems[2].Enabled = txtEdit.Enabled && !txtEdit.ReadOnly;
      txtEdit.ContextMenu.MenuItems[3].Enabled = txtEdit.Text.Length > 0 && txtEdit.Enabled && !txtEdit.ReadOnly;
      txtEdit.ContextMenu.MenuItems[5].Enabled = txtEdit.Text.Length > 0 && txtEdit.Text != txtEdit.SelectedText && txtEdit.Enabled && !txtEdit.ReadOnly;
    }

    private void txtEdit_CutTextClick(Object sender, System.EventArgs args)
    {
      try
      {
        if (!Focused)
        {
          Focus();
        }
        txtEdit.Cut();
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void txtEdit_CopyTextClick(Object sender, System.EventArgs args)
    {
      try
      {
        if (!Focused)
        {
          Focus();
        }
        string sText = "";
        // The position of the clicked submenu entry plus one gives the matching _lstMatchedRow
        // index, so the first entry copies index 1, the code. When the row is too short, CodeField
        // is copied instead.
        int iIndex = txtEdit.ContextMenu.MenuItems[1].MenuItems.IndexOf((MenuItem)sender) + 1;
        if (_lstMatchedRow.Count > iIndex)
        {
          sText = _lstMatchedRow[iIndex].ToString();
        }
        else
        {
          sText = CodeField;
        }
        if (!string.IsNullOrEmpty(sText))
        {
          try
          {
            // The clipboard may be held by another process, so the call retries 5 times 200 ms
            // apart and then swallows the ExternalException rather than reporting it.
            Clipboard.SetDataObject(sText, true, 5, 200);
          }
          catch (System.Runtime.InteropServices.ExternalException) { }
        }
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void txtEdit_PasteTextClick(Object sender, System.EventArgs args)
    {
      try
      {
        if (!Focused)
        {
          Focus();
        }
        try
        {
          if (Clipboard.ContainsText())
          {
            // Pasting plain text through txtEdit.Paste replaces the selection and raises
            // TextChanged, which starts a search like typing does.
            txtEdit.Paste(Clipboard.GetText());
          }
        }
        catch (System.Runtime.InteropServices.ExternalException) { }
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void txtEdit_DeleteTextClick(Object sender, System.EventArgs args)
    {
      try
      {
        if (!Focused)
        {
          Focus();
        }
        // Clearing the text raises TextChanged. ProcessSearchTextInput then sees blank text and
        // resets the lookup to no record.
        txtEdit.Text = "";
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void txtEdit_SelectAllClick(Object sender, System.EventArgs args)
    {
      try
      {
        if (!Focused)
        {
          Focus();
        }
        txtEdit.SelectAll();
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    /// <summary>
    /// Stops, unhooks and disposes the hover timer so a later MouseEnter can create a fresh one.
    /// </summary>
    private void StopHoverTimer()
    {
      if (_oHoverTimer != null)
      {
        _oHoverTimer.Stop();
        _oHoverTimer.Tick -= new EventHandler(_oHoverTimer_Tick);
        _oHoverTimer.Dispose();
        _oHoverTimer = null;
      }
    }

    private void _oHoverTimer_Tick(object sender, EventArgs e)
    {
      try
      {
        // The timer is one-shot: it is torn down first, and hints appear only if the pointer is
        // still inside txtEdit when the 800 ms elapse.
        StopHoverTimer();
        // tooltip window resolution issue:
        //  if form is closed prior to decay, a control from the hint window will receive a mouse leave message and will cause an error
        try
        {
          if (!Disposing)
          {
            if (txtEdit.ClientRectangle.Contains(txtEdit.PointToClient(Control.MousePosition)))
            {
              TryShowHints();
            }
          }
        }
        catch { }
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void txtEdit_MouseLeave(object sender, EventArgs e)
    {
      try
      {
        StopHoverTimer();
        TryHideHints();
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }
    #endregion Textbox Events

    #region Public Event declarations
    public event DGLookupIDEventHandler LookupID;
    private int _iLastFired = -1;
    public delegate void DGLookupIDEventHandler(object sender, DGLookupIDEventArgs e);

    /// <summary>
    /// Non-forced form, used on leave and on validation, so an unchanged ID does not raise the
    /// event again.
    /// </summary>
    private bool OnLookupID()
    {
      return this.OnLookupID(false);
    }

    /// <summary>
    /// Raises LookupID only when the current ID differs from _iLastFired, or when bForce is set. A
    /// non-numeric _sID parses to 0. For example, after firing for 42, another call while the ID is
    /// still 42 returns false.
    /// </summary>
    protected virtual bool OnLookupID(bool bForce)
    {
      if ((LookupID != null))
      {
        int iVal = 0;
        int.TryParse(_sID, out iVal);
        if (bForce || (_iLastFired != iVal))
        {
          _iLastFired = iVal;
          LookupID(this, new DGLookupIDEventArgs(iVal));
          return true;
        }
      }
      return false;
    }

    public event ListEventHandler ListClosing;
    public event ListEventHandler ListOpening;
    public delegate void ListEventHandler(object sender, ListEventArgs e);

    /// <summary>
    /// The list and the key "Lookup_" plus the lookup type are passed so that handlers can read or
    /// save list settings under the same key used for _oListDlg.DialogType. Handler exceptions are
    /// reported here instead of propagating into CloseList.
    /// </summary>
    protected virtual void OnListClosing()
    {
      if (ListClosing != null)
      {
        try
        {
          ListClosing(this, new ListEventArgs(_lstDropDown, "Lookup_" + _sLookUpType));
        }
        catch (Exception Ex)
        {
          DGControlErrors.OnError( this, Ex );
        }
      }
    }
    /// <summary>
    /// Raised by _DBPopulateList after the sort reset and before the default sort key is applied,
    /// so a handler can choose its own SortKey.
    /// </summary>
    protected virtual void OnListOpening()
    {
      if (ListOpening != null)
      {
        try
        {
          ListOpening(this, new ListEventArgs(_lstDropDown, "Lookup_" + _sLookUpType));
        }
        catch (Exception Ex)
        {
          DGControlErrors.OnError( this, Ex );
        }
      }
    }

    public event EventHandler NewItem;
    #endregion Public Event declarations

    #region Public Properties

    public int ShowButtons {set{} }

    public event DGLookupIsEmptyEventHandler IsEmpty;
    public delegate void DGLookupIsEmptyEventHandler(object sender, DGLookupIsEmptyEventArgs e);
    #endregion Public Properties

    #region Temp Variable Declarations

    public event EventHandler MenuClick;
    #endregion Temp Variable Declarations

    #region EventArg Declarations

    /// <summary>
    /// Carries the ID parsed from the matched row, 0 when there is no record.
    /// </summary>
    public class DGLookupIDEventArgs : EventArgs
    {
      public int iD;

      public DGLookupIDEventArgs(int ID)
      {
        iD = ID;
      }
    }
    public class ListEventArgs : EventArgs
    {
      public CustomVList List = null;
      public string ListKey = "";

      public ListEventArgs(CustomVList oList, string sListType)
      {
        List = oList;
        ListKey = sListType;
      }
    }
    public class DGLookupIsEmptyEventArgs : EventArgs
    {
      public bool bIsEmpty;

      public DGLookupIsEmptyEventArgs(bool bIsEmpty)
      {
        this.bIsEmpty = bIsEmpty;
      }
    }
    #endregion EventArg Declarations

    #region Class MenuItem Definition

    /// <summary>
    /// One entry of the caller-defined menu. iGroupID is -1 for plain items and shared by checkmark
    /// items that exclude each other. bFilterItem items are placed in the Filter submenu and drive
    /// the magnifier image.
    /// </summary>
    private class DGLookupMenuItem
    {
      public string sItemDisplay;
      public string sItemKey;
      public bool bCheckmark;
      public bool bChecked;
      public bool bEnabled;
      public bool bFilterItem;
      public int iGroupID;
    }

    /// <summary>
    /// Keyed extra WHERE clauses added to every query. AddBaseConstraint with an existing key
    /// replaces that clause.
    /// </summary>
    private Dictionary<string, string> _lstBaseConstraints = new Dictionary<string, string>();
    private string _sLookUpType = "";
    /// <summary>
    /// Entries are added in select order by SetMatchedRowData: the ID first, then one entry per
    /// column setting, so positions 1 and 2 are the code and the description.
    /// </summary>
    private OrderedDictionary _lstMatchedRow = new OrderedDictionary(); // The current matched record for the current query.
    private Dictionary<string, string> _arFieldValues = new Dictionary<string, string>(); // Collection of field values for any current record pulled from the database not part of the primary query.
    /// <summary>
    /// Emptiness last reported through IsEmpty. _IsEmpty compares against it to raise the event on
    /// changes only.
    /// </summary>
    private bool _bIsEmpty = true;
    /// <summary>
    /// Cleared when the second column carries the DoNotDisplay hint. The description then never
    /// shows as shadow text, and Ctrl+Shift+C does nothing.
    /// </summary>
    private bool _bDisplaySecondaryField = true;
    /// <summary>
    /// Cleared by the QuickSearchExcluded hint or the AR_INVOICE_NUMBER type. Code and Quick
    /// searches then turn secondary-field predicates into a no-match.
    /// </summary>
    private bool _bQuickSearchSecondaryField = true;

    #endregion Class MenuItem Definition

    #region Other Class-level Declarations

    private ToolTip _oFilterToolTip = new ToolTip();
    private List<DGLookupMenuItem> _MenuItems = new List<DGLookupMenuItem>();
    private ContextMenu _ContextMenu = new ContextMenu();

    #endregion Other Class-level Declarations

    #region Class Methods
    /// <summary>
    /// UserPaint with double buffering lets PaintControl draw the border without flicker. The
    /// static ThemeChanged subscription is undone in DetachAllParents so that the static event does
    /// not keep a disposed control reachable.
    /// </summary>
    public DGLookup()
    {
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.UserPaint, true);

      InitializeComponent();
      // This should really be done by the apps and not the controls. =(
      this.BorderStyle = BorderStyle.None;
      btnMenu.Visible = false;
      _bShowMenu = false;
      btnMenu.Enabled = false;
      btnMag.FlatStyle = FlatStyle.Flat;
      btnMenu.FlatStyle = FlatStyle.Flat;

      _oFilterToolTip.IsBalloon = true;
      DGControlErrors.ThemeChanged += new System.EventHandler(DGControlErrors_ThemeChanged);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // clean up members
        _CleanUpSessionVars();
        // Unhooks the static ThemeChanged handler, the host Move and FormClosed handlers and any
        // captured parent mouse handlers before the popup forms are disposed.
        this.DetachAllParents();

        // event handlers are not calculated during GC so we'll do it now during dispose
        //  this is required to break circuler delegates of handlers, 
        //  without it they will not get cleaned up, and the not certain time of when they do..
        if (_frmHints != null)
        {
          _frmHints.Paint -= new PaintEventHandler(frmHints_Paint);
          _frmHints.Dispose();
        }
        _frmHints = null;

        if (_oHoverTimer != null)
        {
          _oHoverTimer.Tick -= new EventHandler(_oHoverTimer_Tick);
        }
        _oHoverTimer = null;

        // The list and the popup are normally already disposed by CloseList. This covers disposal
        // while the list is still open.
        if (_lstDropDown != null)
        {
          _lstDropDown.ItemClick -= new EventHandler(this.lstDropDown_ItemClick);
          _lstDropDown.KeyDown -= new KeyEventHandler(this.lstDropDown_KeyDown);
          _lstDropDown.QueryDetails -= new DBCustomVList.QueryDetailsEventHandler(this.lstDropDown_QueryDetails);
          _lstDropDown.Dispose();
        }
        _lstDropDown = null;

        if (_frmPopup != null)
        {
          _frmPopup.Deactivate -= new EventHandler(frmPopup_Deactivate);
          _frmPopup.Dispose();
        }
        _frmPopup = null;
      }

      // let the base class dispose of itself
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Forwards the font to txtEdit so that the text and the hint measurements in frmHints_Paint
    /// use the same font.
    /// </summary>
    public override Font Font
    {
      get
      {
        return base.Font;
      }
      set
      {
        base.Font = value;
        txtEdit.Font = value;
      }
    }

    private void DGControlErrors_ThemeChanged(object sender, EventArgs e)
    {
      btnMag.PerformLayout();
      btnMenu.PerformLayout();
      this.SizeLookupControls();
    }

    #endregion Class Methods

    #region Such Methods! Wow!

    #region Field Resolving

    /// <summary>
    /// Field expression stored in the Tag of the first column by SetControlType, which is select
    /// field 1 right after the ID. It is the field that starts-with searches and the ORDER BY use.
    /// </summary>
    private string PrimaryDataField
    {
      get
      {
        if (_oListDlg.ColumnSettings.Count > 0)
          return ((ColumnInfo)_oListDlg.ColumnSettings[0]).Tag.ToString();
        return "";
      }
    }

    /// <summary>
    /// Tag of the second column, empty when there is only one column. RunSearchQuery skips the
    /// secondary fallback when it is empty.
    /// </summary>
    private string SecondaryDataField
    {
      get
      {
        if (_oListDlg.ColumnSettings.Count > 1)
          return ((ColumnInfo)_oListDlg.ColumnSettings[1]).Tag.ToString();
        return "";
      }
    }

    private void SetIDAndDoQuery(int iID)
    {
      this.SetIDAndDoQuery(iID, false);
    }

    /// <summary>
    /// An ID of zero or less resets the text, the row and the caches. Otherwise string-keyed
    /// lookups go through IDString, which quotes the value, and numeric ones load the row directly
    /// with _DoDBQueryForData.
    /// </summary>
    private void SetIDAndDoQuery(int iID, bool bForceFireLookupIDEvent)
    {
      if (iID <= 0)
      {
        _lstMatchedRow.Clear();
        this.ClearLookupText();
        this.ClearMatchedRowData();
        if (bForceFireLookupIDEvent)
          this.OnLookupID(true);
        _IsEmpty();
        return;
      }
      string sID = iID.ToString();
      if (_bStringID)
      {
        IDString = sID;
      }
      else
      {
        _DoDBQueryForData(sID);
        _IsEmpty();
        if( bForceFireLookupIDEvent)
          this.OnLookupID(true);
      }
    }

    /// <summary>
    /// Disables lookup when set to true
    /// </summary>
    public int LockLookup
    {
      // Integer setter for callers that pass flags: any nonzero value locks the control. A locked
      // control also drops out of the tab order.
      set
      {
        bLockLookup = value != 0;
        TabStop = (value == 0);
      }
    }

    /// <summary>
    /// Disables text box and lookup capabilities when set to true
    /// </summary>
    private bool bLockLookup
    {
      // Write-only. Locking makes the text read-only and disables the magnifier button, and
      // SetBackColor then shows the Control background.
      set
      {
        txtEdit.ReadOnly = value;
        btnMag.Enabled = (value == false);
        SetBackColor();
        btnMenu.Invalidate();
      }
    }

    private void SetBackColor()
    {
      BackColor = (txtEdit.Enabled && !txtEdit.ReadOnly) ? SystemColors.Window : SystemColors.Control;
    }

    private void ClearLookupText()
    {
      this.SetLookupText("","");
    }

    /// <summary>
    /// ShadowText is set before Text because the TextChanged that Text raises is suppressed by the
    /// flag. TrimStart with an empty array removes leading white space, so a value like "  ABC" is
    /// shown as "ABC".
    /// </summary>
    private void SetLookupText( string str, string shadow )
    {
      _bSettingLookupText = true;
      txtEdit.ShadowText = shadow;
      txtEdit.Text = str.TrimStart(new char[ ] { } );
      _bSettingLookupText = false;
    }

    /// <summary>
    /// Sets the image on the button to show the participation in data filtering
    /// </summary>
    /// <param name="bFiltered">Sets the button ( filtered = True / unfiltered = False )</param>
    private void SetMagImage(bool bFiltered)
    {
      // The filtered image signals that at least one filter menu item is checked. CheckMenuItem
      // and UncheckMenuItem keep it in sync.
      if (bFiltered)
        this.btnMag.ButtonImage = Properties.Resources.magnifierFiltered;
      else
        this.btnMag.ButtonImage = Properties.Resources.magnifier;
    }
    #endregion Field Resolving

    #region GetFieldValueX
    /// <summary>
    /// Returns the specified field_value as a string, with a null check performed
    /// </summary>
    /// <param name="fieldName">The name of the field to return</param>
    /// <returns>Null Sanitized value of the specified field</returns>
    public string GetFieldValueNZString(string fieldName)
    {
      // GetFieldValue already returns "" for design mode, for no record and for failed queries, so
      // the null check matters only if a lookup yields null.
      string method_value = GetFieldValue(fieldName);
      if (method_value == null)
        method_value = "";
      return method_value;
    }

    /// <summary>
    /// Returns the specified field_value as a double
    /// </summary>
    /// <param name="fieldName">The name of the field to return</param>
    /// <returns>Double value of the given field name</returns>
    public double GetFieldValueDouble(string fieldName)
    {
      return Convert.ToDouble(GetFieldValue(fieldName));
    }

    /// <summary>
    /// Returns the specified field_value as a double with a null check performed
    /// </summary>
    /// <param name="fieldName">The name of the field to return</param>
    /// <returns>Null sanitizied double value of the given field name</returns>
    public double GetFieldValueDoubleNZ(string fieldName, bool bApplyFullWhere)
    {
      // bApplyFullWhere applies the list constraints and the search text to the row query, so a
      // record outside the current filter gives 0.
      string method_value = GetFieldValue(fieldName,bApplyFullWhere);
      if (method_value == null || method_value.Length == 0)
        return 0;
      return Convert.ToDouble(method_value);
    }

    // overload
    public double GetFieldValueDoubleNZ(string fieldName)
    {
      string method_value = GetFieldValue(fieldName);
      if (method_value == null || method_value.Length == 0)
        return 0;
      return Convert.ToDouble(method_value);
    }

    /// <summary>
    /// Returns the specified field_value as a currency value
    /// </summary>
    /// <param name="fieldName">The name of the field to return</param>
    /// <returns>Currency vale of the specified field_name</returns>
    public double GetFieldValueCurrency(string fieldName)
    {
      // An empty value from GetFieldValue goes straight to currency.Parse, with no zero default
      // like the NZ variants have.
      return (double)DG.DB.currency.Parse(GetFieldValue(fieldName));
    }

    /// <summary>
    /// Returns the specified field_value as a string
    /// </summary>
    /// <param name="fieldName">The name of the field to return</param>
    /// <returns></returns>
    public string GetFieldValueString(string fieldName)
    {
      return GetFieldValue(fieldName);
    }

    /// <summary>
    /// Returns a boolean value of the specified field_name
    /// </summary>
    /// <param name="fieldName">The name of the field to return</param>
    /// <returns></returns>
    public bool GetFieldValueBool(string fieldName)
    {
      // Empty, "0" and "false" in any case are false, and every other value is true. For example,
      // "1", "Y" and a record ID such as "42" all give true.
      string value = GetFieldValue(fieldName);
      // actaully, 'anything' is 'true', including a key field, i.e. record id
      return (!string.IsNullOrEmpty(value) && value != "0" && value.ToLower() != "false");
    }
    public bool GetFieldValueBool(string fieldName, bool bApplyFullWhere, bool bForceSQLlookup)
    {
      string value = GetFieldValue(fieldName, bApplyFullWhere, bForceSQLlookup);
      // actaully, 'anything' is 'true', including a key field, i.e. record id
      return (!string.IsNullOrEmpty(value) && value != "0" && value.ToLower() != "false");
    }

    /// <summary>
    /// Returns the specified field_value as an integer
    /// </summary>
    /// <param name="fieldName">The name of the field to return</param>
    /// <returns>Integer value of the specified field_name</returns>
    public int GetFieldValueInt(string fieldName)
    {
      return Convert.ToInt32(GetFieldValue(fieldName));
    }

    /// <summary>
    /// Returns the specified field_value as a DateTime type
    /// </summary>
    /// <param name="fieldName">The name of the field to return</param>
    /// <returns>DateTime type of the specified field_name</returns>
    public DateTime GetFieldValueDateTime(string fieldName)
    {
      // No empty check, so a record without a value for this field throws through
      // Convert.ToDateTime. GetFieldValueNZDateTime returns a sentinel date instead.
      return Convert.ToDateTime(GetFieldValue(fieldName));
    }

    public DateTime GetFieldValueNZDateTime(string fieldName)
    {
      string fieldValue = GetFieldValue(fieldName);
      DateTime dtResult;
      // Both empty and unparsable text fall back to Basic.DateNull, so callers compare against
      // that sentinel instead of catching exceptions.
      if (!string.IsNullOrEmpty(fieldValue) && DateTime.TryParse(fieldValue, out dtResult))
        return dtResult;
      return DG.DB.Utils.Basic.DateNull;
    }

    /// <summary>
    /// Returns the specified field_value as an ID
    /// </summary>
    /// <param name="fieldName">The name of the field to return</param>
    /// <returns>ID value of the specified field_name</returns>
    public int GetFieldValueID(string fieldName)
    {
      // Same conversion as GetFieldValueIntNz: empty gives 0, while non-numeric text still throws
      // FormatException.
      string strVal = GetFieldValue(fieldName);
      if (string.IsNullOrEmpty(strVal))
        return 0;
      return Convert.ToInt32(strVal);
    }

    /// <summary>
    /// Returns the specified field_value as an integer with a null check performed
    /// </summary>
    /// <param name="fieldName">The name of the field to return</param>
    /// <returns>The integer value, or 0 when empty</returns>
    public int GetFieldValueIntNz(string fieldName)
    {
      string strVal = GetFieldValue(fieldName);
      if (string.IsNullOrEmpty(strVal))
        return 0;
      return Convert.ToInt32(strVal);
    }
    public int GetFieldValueIntNz(string fieldName, bool bApplyFullWhere, bool bForceSQLlookup)
    {
      string strVal = GetFieldValue(fieldName, bApplyFullWhere, bForceSQLlookup);
      if (string.IsNullOrEmpty(strVal))
        return 0;
      return Convert.ToInt32(strVal);
    }

    private string GetFieldValue(string sFieldName)
    {
      return GetFieldValue(sFieldName, false);
    }

    private string GetFieldValue(string sFieldName, bool bApplyFullWhere)
    {
      return GetFieldValue(sFieldName, bApplyFullWhere, false);
    }

    /// <summary>
    /// Returns a field value of the current record, loading and caching the whole record on first use.
    /// </summary>
    private string GetFieldValue(string sFieldName, bool bApplyFullWhere, bool bForceSQLlookup)
    {
      // Cache keys are stored in lower case when the row is loaded, so the requested name is
      // lowered to match regardless of how the caller spells it.
      sFieldName = sFieldName.ToLower();
      string sValue = null;
      bool bFound = false;
      // No record means no row to read. The cache is emptied so that a later record starts fresh.
      if (this.DesignMode || _sID == "0")
      {
        _arFieldValues.Clear();
        return "";
      }

      string sSQL;
      // non-numeric IDs have to be quoted
      bool bQuoteID = false;
      // Any character outside '0' to '9' makes the ID a string literal. "123" stays bare, while
      // "A12" and "-5" become '...' with embedded quotes doubled.
      for (int i = 0; i < _sID.Length; i++)
      {
        string sChar = _sID[i].ToString();
        if (sChar.CompareTo("0") < 0 || sChar.CompareTo("9") > 0)
        {
          bQuoteID = true;
          break;
        }
      }

      // A forced lookup bypasses the cache so the value is read from the database again.
      if (_arFieldValues.Count > 0 && !bForceSQLlookup)
      {
        bFound = _arFieldValues.TryGetValue(sFieldName, out sValue);
      }

      // The whole row is fetched only when the cache is empty. If the cache is filled but lacks
      // the field, the code goes on to the single-field query below instead.
      if (!bFound && _arFieldValues.Count == 0)
      {
        sSQL = "SELECT * " + _sFrom;
        // With the full WHERE, the clause from GetQueryWhere (List source, Any level, current
        // search text) already begins with " WHERE ", so the ID test is joined with AND. Otherwise
        // a bare WHERE on the ID field is used.
        if (bApplyFullWhere)
        {
          DG.DB.SQLString sqWhere = new DG.DB.SQLString();
          GetQueryWhere(sqWhere, GetQueryTextFromTextbox(), enmFilterSource.List, enmFilterLevel.Any);
          if (sqWhere.ToString().Length > 0)
            sSQL = sSQL + sqWhere + " AND " + _sIDDataField + " = ";
          else
            sSQL = sSQL + " WHERE " + _sIDDataField + " = ";
        }
        else
        {
          sSQL = sSQL + " WHERE " + _sIDDataField + " = ";
        }
        if (bQuoteID)
          sSQL += "'";
        sSQL += _sID.Replace("'", "''");
        if (bQuoteID)
          sSQL += "'";

        try
        {
          DG.DB.Results rsRecord;
          DG.DB.Connection.GetResults(sSQL, out rsRecord);
          // Columns whose FieldType is null are skipped. Dictionary.Add throws on a repeated
          // column name and that exception is swallowed, so only the first column of a given name
          // is cached.
          int iColumnCount = rsRecord.ColumnCount();
          for (int iColumn = 0; iColumn < iColumnCount; iColumn++)
          {
            try
            {
              if (rsRecord.FieldType(iColumn) != null)
              {
                string sName = rsRecord.FieldName(iColumn);
                sName = sName.ToLower();
                string sFieldValue = rsRecord.FieldValue(iColumn).ToString();
                _arFieldValues.Add(sName, sFieldValue);
              }
            }
            catch { }
          }
          DG.DB.Connection.CloseResults(rsRecord);
        }
        catch { }
        bFound = _arFieldValues.TryGetValue(sFieldName, out sValue);
      }

      // Covers names that SELECT * does not return under that name, such as expressions, by
      // selecting the requested text directly. Any failure gives "".
      if (!bFound)
      {
        try
        {
          sSQL = "SELECT " + sFieldName + " " + _sFrom;
          sSQL = sSQL + " WHERE " + _sIDDataField + " = ";
          if (bQuoteID)
            sSQL += "'";
          sSQL += _sID.Replace("'", "''");
          if (bQuoteID)
            sSQL += "'";

          DG.DB.Results rsField;
          DG.DB.Connection.GetResults(sSQL, out rsField);
          try
          {
            sValue = rsField.FieldValue(0).ToString();
          }
          catch
          {
            sValue = "";
          }
          DG.DB.Connection.CloseResults(rsField);
          // A forced value replaces a cached one only when the key already exists. New fields
          // fetched this way are not added to the cache.
          if (bForceSQLlookup && _arFieldValues.ContainsKey(sFieldName))
          {
            _arFieldValues[sFieldName] = sValue;
          }
        }
        catch
        {
          sValue = "";
        }
      }
      return sValue;
    }

    #endregion GetFieldValueX

    #region Misc.:
    /// <summary>
    /// ISupportInitialize is implemented only for designer compatibility; both calls do nothing.
    /// </summary>
    public void BeginInit()
    {
    }
    public void EndInit()
    {
    }
    #endregion Misc.

    #endregion Such Methods! Wow!

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable( false )]
    public string FilterToolTipText
    {
      get
      {
        // The text is stored as the ToolTip of btnMag, so the filter description appears when
        // hovering the magnifier.
        return this._oFilterToolTip.GetToolTip( this.btnMag );
      }
      set
      {
        this._oFilterToolTip.SetToolTip( this.btnMag, value );
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int CtlEnabled
    {
      get
      {
        // Returns -1 for true and 0 for false, and the setter treats any nonzero value as enabled.
        return Enabled ? -1 : 0;
      }
      set
      {
        Enabled = value != 0;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override Color BackColor
    {
      set
      {
        base.BackColor = value;
      }
      get
      {
        return base.BackColor;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new BorderStyle BorderStyle
    {
      set
      {
        base.BorderStyle = value;
      }
      get
      {
        return base.BorderStyle;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override ImageLayout BackgroundImageLayout
    {
      get
      {
        return base.BackgroundImageLayout;
      }
      set
      {
        base.BackgroundImageLayout = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Color CtlBackColor
    {
      get
      {
        return txtEdit.BackColor;
      }
      set
      {
        txtEdit.BackColor = value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public string DisplayText
    { 
      get
      {
        // The visible code followed by the gray secondary text, for example "ABC" + " - Widget".
        return this.txtEdit.Text + this.txtEdit.ShadowText;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public string CodeField
    {
      get
      {
        // Position 1 of the matched row is the first column after the ID. It is empty when no
        // record is loaded.
        if (_lstMatchedRow.Count > 1)
          return _lstMatchedRow[1].ToString();
        return "";
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public string DescriptionField
    {
      get
      {
        if (_lstMatchedRow.Count > 2)
          return _lstMatchedRow[2].ToString();
        return "";
      }
    }

    #region Cached Query Magic
    /// <summary>
    /// The list is substituted for &lt;var&gt; in the lookup type's BranchFilter. It applies to
    /// Quick and List queries, and only when that filter is defined.
    /// </summary>
    public void SetBranchIDList(string sBranchIDList)
    {
      _sBranchIDList = sBranchIDList;
    }

    public void AddBaseConstraint(string sKey, string sConstraint)
    {
      if (_lstBaseConstraints.ContainsKey(sKey))
      {
        _lstBaseConstraints[sKey] = sConstraint;
      }
      else
      {
        _lstBaseConstraints.Add(sKey, sConstraint);
      }
      // A constraint change can alter which rows match, so earlier known successes and failures
      // are no longer trusted.
      ClearQueryHistory();
    }
    private void ClearQueryHistory()
    {
      _sLastQuerySubmitted = null;
      _sLastQueryMatch = null;
      _sLastQueryFail = null;
    }

    public void SetConstraint(string sFieldName, object oValue)
    {
      string sOp;
      string sSafeValue;
      // Strings become a LIKE with quotes doubled, so SetConstraint("Status", "A%") gives " AND
      // Status LIKE 'A%'". Other values are compared with = using their ToString form.
      if ((oValue is string))
      {
        sSafeValue = "'" + ((string)oValue).Replace("'", "''") + "'";
        sOp = " LIKE ";
      }
      else
      {
        sSafeValue = oValue.ToString();
        sOp = " = ";
      }

      _sConstraint = sFieldName;
      // A null or empty field name removes the constraint. The leading " AND " is stripped again
      // in GetQueryWhere when the clause is appended.
      if ((_sConstraint != null) && _sConstraint.Length > 0)
      {
        _sConstraint = " AND " + _sConstraint + sOp + sSafeValue;
      }
      else
      {
        _sConstraint = "";
      }
      ClearQueryHistory();
    }

    public void SetConstraintEx(string sConstraint)
    {
      // The raw SQL condition is used as given. Only the " AND " prefix is added, to match what
      // SetConstraint produces.
      _sConstraint = sConstraint;
      if (!string.IsNullOrEmpty(_sConstraint))
        _sConstraint = " AND " + _sConstraint;
      else
        _sConstraint = "";
      ClearQueryHistory();
    }
    #endregion Cached Query Magic

    #region Menu Management

    /// <summary>
    /// Disables the Menu button and hides it from view
    /// </summary>
    public void HideMenuButton()
    {
      btnMenu.Visible = false;
      _bShowMenu = false;
      // _bShowMenu decides whether SizeLookupControls reserves width for btnMenu, so the layout is
      // recomputed at once.
      SizeLookupControls();
    }

    /// <summary>
    /// Enables the Menu button and shows it to the user
    /// </summary>
    public void ShowMenuButton()
    {
      btnMenu.Visible = true;
      _bShowMenu = true;
      SizeLookupControls();
    }

    #region Menu Events
    public event DGLookupMenuSelectedEventHandler MenuSelected;
    public delegate void DGLookupMenuSelectedEventHandler(object sender, DGLookupMenuSelectedEventArgs e);
    public class DGLookupMenuSelectedEventArgs : EventArgs
    {
      public string sItemKey;
      public bool bChecked;
      public int iGroupID;

      public DGLookupMenuSelectedEventArgs(int iGroupID, bool bChecked, string sItemKey)
      {
        this.sItemKey = sItemKey;
        this.bChecked = bChecked;
        this.iGroupID = iGroupID;
      }
    }
    #endregion Menu Events

    /// <summary>
    /// Adds an item to the menu
    /// </summary>
    /// <param name="sItemDisplay">Display Text of the Item</param>
    /// <param name="sItemKey">Menu Item Key</param>
    /// <param name="bCheckmark">Item has a Checkmark next to it</param>
    /// <param name="iGroupID">Checkmark Group to use</param>
    public void AddMenuItem(string sItemDisplay, string sItemKey, int bCheckmark, int iGroupID)
    {
      AddMenuItem( sItemDisplay, sItemKey, bCheckmark != 0, iGroupID );
    }

    public void AddMenuItem(string sItemDisplay, string sItemKey, bool bCheckmark, int iGroupID)
    {
      DGLookupMenuItem NewItem = new DGLookupMenuItem();

      NewItem.sItemDisplay = sItemDisplay;
      NewItem.sItemKey = sItemKey;
      NewItem.bCheckmark = bCheckmark;
      NewItem.bEnabled = true;
      // Only checkmark items keep the group they were given. Plain items get -1 so that the
      // exclusion loop in MenuItem_Click never matches them.
      if ((bCheckmark))
      {
        NewItem.iGroupID = iGroupID;
      }
      else
      {
        NewItem.iGroupID = -1;
      }

      _MenuItems.Add(NewItem);
      // The list always has at least one item after Add, so adding any item enables btnMenu.
      if (_MenuItems.Count > 0)
      {
        EnableMenuButton(true);
      }
      else
      {
        EnableMenuButton(false);
      }
    }

    /// <summary>
    /// Adds a Filter item to the menu. Always a checkmark item with FilterGroup ID
    /// </summary>
    /// <param name="sItemDisplay">Display Text of the Item</param>
    /// <param name="sItemKey">Menu Item Key</param>
    public void AddMenuFilterItem(string sItemDisplay, string sItemKey)
    {
      // Every filter item shares this group, so in MenuItem_Click checking one filter unchecks all
      // other filters.
      const int FILTER_GROUPID = 9998;
      DGLookupMenuItem NewItem = new DGLookupMenuItem();

      NewItem.sItemDisplay = sItemDisplay;
      NewItem.sItemKey = sItemKey;
      NewItem.bCheckmark = true; // Will Always Be True
      NewItem.bEnabled = true; // Will Always Be True
      NewItem.bFilterItem = true; // Always True
      NewItem.iGroupID = FILTER_GROUPID;

      _MenuItems.Add(NewItem);
      if (_MenuItems.Count > 0)
      {
        EnableMenuButton(true);
      }
      else
      {
        EnableMenuButton(false);
      }
    }

    /// <summary>
    /// Adds a separator to the menu
    /// </summary>
    public void AddMenuSeparator()
    {
      const string SEPARATORKEY = "-";
      // Reads the last item, so at least one item must already exist. A separator is not added
      // right after another one.
      if (_MenuItems[_MenuItems.Count - 1].sItemDisplay != SEPARATORKEY)
      {
        DGLookupMenuItem NewItem = new DGLookupMenuItem();

        NewItem.sItemDisplay = SEPARATORKEY;
        // The key includes the current count so that each separator key is distinct for
        // GetMenuItemByKey.
        NewItem.sItemKey = "SEP" + _MenuItems.Count;
        NewItem.bEnabled = true;
        NewItem.iGroupID = -1;
        _MenuItems.Add(NewItem);
      }
    }

    public void MenuItemsClearTrailingSeps()
    {
      const string SEPARATORKEY = "-";
      if (_MenuItems.Count > 0)
      {
        // Removes separators from the end one by one, so a menu never ends with a divider.
        while (_MenuItems[_MenuItems.Count - 1].sItemDisplay == SEPARATORKEY)
        {
            _MenuItems.RemoveAt(_MenuItems.Count - 1);
        }
      }
    }

    /// <summary>
    /// Checks the specified menu item
    /// </summary>
    /// <param name="sItemKey">Menu Item Key</param>
    public void CheckMenuItem(string sItemKey)
    {
      DGLookupMenuItem CheckItem = GetMenuItemByKey(sItemKey);

      if (CheckItem != null)
      {
        CheckItem.bChecked = true;
        // A checked filter switches the magnifier to the filtered image and names the filter in
        // its tooltip. Checking a non-filter item clears that tooltip but leaves the image
        // unchanged.
        if ((CheckItem.bFilterItem))
        {
          SetMagImage(true);
          FilterToolTipText = "Filter: " + CheckItem.sItemDisplay;
        }
        else
        {
          FilterToolTipText = "";
        }
      }
    }

    /// <summary>
    /// Unchecks the specified menu item
    /// </summary>
    /// <param name="sItemKey">Menu Item Key</param>
    public void UncheckMenuItem(string sItemKey)
    {
      bool bContinueFilter = false;

      DGLookupMenuItem CheckItem = GetMenuItemByKey(sItemKey);
      if (CheckItem != null)
      {
        CheckItem.bChecked = false;
      }
      // Scans every filter item after the uncheck. The magnifier goes back to the plain image only
      // when no filter is still checked.
      for (int i = _MenuItems.Count - 1; i >= 0; i--)
      {
        CheckItem = _MenuItems[i];
        if ((CheckItem.bFilterItem))
        {
          bContinueFilter = bContinueFilter || CheckItem.bChecked;
        }
      }
      if (!bContinueFilter)
      {
        SetMagImage(false);
      }
    }

    /// <summary>
    /// Checks the checked status of the specified menu item
    /// </summary>
    /// <param name="sItemKey">Menu Item Key</param>
    /// <returns>True if Item is Checkmarked</returns>
    public bool MenuItemIsChecked(string sItemKey)
    {
      DGLookupMenuItem CheckItem = GetMenuItemByKey(sItemKey);
      return CheckItem != null && CheckItem.bChecked;
    }

    /// <summary>
    /// Clears out the menu items, removing all of them, returning the menu to no items.
    /// </summary>
    public void ClearAllMenuItems()
    {
      _MenuItems.Clear();
      SetMagImage(false);
    }

    /// <summary>
    /// Stops any filters added from being used and does not affect other menu items
    /// </summary>
    public void ClearFilters()
    {
      // Iterates backwards so that RemoveAt does not shift items that have not been visited yet.
      for (int i = _MenuItems.Count - 1; i >= 0; i--)
      {
        if (_MenuItems[i].bFilterItem)
        {
          _MenuItems.RemoveAt(i);
        }
      }
      SetMagImage(false);
    }

    public void UncheckAllFilters()
    {
      // Keeps the filter items in the menu but marks them all unchecked, unlike ClearFilters,
      // which removes them.
      for (int i = 0; i < _MenuItems.Count; i++)
      {
        DGLookupMenuItem CheckItem = _MenuItems[i];

        if (CheckItem.bFilterItem)
        {
          CheckItem.bChecked = false;
        }
      }
      SetMagImage(false);
    }

    /// <summary>
    /// This returnes true or false indicating whether the lookup control has any items in it's menu marked as "filter only"
    /// </summary>
    /// <returns></returns>
    public bool IsFiltered()
    {
      for (int i = 0; i < _MenuItems.Count; i++)
      {
        DGLookupMenuItem CheckItem = _MenuItems[i];

        if (CheckItem.bFilterItem && CheckItem.bChecked)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Disables a menu item, making it unclickable and grayed
    /// </summary>
    /// <param name="sItemKey">Menu Item Key</param>
    public void DisableMenuItem(string sItemKey)
    {
      DGLookupMenuItem Item = GetMenuItemByKey(sItemKey);
      if (Item != null)
      {
        Item.bEnabled = false;
      }
    }

    /// <summary>
    /// Allows an item to be clickable in the menu
    /// </summary>
    /// <param name="sItemKey">Menu Item Kkey</param>
    public void EnableMenuItem(string sItemKey)
    {
      DGLookupMenuItem Item = GetMenuItemByKey(sItemKey);
      if (Item != null)
      {
        Item.bEnabled = true;
      }
    }

    /// <summary>
    /// Enables the Menu button for the Lookup control.
    /// </summary>
    /// <param name="bEnabled">The state of the button to set</param>
    public void EnableMenuButton(bool bEnabled)
    {
      btnMenu.Enabled = bEnabled;
    }

    /// <summary>
    /// Pops up the Context Menu
    /// </summary>
    public void PopupMenu()
    {
      // The popup is rebuilt from _MenuItems on every call, so checks and enabled states changed
      // since the last popup are reflected.
      _ContextMenu.MenuItems.Clear();

      for (int i = 0; i < _MenuItems.Count; i++)
      {
        DGLookupMenuItem Item = _MenuItems[i];
        if (Item.bFilterItem) continue; // Do not include Filters
        // The "NoFilter" item is dropped from read-only lookups, like the Filter submenu below.
        if (Item.sItemKey == "NoFilter")
        {
          if (txtEdit.ReadOnly) continue; // do not include filters when readonly
        }

        if (Item.sItemDisplay == "-")
        {
          _ContextMenu.MenuItems.Add(Item.sItemDisplay);
        }
        else
        {
          // The item key is stored in MenuItem.Name because MenuItem_Click uses it to find the
          // DGLookupMenuItem again.
          MenuItem MI = _ContextMenu.MenuItems.Add(Item.sItemDisplay, new EventHandler(MenuItem_Click));
          MI.Name = Item.sItemKey;
          MI.Enabled = Item.bEnabled;
          if ((Item.bCheckmark))
          {
            MI.Checked = Item.bChecked;
          }
        }
      }

      // Filters
      if (!txtEdit.ReadOnly)
      {
        MenuItem SubMenuItemFilter = null;
        for (int i = 0; i < _MenuItems.Count; i++)
        {
          DGLookupMenuItem Item = _MenuItems[i];
          if (!Item.bFilterItem) continue;

          // The Filter submenu is created only when at least one filter item exists, so lookups
          // without filters show no empty submenu.
          if (SubMenuItemFilter == null)
            SubMenuItemFilter = new MenuItem();

          MenuItem MI = SubMenuItemFilter.MenuItems.Add(Item.sItemDisplay, new EventHandler(MenuItem_Click));
          MI.Name = Item.sItemKey;
          MI.Enabled = Item.bEnabled;
          if ((Item.bCheckmark))
          {
            MI.Checked = Item.bChecked;
          }
        }
        if (SubMenuItemFilter != null)
        {
          SubMenuItemFilter.Text = "Filter";
          _ContextMenu.MenuItems.Add(SubMenuItemFilter);
        }
      }
      // Places the menu at the left edge of btnMenu, just below the button, in this control's
      // coordinates.
      Point menuLocation = new Point();
      menuLocation.X = btnMenu.Left;
      menuLocation.Y = btnMenu.Height;
      _ContextMenu.Show(this, menuLocation);
    }

    /// <summary>
    /// Gets a menu item from the list of menu items based on the key.  Returns null on failure to find.
    /// </summary>
    /// <param name="sKey">The search key for the menu item</param>
    /// <returns>The menu item, or null on failure.</returns>
    private DGLookupMenuItem GetMenuItemByKey(string sKey)
    {
      // Returns the first item with a matching key, or null. Duplicate keys therefore resolve to
      // the earliest item.
      return _MenuItems.Find(delegate(DGLookupMenuItem cmp) { return (cmp.sItemKey == sKey); });
    }
    #endregion Menu Management

    #region Migration to new Gateway DB class

    /// <summary>
    /// Clears session and program variables
    /// </summary>
    private void _CleanUpSessionVars()
    {
      // Resets everything tied to the previous lookup type. Menu items are not cleared here; only
      // SetControlType with an empty type clears them.
      this.ClearMatchedRowData();
      this.ClearLookupText();

      _bDisplaySecondaryField = true;
      _bQuickSearchSecondaryField = true;
      // Setting _iLastFired to 0 means that an ID of 0 will not raise LookupID until a different
      // ID is reached or the event is forced.
      _iLastFired = 0;
      _bStringID = false;
      _lColumnsWidth = 0;

      if (_sSelect != null)
      {
        _sSelect = null;
      }
      if (_sFrom != null)
      {
        _sFrom = null;
      }
      _lstBaseConstraints.Clear();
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
      if (_bHideSystemCodes)
      {
        _bHideSystemCodes = false;
      }
      if (_sLastQuerySubmitted != null)
      {
        _sLastQuerySubmitted = null;
      }
      if (_sLastQueryMatch != null)
      {
        _sLastQueryMatch = null;
      }
      if (_sLastQueryFail != null)
      {
        _sLastQueryFail = null;
      }
      if (_sConstraint != null)
      {
        _sConstraint = null;
      }
    }

    /// <summary>
    /// Sets all Query values up for the DGSearch class
    /// </summary>
    /// <param name="Connection">The database connection to use</param>
    /// <param name="strLookUpType">the lookup type to use</param>
    [Obsolete( "Move to SetControlType() method.")]
    public void SetConnectionDB(DB.ConnectionClass Connection, string strLookUpType)
    {
      // Loads the lookup type definition by name and hands it to SetControlType.
      DG.DB.Utils.ControlBL.CoLookupCtrlType ctrlType =  new DG.DB.Utils.ControlBL.CoLookupCtrlType();
      ctrlType.Load(strLookUpType);
      this.SetControlType( ctrlType );
      return;
    }
    
    public void SetControlType(DG.DB.Utils.ControlBL.CoLookupCtrlType oCtrlType)
    {
      // Clears all state from the previous type first, so stale constraints, matches and cached
      // fields cannot leak into the new type.
      _CleanUpSessionVars();
      this._sLookUpType = oCtrlType.LookupType;
      // An empty type leaves the control blank: no SQL, no menu items and no text. It returns
      // before _oListDlg and the context menu are rebuilt.
      if (string.IsNullOrEmpty(_sLookUpType))
      {
        _sSelect = "";
        _sFrom = "";
        _sSearchCriteria = "";
        _sStaticBaseConstraints = "";
        _sSelectionConstraints = "";
        _sGrouping = "";
        _sColumnStringEx = "";
        _bHideSystemCodes = false;
        this.ClearAllMenuItems();
        this.ClearLookupText();
        return;
      }

      this._sSelect = oCtrlType.SQLSelect;
      this._sFrom = oCtrlType.SQLFrom;
      this._sStaticBaseConstraints = oCtrlType.StaticBaseConstraints;
      this._sSelectionConstraints = oCtrlType.SelectionConstraints;
      this._sSearchCriteria = oCtrlType.SearchCriteria;
      this._sGrouping = oCtrlType.Grouping;
      this._sColumnStringEx = oCtrlType.ColumnStringEx;
      this._bHideSystemCodes = oCtrlType.HideSystemCodes;

      // Parse query for ID field and default sort field
      DG.DB.Parsing.SQLParser qp = new DG.DB.Parsing.SQLParser();
      // By convention, select field 0 is the record ID and select field 1 is the primary display
      // field that sorts the list. The select list therefore needs at least two fields.
      qp.Parse(_sSelect, true);
      _sIDDataField = qp.oQuery.selectPart.selectFields[0].value;

      // A fresh list definition for each type. Its DialogType matches the key passed in
      // ListEventArgs.
      _oListDlg = new DG.DB.Utils.ControlBL.CoListDialog();
      this._oListDlg.DialogType = "Lookup_" + oCtrlType.LookupType;
      this._oListDlg.InitQueryValues(this._sSelect, this._sFrom, "", "", this._sColumnStringEx);
      this._oListDlg.BranchFilter = oCtrlType.BranchFilter;

      string reqrname = qp.oQuery.selectPart.selectFields[1].value;
      this._sOrderBy = string.Format(" ORDER BY {0} ASC", reqrname);

      // The menu is built in a fixed order because ConfigureContextMenu and txtEdit_CopyTextClick
      // address its items by position: Cut, Copy, Paste, Delete, separator, Select All.
      txtEdit.ContextMenu = new ContextMenu();
      txtEdit.ContextMenu.MenuItems.Add( new MenuItem( DG.Resources.Strings.ControlStringGet( ME_NAME, "Cut", this, DG.Resources.Ops.WhiteSpace), new EventHandler(txtEdit_CutTextClick ), Shortcut.CtrlX ) );
      txtEdit.ContextMenu.MenuItems.Add( new MenuItem( DG.Resources.Strings.ControlStringGet( ME_NAME, "Copy", this, DG.Resources.Ops.WhiteSpace ), new EventHandler(txtEdit_CopyTextClick ) ) );
      txtEdit.ContextMenu.MenuItems.Add( new MenuItem( DG.Resources.Strings.ControlStringGet( ME_NAME, "Paste", this, DG.Resources.Ops.WhiteSpace ), new EventHandler( txtEdit_PasteTextClick ), Shortcut.CtrlV ) );
      txtEdit.ContextMenu.MenuItems.Add( new MenuItem( DG.Resources.Strings.ControlStringGet( ME_NAME, "Delete", this, DG.Resources.Ops.WhiteSpace ), new EventHandler( txtEdit_DeleteTextClick ) ) );
      txtEdit.ContextMenu.MenuItems.Add( new MenuItem( "-" ) );
      txtEdit.ContextMenu.MenuItems.Add( new MenuItem( DG.Resources.Strings.ControlStringGet( ME_NAME, "SelectAll", this, DG.Resources.Ops.WhiteSpace ), new EventHandler( txtEdit_SelectAllClick ), Shortcut.CtrlA ) );

      // i starts at 1 because select field 0 is the ID, so column n takes select field n as its
      // Tag, which later becomes the row key in SetMatchedRowData. The i == 2 test at the top of
      // the loop therefore inspects the second column.
      int i = 1;
      foreach( ColumnInfo ci in _oListDlg.ColumnSettings.Values )
      {
        if( i == 2 )
        {
          if( DG.Common.Utils.Enum.HasFlag( ci.FormatHint, DG.Common.Utils.Format.DataFormatHint.DoNotDisplay ) )
          {
            _bDisplaySecondaryField = false;
          }

          if( oCtrlType.LookupType == "AR_INVOICE_NUMBER" || DG.Common.Utils.Enum.HasFlag( ci.FormatHint, DG.Common.Utils.Format.DataFormatHint.QuickSearchExcluded ) )
          {
            _bQuickSearchSecondaryField = false;
          }
        }

        // The summed column widths size the drop-down, the hint window and the resolve dialog.
        _lColumnsWidth += ci.ColumnWidth;

        ci.Tag = qp.oQuery.selectPart.selectFields[i++].value;
        // After the increment, i is 2 for the first column, which gets Ctrl+C. i is 3 for the
        // second column, which gets Ctrl+Shift+C only when the description is displayed. Later
        // columns have no shortcut.
        if( i != 2 || _bDisplaySecondaryField )
        {
          txtEdit.ContextMenu.MenuItems[1].MenuItems.Add( new MenuItem( ci.ColumnName, new EventHandler( txtEdit_CopyTextClick ), i == 2 ? Shortcut.CtrlC : i == 3 && _bDisplaySecondaryField ? Shortcut.CtrlShiftC : Shortcut.None ) );
        }
      }
      _lColumnsWidth += 17;
    }

    /// <summary>
    /// Performs an automatch with all applicable required constraints
    /// </summary>
    /// <param name="sText"></param>
    public void TextSearch( string sText )
    {
      // Empty text is routed through SetIDAndDoQuery with IDNull, which clears the row and raises
      // IsEmpty as needed.
      if( string.IsNullOrEmpty( sText ) )
      {
        this.SetIDAndDoQuery(DG.DB.Utils.Basic.IDNull);
        return;
      }
      _lstMatchedRow.Clear();
      // Search on tab configuration
      SetLookupText(sText, "");
      ClearMatchedRowData();
      // A Code-source search applies only the static and keyed base constraints, not the selection
      // constraints, _sConstraint or the branch filter.
      RunSearchQuery(enmFilterSource.Code, sText);
      // Assigning ID reloads the full row through _DoDBQueryForData and records it as already
      // fired, so this programmatic match does not raise LookupID later. When nothing matched, the
      // ID is 0 and the text is cleared.
      this.ID = int.Parse(_sID);
      if (ID <= 0)
      {
        ClearLookupText();
      }
    }

    /// <summary>
    /// Behaves like TextSearch but uses the Quick source, so the same constraints as the user's
    /// typing apply.
    /// </summary>
    public void UserTextSearch( string sText )
    {
      if( string.IsNullOrEmpty( sText ) )
      {
        this.SetIDAndDoQuery( DG.DB.Utils.Basic.IDNull );
        return;
      }
      this._lstMatchedRow.Clear();

      // Search on tab configuration
      this.SetLookupText( sText, "" );
      this.ClearMatchedRowData();
      this.RunSearchQuery( enmFilterSource.Quick, sText );
      this.ID = int.Parse(_sID);

      if( this.ID <= 0 )
        this.ClearLookupText();
    }

    public void SetIDFireLookupID(int iID)
    {
      // Forcing the event makes LookupID fire even when the ID equals the last one fired,
      // including 0.
      this.SetIDAndDoQuery(iID, true);
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int ID
    {
      get
      {
        int value = 0;
        // Non-numeric string IDs parse to 0, so string-keyed lookups report ID 0 while IDString
        // holds the real key.
        int.TryParse(this._sID, out value);
        return value;
      }
      set
      {
        // Recording the value before loading keeps a later OnLookupID from firing for an ID the
        // caller set.
        _iLastFired = value;
        SetIDAndDoQuery(value, false);
      }
    }
    private string _sID
    {
      get
      {
        // "0" stands for no record, and GetFieldValue and ValidateText test for it.
        if (_lstMatchedRow.Count > 0)
          return _lstMatchedRow[0].ToString();
        return "0";
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public string IDString
    {
      get
      {
        return _sID;
      }
      set
      {
        string strID = value;
        // called from outside the control to set this control
        // NOTE: This calls the database and loads the full Matched Row Data.
        if (strID == null || strID.Length == 0)
        {
          _lstMatchedRow.Clear();
          ClearLookupText();
          _sLastQueryMatch = null;
          _sLastQueryFail = null;
          _IsEmpty();
          return;
        }
        // The key is wrapped as a quoted literal with embedded quotes doubled. For example, O'Neil
        // becomes 'O''Neil', which _DoDBQueryForData then accepts because it contains a quote.
        string sqlString = @"'";
        strID = strID.Replace(@"'", @"''");
        sqlString += strID + @"'";
        _DoDBQueryForData(sqlString);
        _IsEmpty();
      }
    }

    private void _DoDBQueryForData(string strID)
    {
      if (DesignMode)
        return;

      // The old row is cleared before any early return, so an invalid ID leaves the control with
      // no record.
      ClearMatchedRowData();

      int iValue = 0;
      int.TryParse(strID, out iValue);

      if (string.IsNullOrEmpty(strID))
        return;
      // The value must be a quoted literal or a positive integer. "'A1'" passes, while "0", "-3"
      // and "abc" stop here.
      if( !( strID.Contains( @"'" ) ) && ( iValue <= 0 ) )
        return;

      // The ID level with the Code source produces "SELECT TOP 1 id, columns FROM ... WHERE ( id =
      // value )" plus the static and keyed base constraints. A record excluded by those
      // constraints is therefore not found.
      DG.DB.SQLString sqlString = GetAutoFillQuery(strID, enmFilterSource.Code, enmFilterLevel.ID);
      DG.DB.Results rsTemp = new DB.Results();
      // Loading the entire matched row means we don't need another
      //  db query for the row later on
      if (DG.DB.Connection.ExecuteSQLStringWithRs(sqlString, out rsTemp))
      {
        // Load up our current matched row information
        SetMatchedRowData(rsTemp);

        string sBuffer;
        // Passing true lets _bHideSystemCodes show only the description in the box.
        SetLookupText(GetLookupTextFromMatchedRow(out sBuffer, true), sBuffer);
      }
      DG.DB.Connection.CloseResults(rsTemp);
    }

    private void ClearMatchedRowData()
    {
      if (_arFieldValues != null)
      {
        _arFieldValues.Clear();
      }
      _lstMatchedRow.Clear();
      _sLastQueryMatch = null;
      _sLastQueryFail = null;

      // It makes for confusion to the user on failed lookups if 
      // they get cleared, yet the hint text remains (and does not get 
      // refreshed until the pointer leaves the lookup)
      this.RefreshHints();
    }

    private void SetMatchedRowData(DB.Results rs)
    {
      ClearMatchedRowData();
      int i = 0;
      // Result column 0 is the ID, keyed by the ID field name. The remaining columns are read in
      // ColumnSettings order, which is the same order GetAutoFillQuery selected them in.
      _lstMatchedRow.Add( _sIDDataField, rs.FieldValue( i++ ).ToString() );
      bool bHasSetKnownFailSuccess = false;
      foreach( ColumnInfo ci in _oListDlg.ColumnSettings.Values )
      {
        int d = 1;
        string key = ci.Tag.ToString();
        // change override to duplicate key field names
        while( _lstMatchedRow.Contains( key ) )
        {
          // Repeated field expressions get a numeric suffix so that OrderedDictionary.Add does not
          // throw. For example, a second "Name" becomes "Name1".
          key = ci.Tag.ToString() + (d++).ToString();
        }
        _lstMatchedRow.Add( key, rs.ForceFieldValueStringFormatted( i++ ) );
        // While typing, the first column value that contains the typed text, ignoring case,
        // becomes the known match that IsInputKnownToSucceed uses to skip the next query.
        if( _bEditing && !bHasSetKnownFailSuccess &&  _lstMatchedRow[i - 1].ToString().ToLower().Contains( txtEdit.Text.ToLower().Trim() ) )
        {
          _sLastQueryMatch = _lstMatchedRow[i - 1].ToString();
          _sLastQueryMatch.TrimEnd( new char[ ] { } );
          bHasSetKnownFailSuccess = true;
        }
      }
      RefreshHints();
     }

    private DG.DB.SQLString GetAutoFillQuery( 
      string strQueryText, 
      enmFilterSource enmSource, 
      enmFilterLevel enmFilter)
    {
      // Builds "SELECT TOP 1 id, col1, col2 ... FROM ... WHERE ... ORDER BY primary ASC". The
      // column order fixes the positions that SetMatchedRowData relies on.
      DG.DB.SQLString sqSQLString = new DG.DB.SQLString();

      sqSQLString.Append( "SELECT TOP 1 " );
      sqSQLString.Append( this._sIDDataField );
      
      foreach( ColumnInfo ci in this._oListDlg.ColumnSettings.Values )
      {
        sqSQLString.Append( ", " );
        sqSQLString.Append( ci.Tag.ToString() );
      }

      sqSQLString.Append( " " );
      sqSQLString.Append( this._sFrom );
      this.GetQueryWhere( sqSQLString, strQueryText, enmSource, enmFilter);

      sqSQLString.Append( " ORDER BY " );
      sqSQLString.Append( PrimaryDataField );
      sqSQLString.Append( " ASC" );
      return sqSQLString;
    }

    /// <summary>
    /// True when the box shows either the bare code or the code-plus-secondary text of the current
    /// row, meaning nothing new has been typed.
    /// </summary>
    private bool IsEditTextFullMatch
    {
      get
      {
        string s;
        return this.txtEdit.Text == this.CodeField || this.txtEdit.Text == this.GetLookupTextFromMatchedRow( out s );
      }
    }
    private string GetQueryTextFromTextbox()
    {
      string strQueryText = "";
      strQueryText = txtEdit.Text;
      // When the box only shows the current record, the query text is empty, so the list opens
      // unfiltered instead of filtered to that one code.
      if (_lstMatchedRow.Count > 0 && !_bEditing && this.IsEditTextFullMatch )
      {
        strQueryText = "";
      }
      return strQueryText;
    }

    private void GetQueryWhere(DG.DB.SQLString sqQuery, string strQueryText, enmFilterSource enmSource, enmFilterLevel enmFilter)
    {
      // Clauses are collected without the WHERE keyword, and " WHERE " is inserted once at the end
      // if anything was added. Each later clause is wrapped as " AND ( ... )" while the first
      // stays bare.
      StringBuilder sbWhere = new StringBuilder();
        
      bool bCanWarpByQuickSearchSetting = true;
      // Code and Quick searches respect the quick-search exclusion of the secondary field. The
      // List source always allows it.
      if( enmSource != enmFilterSource.List )
      {
        bCanWarpByQuickSearchSetting = this._bQuickSearchSecondaryField;
      }

      // ID values arrive already quoted and escaped
      if (enmFilter != enmFilterLevel.ID)
        strQueryText = strQueryText.Replace("'", @"''");

      // Empty text adds no search predicate, so only constraints and grouping remain and every
      // allowed row can match.
      if (!string.IsNullOrEmpty(strQueryText))
      {
        if (enmFilter == enmFilterLevel.ID)
        {
          sbWhere.Append(" ( ");
          sbWhere.Append(_sIDDataField);
          sbWhere.Append(" = " + strQueryText + " ) ");
        }
        else
        {
          switch (enmFilter)
          {
            case enmFilterLevel.PrimaryFull:
              {
                sbWhere.Append(" ( ");
                sbWhere.Append(PrimaryDataField);
                sbWhere.Append(" = '<varfull>' ) ");
                break;
              }
            case enmFilterLevel.PrimaryStart:
              {
                sbWhere.Append(" ( ");
                sbWhere.Append(PrimaryDataField);
                sbWhere.Append(" LIKE '<varstart>') ");
                break;
              }
            case enmFilterLevel.PrimaryContains:
              {
                sbWhere.Append(" ( ");
                sbWhere.Append(PrimaryDataField);
                sbWhere.Append(" LIKE '<var>' ) ");
                break;
              }
            case enmFilterLevel.SecondaryStart:
              {
                if (bCanWarpByQuickSearchSetting && (Convert.ToBoolean(string.IsNullOrEmpty(this.SecondaryDataField)) == false))
                {
                  sbWhere.Append(" ( ");
                  sbWhere.Append(SecondaryDataField);
                  sbWhere.Append(" LIKE '<varstart>' ) ");
                }
                else
                {
                  // "(0 = 1)" is never true, so when the secondary field is excluded or missing, a
                  // secondary search returns no rows instead of running without a predicate.
                  sbWhere.Append(" (0 = 1) ");
                }
                break;
              }
            case enmFilterLevel.SecondaryContains:
              {
                if (bCanWarpByQuickSearchSetting && (string.IsNullOrEmpty(this.SecondaryDataField) == false))
                {
                  sbWhere.Append(" ( ");
                  sbWhere.Append(SecondaryDataField);
                  sbWhere.Append(" LIKE '<var>' ) ");
                }
                else
                {
                  sbWhere.Append(" (0 = 1) ");
                }
                break;
              }
            case enmFilterLevel.Any:
              {
                // The lookup type's criteria may contain <var>, <varstart> or <varfull>
                // placeholders. They are filled in with the other placeholders at the end.
                if (!string.IsNullOrEmpty(_sSearchCriteria))
                {
                  sbWhere.Append(" ( ");
                  sbWhere.Append(_sSearchCriteria);
                  sbWhere.Append(" ) ");
                }
                break;
              }
          }
        }
      }

      // Caller constraints and the branch filter narrow only what the user searches and lists.
      // Loading a known ID with the Code source skips them.
      if (enmSource == enmFilterSource.Quick ||
        enmSource == enmFilterSource.List)
      {
        if (!string.IsNullOrEmpty(_sSelectionConstraints))
        {
          bool bHasWhere = sbWhere.Length > 0;
          if (bHasWhere)
            sbWhere.Append(" AND ( ");
          sbWhere.Append(_sSelectionConstraints);
          if (bHasWhere)
            sbWhere.Append(" ) ");
        }
        if (!string.IsNullOrEmpty(_sConstraint))
        {
          // A leading "AND" is stripped and the field itself is rewritten. For example, " AND
          // Status = 1" becomes " Status = 1", and later calls find no "AND" to strip.
          if (_sConstraint.TrimStart(new char[] { }).Substring(0, 3) == "AND")
          {
            _sConstraint = " " + _sConstraint.TrimStart(new char[] { }).Substring(4);
          }
          bool bHasWhere = sbWhere.Length > 0;
          if (bHasWhere)
            sbWhere.Append(" AND ( ");
          sbWhere.Append(_sConstraint);
          if (bHasWhere)
            sbWhere.Append(" ) ");
        }

        if (!string.IsNullOrEmpty(_sBranchIDList) && !string.IsNullOrEmpty(_oListDlg.BranchFilter))
        {
          bool bHasWhere = sbWhere.Length > 0;
          if (bHasWhere)
            sbWhere.Append(" AND (");
          sbWhere.Append(_oListDlg.BranchFilter.Replace(@"<var>", _sBranchIDList));
          if (bHasWhere)
            sbWhere.Append(" ) ");
        }
      }
      // The static constraints from the lookup type, followed by every non-empty keyed base
      // constraint, apply to all sources.
      if (!string.IsNullOrEmpty(_sStaticBaseConstraints))
      {
        bool bHasWhere = sbWhere.Length > 0;
        if (bHasWhere)
          sbWhere.Append(" AND (");
        sbWhere.Append(_sStaticBaseConstraints);
        if (bHasWhere)
          sbWhere.Append(" ) ");
      }
      foreach (var item in _lstBaseConstraints)
      {
        if (!string.IsNullOrEmpty(item.Value))
        {
          bool bHasWhere = sbWhere.Length > 0;
          if (bHasWhere)
            sbWhere.Append(" AND (");
          sbWhere.Append(item.Value);
          if (bHasWhere)
            sbWhere.Append(" ) ");
        }
      }

      // Grouping text is appended verbatim after the conditions.
      if (!string.IsNullOrEmpty(_sGrouping))
      {
        sbWhere.Append(" ");
        sbWhere.Append(_sGrouping);
      }

      // Placeholders are filled after all clauses are joined, so constraints can use them too.
      // With text "ab", <varfull> gives ab, <varstart> gives ab% and <var> gives %ab%, with quotes
      // in the text already doubled.
      sbWhere.Replace("<varfull>", strQueryText);
      sbWhere.Replace("<varstart>", strQueryText + "%");
      sbWhere.Replace("<var>", "%" + strQueryText + "%");
      if (sbWhere.Length > 0)
      {
        sbWhere.Insert(0, " WHERE ");
      }
      sqQuery.Append(sbWhere);
    }

    /// <summary>
    /// Method retrieves list and sets list parameters.
    /// This method encapsulates the code for opening the _lstDropDown.
    /// </summary>
    private void _DBPopulateList()
    {
      if (!this.DesignMode)
      {
        try
        {
          DG.DB.SQLString sqlString = new DB.SQLString();
          GetQueryWhere(sqlString, GetQueryTextFromTextbox(), enmFilterSource.List, enmFilterLevel.Any);
          // A pending quick search would race with the list, so its delay timer is dropped and the
          // background thread is abandoned.
          if (IsBackgroundQueryRunning)
          {
            if (_tmrInputDelay != null)
            {
              _tmrInputDelay.Stop();
              _tmrInputDelay = null;
            }
            _threadSearchQuery.Abandon();
            _threadSearchQuery = null;
          }

          // Typed text with no accepted selection no longer counts as a match once the list takes
          // over.
          if (_bEditing)
            ClearMatchedRowData();

          ChangeEditing(false);

          _lstDropDown.SetListInfo(_oListDlg);
          _lstDropDown.SetQueryWhere(sqlString.getSQLString(),false);
          _lstDropDown.Visible = true;
          this.SizeList(true);
          _frmPopup.Show(this);

          // The sort key is reset to force a resort, then ListOpening handlers may pick their own
          // key. Column 0 is used only if none did.
          _lstDropDown.SortKey = -1; //forces resort
          _lstDropDown.Sorting = CustomLists.enmSortDirection.Ascending;
          this.OnListOpening();
          if (_lstDropDown.SortKey == -1)
          {
            _lstDropDown.SortKey = 0;
          }
          _lstDropDown.Refresh();
        }
        catch
        {
          // On failure the list is emptied and the exception is rethrown. OpenList's finally still
          // re-enables the list.
          _lstDropDown.VirtualListSize = 0;
          throw;
        }
      }
    }

    /// <summary>
    ///   Fire IsEmpty if this is new.
    /// </summary>
    /// <returns>True if event was fired.</returns>
    private bool _IsEmpty()
    {
      // IsEmpty is raised only when emptiness changes. Going from "ABC" to "" raises it with true,
      // "" to "A" raises it with false, and "A" to "AB" raises nothing.
      bool retVal = false;
      if ((txtEdit.Text.Length == 0) && !_bIsEmpty && IsEmpty != null)
      {
        IsEmpty(this, new DGLookupIsEmptyEventArgs(txtEdit.Text.Length == 0));
        retVal = true;
      }

      if ((txtEdit.Text.Length > 0) && _bIsEmpty && IsEmpty != null)
      {
        IsEmpty(this, new DGLookupIsEmptyEventArgs(txtEdit.Text.Length == 0));
        retVal = true;
      }
      _bIsEmpty = txtEdit.Text.Length == 0;
      return retVal;
    }

    private void HandleKeyStroke(KeyEventArgs e)
    {
      // Ctrl+X arrives here on key up and clears the box when it is editable. A lone modifier key
      // returns without refreshing the hints.
      if (e.Control && e.KeyCode == Keys.X)
      {
        if (!txtEdit.ReadOnly)
          txtEdit.Text = "";
      }
      else if (e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Alt)
        return;
      if (_bEditing)
      {
        this.RefreshHints();
      }
    }

    /// <summary>
    /// Text containing an earlier failed search cannot match either, ignoring case. For example,
    /// after "xyz" failed, "xyzq" is known to fail without a query.
    /// </summary>
    private bool IsInputKnownToFail(string sInput, string sKnownFailure)
    {
      bool bRetVal = false;
      if (!(string.IsNullOrEmpty(sKnownFailure)))
      {
        if ((sInput != null) && sInput.ToLower().Contains(sKnownFailure.ToLower() ))
        {
          bRetVal = true;
        }
      }
      return bRetVal;
    }

    private bool IsInputKnownToSucceed(string sInput, string sKnownSuccess, string sLastSubmission)
    {
      // The input must still contain the last submitted text. Backspacing below it, for example
      // from "ab" to "a", forces a new query even if the match would still contain it.
      bool bLongerThanLastSubmission = ((sLastSubmission != null) && (!(sInput.Contains(sLastSubmission))));
      bool bRetVal = false;
      if ((sKnownSuccess != null) && (sInput != null) && (bLongerThanLastSubmission == false))
      {
        string strInput = sInput.ToLower();
        string strEvaluate = sKnownSuccess.ToLower();
        // contains makes backspace and retype a success
        if( strEvaluate.Contains( strInput ) )
        {
          bRetVal = true;
        }
      }
      return bRetVal;
    }

    private void ProcessSearchTextInput()
    {
      try
      {
        // Blank text cancels any background search and forces LookupID with no record, so
        // listeners learn that the lookup was cleared.
        if ((txtEdit.Text.Trim().Length == 0))
        {
          // cancel any pending work since we will have nothing to do with it.
          if (this.IsBackgroundQueryRunning)
            _threadSearchQuery.Cancel();
          ChangeEditing(false);
          this.SetIDFireLookupID(0);
          return;
        }

        bool bDoQuery = true;

        if (this.IsInputKnownToSucceed(this.txtEdit.Text, _sLastQueryMatch, _sLastQuerySubmitted))
        {
          bDoQuery = false;
        }
        else
        {
          // Text that is not a known success invalidates the stored match before the failure
          // check.
          _sLastQueryMatch = null;
          if (this.IsInputKnownToFail(this.txtEdit.Text, _sLastQueryFail))
          {
            bDoQuery = false;
          }
        }
        if (bDoQuery)
        {
          RunSearchQuery(enmFilterSource.Quick, this.GetQueryTextFromTextbox());
        }
      }
      catch
      {
        // Any failure while searching leaves the control with no record and forces the event, so
        // callers do not keep a stale ID.
        this.SetIDFireLookupID(0);
      }
    }

    private void HandleThreadException(Exception ex)
    {
      // Without a window handle there is no UI thread to marshal to, so the error is dropped.
      if (!this.IsHandleCreated)
        return;

      if (this.InvokeRequired)
      {
        // alert the gui thread that we had a problem
        this.Invoke(new MethodInvoker(delegate()
        {
          DG.Controls.DGControlErrors.OnError(this, ex);
        }));
        return;
      }
      DG.Controls.DGControlErrors.OnError(this, ex);
    }

    private bool IsBackgroundQueryRunning
    {
      get
      {
        return (_threadSearchQuery != null && _threadSearchQuery.IsAlive);
      }
    }

    private void _inputDelay_Tick(object sender, EventArgs e)
    {
      try
      {
        // Runs every 50 ms until the background thread ends, and only then tears itself down. The
        // text is re-read at that moment, so only the latest input is searched.
        if (this.IsBackgroundQueryRunning)
          return;

        _threadSearchQuery = null;

        Timer t = (Timer)sender;
        t.Stop();
        t.Tick -= new EventHandler(_inputDelay_Tick);
        t.Dispose();
        _tmrInputDelay = null;

        ProcessSearchTextInput();
      }
      catch( Exception Ex )
      {
        HandleThreadException( Ex );
      }
    }

    private void RunSearchQuery(enmFilterSource enmSource, string sSearch)
    {
      // if the query is running in the background thread cancel it and delay the query
      if (this.IsBackgroundQueryRunning)
      {
        // delay and we will process soon, don't overwork the query thread.
        if (_tmrInputDelay == null)
        {
          _tmrInputDelay = new Timer();
          _tmrInputDelay.Interval = 50;
          _tmrInputDelay.Tick += new EventHandler(_inputDelay_Tick);
          _tmrInputDelay.Start();
          // cancel the query so they will end as quick as possible.
          _threadSearchQuery.Cancel();
        }
        return;
      }

      // The search runs synchronously on the UI thread, first as a starts-with match on the
      // primary field.
      DG.DB.SQLString autofill = this.GetAutoFillQuery(sSearch, enmSource, enmFilterLevel.PrimaryStart);
      _sLastQuerySubmitted = sSearch;
      DG.DB.Results rs;
      DG.DB.Connection.ExecuteSQLStringWithRs(autofill, out rs);
      if (rs.DoAnyRemainingResultsHaveRecords())
      {
        HandleSearchResults( rs, sSearch, false );
      }
      else
      {
        // try matching against secondary if results were fruitless
        autofill.Reset();

        if (!string.IsNullOrEmpty(SecondaryDataField))
        {
          // If the primary field finds nothing, a starts-with match on the secondary field is
          // tried.
          autofill.Append(this.GetAutoFillQuery(sSearch, enmSource, enmFilterLevel.SecondaryStart).getSQLString());
          if (!autofill.IsEmpty)
            autofill.Append("; IF @@ROWCOUNT > 0 RETURN; ");
        }
        System.Collections.Generic.Dictionary<string, object> lstState = new System.Collections.Generic.Dictionary<string, object>();
        lstState.Add("sSearch", sSearch);
        // When there is no secondary query, the empty primary result is passed on, which clears
        // the row and records the text as a known failure.
        if (!autofill.IsEmpty)
        {
          DG.DB.Connection.CloseResults(rs);
          DG.DB.Connection.ExecuteSQLStringWithRs(autofill, out rs);
        }
        HandleSearchResults(rs, sSearch, false);
      }
    }

    /// <summary>
    /// Completion handler for an asynchronous search. Cancellation is noted, other errors give a
    /// null result that HandleSearchResults ignores, and the results are handled on the UI thread.
    /// </summary>
    private void SearchQueryCallback(System.Collections.Generic.Dictionary<string, object> lstState)
    {
      if (!this.IsHandleCreated)
        return;
      try
      {
        bool bCanceled = false;
        string sSearch = (string)lstState["sSearch"];
        DG.DB.Results rs = null;
        try
        {
          DG.DB.Connection.EndExecuteSQLStringWithRS(lstState, ref rs);
        }
        catch (DG.Exceptions.OperationCanceledException)
        {
          // we got cancelled, we no longer need the results because we handle things by restarting a query.
          bCanceled = true;
        }
        catch ( System.Exception )
        {
          sSearch = "";
          rs = null;
        }
        // The thread reference is cleared before the results are handled so that
        // IsBackgroundQueryRunning is false inside HandleSearchResults and a follow-up search can
        // start.
        _threadSearchQuery = null;
        if (this.InvokeRequired)
        {
          this.Invoke((MethodInvoker)delegate()
          {
            HandleSearchResults( rs, sSearch, bCanceled );
          });
        }
        else if (this.IsHandleCreated)
        {
          HandleSearchResults( rs, sSearch, bCanceled );
        }
        lstState.Clear();
        return;
      }
      catch (Exception e)
      {
        HandleThreadException(e);
        return;
      }
      finally
      {
        _threadSearchQuery = null;
      }
    }

    private void HandleSearchResults(DG.DB.Results rs, string sSearch, bool bCanceled)
    {
      if (rs != null)
      {
        if (rs.DoAnyRemainingResultsHaveRecords())
        {
          // Advances through the queued result sets until reaching one that has records.
          while (!rs.HasMoreRecords())
          {
            // This is a little dirty. =(
            // I'm cutting a corner here and moving on while there are recordsets in the queue.
            // I believe this will be a non-issue since we are doing a TOP 1 query and will only receive 1 recordset if any.
            rs.NextResults();
          }

          // A cancelled query is still applied when the current text is consistent with its
          // search. For example, a cancelled search for "ab" that found rows is used while the box
          // reads "ab".
          if ((bCanceled) && this.IsInputKnownToSucceed(this.txtEdit.Text, sSearch, sSearch))
            bCanceled = false;
          if (!bCanceled)
          {
            SetMatchedRowData(rs);
          }
        }
        else
        {
          // Likewise, a cancelled empty result counts when the current text contains the failed
          // search, since that text cannot match either.
          if (bCanceled && this.IsInputKnownToFail(this.txtEdit.Text, sSearch))
            bCanceled = false;
          if (!bCanceled)
          {
            ClearMatchedRowData();
            _sLastQueryFail = sSearch;
          }
        }
        DG.DB.Connection.CloseResults(rs);

        // At the end of the checks we reserve the right to handle leaving if focus was lost
        //  We will do this because it's usually faster than the path we're taking for the query.
        if (!txtEdit.Focused)
          HandleLeaving();

        // Raises IsEmpty if the search changed whether the box is empty.
        _IsEmpty();
      }
    }

    private string GetLookupTextFromMatchedRow(out string sSecondary)
    {
      return GetLookupTextFromMatchedRow(out sSecondary, false);
    }

    private string GetLookupTextFromMatchedRow(out string sSecondary, bool bSettingActualLookupText)
    {
      // With row [5, "ABC", "Widget"] and the description displayed, the result is "ABC" with
      // secondary " - Widget". Hidden system codes in the real box give "Widget" with no
      // secondary.
      if ((_lstMatchedRow.Count > 2) && (_bDisplaySecondaryField) && !string.IsNullOrEmpty(_lstMatchedRow[2].ToString()))
      {
        if (_bHideSystemCodes && bSettingActualLookupText)
        {
          sSecondary = "";
          return _lstMatchedRow[2].ToString();
        }
        else
        {
          sSecondary = " - " + _lstMatchedRow[2];
          return _lstMatchedRow[1].ToString();
        }
      }
      else if (_lstMatchedRow.Count > 1)
      {
        sSecondary = "";
        return _lstMatchedRow[1].ToString();
      }
      else
      {
        sSecondary = "";
        return "";
      }
    }
    #endregion Migration to new Gateway DB class

    #region Form/Control Resizing/Layout Code =D
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool DoLookupEvent
    {
      get
      {
        return this._bDoLookupEvent;
      }
      set
      {
        this._bDoLookupEvent = value;
      }
    }

    #region SubClasses:
    private void btnMenu_Click(object sender, EventArgs e)
    {
      try
      {
        // The list is closed before the menu so that the popup form does not stay over it.
        CloseList();

        // A MenuClick subscriber replaces the built-in popup entirely.
        if (MenuClick != null)
          this.MenuClick(this, e);
        else
          PopupMenu();
      }
      catch( Exception Ex )
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void MenuItem_Click(object sender, System.EventArgs e)
    {
      try
      {
        // Without a MenuSelected subscriber the click does nothing at all, not even toggling the
        // check state.
        if (MenuSelected != null)
        {
          DGLookupMenuItem CheckItem;
          string key = ((MenuItem)sender).Name;
          CheckItem = GetMenuItemByKey(key);
          if (CheckItem != null)
          {
            if (CheckItem.bCheckmark)
            {
              // If this item is checkmarkable, then we need to check to
              // see if we need to do mutually exclusive checks.
              for (int i = 0; i < _MenuItems.Count; i++)
              {
                DGLookupMenuItem TestItem = _MenuItems[i];
                // Clears the other checkmark items in the clicked item's group. Plain items have
                // bCheckmark false and are skipped, so only grouped checkmarks exclude each other.
                if (TestItem.bCheckmark && CheckItem.iGroupID == TestItem.iGroupID && TestItem.sItemKey != CheckItem.sItemKey)
                {
                  TestItem.bChecked = false;
                }
              }
              // Toggles the clicked item through Check/UncheckMenuItem so that the magnifier image
              // and the tooltip follow, then reports the new state.
              if (CheckItem.bChecked)
              {
                UncheckMenuItem(CheckItem.sItemKey);
              }
              else
              {
                CheckMenuItem(CheckItem.sItemKey);
              }
            }
            MenuSelected(sender, new DGLookupMenuSelectedEventArgs(CheckItem.iGroupID, CheckItem.bChecked, CheckItem.sItemKey));
          }
        }
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void frmPopup_Deactivate(object sender, EventArgs e)
    {
      try
      {
        // The popup loses activation when the user clicks elsewhere, so the list closes. Focus
        // goes back to the box without auto-selecting its text.
        this.CloseList();
        txtEdit.EnableAutoSelect = false;
        try
        {
          txtEdit.Select();
        }
        finally
        {
          txtEdit.EnableAutoSelect = true;
        }
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    protected override void OnResize(EventArgs e)
    {
      try
      {
        SizeLookupControls();
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
      base.OnResize(e);
    }

    private void btnMag_Click(object sender, EventArgs e)
    {
      try
      {
        // When not editing, the box is reduced to the bare code, which makes
        // GetQueryTextFromTextbox return "" and the list open unfiltered. Typed text is kept and
        // filters the list.
        if (!_bEditing)
        {
          SetLookupText(CodeField, "");
        }
        OpenList();
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    /// <summary>
    /// Returns true unless the user frantically cancels the resolve dialog
    /// </summary>
    /// <returns>true if we should continue, false otherwise</returns>
    protected bool ValidateText()
    {
      bool retVal = true;
      if (_sID == "0" && txtEdit.Text.Length > 0)
      {
        DBCustomVList lstResolve = new DBCustomVList();
        DGLabel lblResolveMessage = new DGLabel();
        Button btnResolveOK = new Button();
        Button btnResolveCancel = new Button();
        Form frmResolve = new Form();
        TableLayoutPanel pnlResolve = new TableLayoutPanel();
        try
        {
          lstResolve.SuspendLayout();
          lblResolveMessage.SuspendLayout();
          btnResolveOK.SuspendLayout();
          btnResolveCancel.SuspendLayout();
          frmResolve.SuspendLayout();
          pnlResolve.SuspendLayout();

          lstResolve.CheckBoxes = false;
          // The list is as wide as the summed column widths and 85 pixels high. Anchoring on all
          // sides lets it follow the auto-sized dialog.
          lstResolve.Size = new Size(_lColumnsWidth, 85);
          lstResolve.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Top | AnchorStyles.Bottom ) | AnchorStyles.Left ) | AnchorStyles.Right ) );
          lstResolve.AllowColumnReorder = true;
          lstResolve.FullRowSelect = true;
          lstResolve.BorderStyle = BorderStyle.Fixed3D;
          lstResolve.EmptyMessage = DG.Resources.Strings.StringGet( ME_NAME, "NoResultsFound" );
          lstResolve.RefreshMessage = DG.Resources.Strings.StringGet(ME_NAME, "PleaseWait", DG.Resources.Ops.AppendThreeDots );
          lstResolve.DoubleClick += new EventHandler(lstResolve_DoubleClick);

          lblResolveMessage.AutoSize = true;
          lblResolveMessage.ReserveSpace = false;
          lblResolveMessage.Required = false;
          lblResolveMessage.WordWrapWidth = 600;
          lblResolveMessage.Text = "[ResolveMessage]";
          lblResolveMessage.Anchor = AnchorStyles.Left;

          btnResolveOK.AutoSize = true;
          btnResolveOK.DialogResult = DialogResult.OK;
          btnResolveOK.Text = "[Ok]";
          btnResolveOK.MinimumSize = new Size( 65, 0 );
          btnResolveOK.Anchor = AnchorStyles.Right;

          btnResolveCancel.AutoSize = true;
          btnResolveCancel.DialogResult = DialogResult.Cancel;
          btnResolveCancel.Text = "[Cancel]";
          btnResolveCancel.MinimumSize = new Size( 65, 0 );
          btnResolveCancel.Anchor = AnchorStyles.Right;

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
          frmResolve.CancelButton = btnResolveCancel;
          frmResolve.AcceptButton = btnResolveOK;
          frmResolve.KeyPreview = true;
          // With KeyPreview on, every key reaches frmResolve_KeyUp, where F12 raises a
          // UserRequestedInputException.
          frmResolve.KeyUp += new KeyEventHandler(frmResolve_KeyUp);
          

          pnlResolve.AutoSize = true;
          pnlResolve.AutoSizeMode = AutoSizeMode.GrowAndShrink;
          pnlResolve.ColumnCount = 3;
          pnlResolve.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 100F ) );
          pnlResolve.ColumnStyles.Add( new ColumnStyle() );
          pnlResolve.ColumnStyles.Add( new ColumnStyle() );
          pnlResolve.Location = new Point( 0, 0 );
          pnlResolve.Margin = new Padding( 0 );
          pnlResolve.Name = "pnlResolve";
          pnlResolve.RowCount = 3;
          pnlResolve.RowStyles.Add( new RowStyle( SizeType.AutoSize ) );
          pnlResolve.RowStyles.Add( new RowStyle( SizeType.AutoSize ) );
          pnlResolve.RowStyles.Add( new RowStyle( SizeType.AutoSize ) );
          pnlResolve.TabIndex = 1;
          pnlResolve.Controls.Add( lblResolveMessage, 0, 0 );
          pnlResolve.SetColumnSpan( lblResolveMessage, 3 );
          pnlResolve.Controls.Add( lstResolve, 0, 1 );
          pnlResolve.SetColumnSpan( lstResolve, 3 );
          pnlResolve.Controls.Add( btnResolveOK, 1, 2 );
          pnlResolve.Controls.Add( btnResolveCancel, 2, 2 );
          frmResolve.Controls.Add( pnlResolve );

          DB.SQLString qstrQueryPart = new DB.SQLString();
          // Uses the List source with the Any level, so the same constraints and search criteria
          // as the drop-down apply to the typed text.
          this.GetQueryWhere(qstrQueryPart, this.GetQueryTextFromTextbox(),
              enmFilterSource.List, enmFilterLevel.Any);

          // A separate list definition is built from the type's SQL so that the drop-down's
          // _oListDlg is left untouched.
          DB.Utils.ControlBL.CoListDialog oListDialogInfo = new DB.Utils.ControlBL.CoListDialog();
          oListDialogInfo.InitQueryValues( this._sSelect, this._sFrom, "", "", this._sColumnStringEx );
          lstResolve.SetListInfo( oListDialogInfo );

          lstResolve.SetQueryWhere( qstrQueryPart.getSQLString(), false );
          lblResolveMessage.WordWrapWidth = _lColumnsWidth;

          //  Display the query results.
          lstResolve.SortKey = -1; //forces resort
          lstResolve.Sorting = CustomLists.enmSortDirection.Ascending;
          lstResolve.SortKey = 0;
          lstResolve.Invalidate();
          frmResolve.Refresh();
          lstResolve.Focus();

          // VirtualListSize is the number of rows the query found. It decides between an immediate
          // refusal, a confirmation with the single row preselected, and a choice among several
          // rows.
          switch( lstResolve.VirtualListSize )
          {
            case 0:
              // No matches found.
              { 
                // we really don't want this commited if resolving failed
                retVal = false;
                this.ClearLookupText(  );
                return retVal;
              }
            case 1:
              {
                // Matching record found!
                frmResolve.Text = "Confirm data match";
                lblResolveMessage.Text = "The entered value does not resolve to a key field, but a search using this value resulted in the following result.  Press Ok to accept the selected result or Cancel to clear the lookup.";
                lstResolve.SelectFirstVisibleListRow(  );
                break;
              }
            default:
              // Multiple matching records found!
              {
                frmResolve.Text = "Resolve data match";
                lstResolve.SelectedRows.Clear(  );
                lblResolveMessage.Text = "The entered value does not resolve to a key field, but a search using this value resulted in the following results.  You can select a result and press Ok to accept it or Cancel to clear the lookup.";
                break;
              }
          }
          btnResolveOK.Text = DG.Resources.Strings.ControlStringGet( ME_NAME, "OK", btnResolveOK );
          btnResolveCancel.Text = DG.Resources.Strings.ControlStringGet( ME_NAME, "Cancel", btnResolveCancel );

          //Set each control's size and position
          lstResolve.ResumeLayout(  );
          lblResolveMessage.ResumeLayout(  );
          btnResolveOK.ResumeLayout(  );
          btnResolveCancel.ResumeLayout(  );
          frmResolve.ResumeLayout(  );
          pnlResolve.ResumeLayout(  );

          frmResolve.PerformLayout(  );
          //Change the parent window to a modal window
          if( frmResolve.ShowDialog( this ) == DialogResult.OK && lstResolve.SelectedRows.Count == 1)
          {
            retVal = true;
            // Assigning ID loads the chosen row and marks it as already fired.
            ID = lstResolve.GetSelectedID();
          }
          else
          {
            retVal = false;
            this.ClearLookupText();
          }
        }
        finally
        {
          lblResolveMessage.Dispose();
          btnResolveOK.Dispose();
          btnResolveCancel.Dispose();
          lstResolve.DoubleClick -= new EventHandler(lstResolve_DoubleClick);
          lstResolve.Dispose();
          pnlResolve.Dispose();
          frmResolve.KeyUp -= new KeyEventHandler( frmResolve_KeyUp );
          frmResolve.Dispose();
        }
      }
      return retVal;
    }

    protected void ChangeEditing(bool bEditing)
    {
      // Entering edit mode drops the gray secondary text, since it no longer belongs to the typed
      // text, and shows hints. Leaving asks TryHideHints to close them.
      _bEditing = bEditing;
      if (_bEditing)
      {
        this.txtEdit.ShadowText = "";
        TryShowHints();
      }
      else
      {
        TryHideHints();
      }
    }

    private void frmResolve_KeyUp( object sender, KeyEventArgs e )
    {
      // F12 in the resolve dialog escapes by exception instead of a dialog result.
      if( e.KeyCode == Keys.F12 )
        throw new DG.Exceptions.UserRequestedInputException();
    }

    /// <summary>
    /// Make the double click behave as an Ok button press.
    /// </summary>
    private void lstResolve_DoubleClick( object sender, EventArgs e )
    {
      try
      {
        CustomVList l = (CustomVList)sender;
        // A double-click only closes the dialog with OK when exactly one row is selected, the same
        // rule ValidateText applies.
        if( l.SelectedRows.Count == 1)
          l.FindForm().DialogResult = DialogResult.OK;
      }
      catch( Exception Ex )
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void HandleLeaving()
    {
      // the flag is set on Enter, otherwise we didn't leave 
      // and we should not handle leaving.
      if( _bHandleLeaving )
      { 
        ChangeEditing(false);
        CloseList();
        string dummy;
        // The box is reset to the matched row's text, so unmatched typed text disappears. LookupID
        // then fires only if the ID changed since the last fire.
        SetLookupText(GetLookupTextFromMatchedRow( out dummy, true ), dummy);
        this.OnLookupID();
      }
      _bHandleLeaving = false;
    }

    #endregion SubClasses:
    #endregion Form/Control Resizing/Layout Code =D

    #region Event Handlers:
    protected override void OnLeave(EventArgs e)
    {
      try
      {
        this.ChangeEditing(false);
        // While a background search is still running, leave handling waits for
        // HandleSearchResults, which calls HandleLeaving once the results arrive and the box has
        // lost focus.
        if (!this.IsBackgroundQueryRunning)
        {
          this.HandleLeaving();
        }

      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError(this, Ex);
      }
      base.OnLeave(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
      this.Invalidate(true);
      base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
      this.Invalidate(true);
      base.OnLostFocus(e);
    }

    protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        this.ChangeEditing(false);
        // Validation reports an ID change that has not been fired yet, for callers that validate
        // before focus actually leaves.
        OnLookupID();
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError(this, Ex);
      }
      base.OnValidating(e);
    }

    protected override void OnParentChanged(EventArgs e)
    {
      this.AttachAllParents();
      base.OnParentChanged(e);
    }

    private void AttachAllParents()
    {
      // capture mouse messages from disabled lookups
      if (!Enabled)
      {
        CaptureMouseFromParent();
      }
      else
      {
        ReleaseMouseFromParent();
      }

      // Re-subscribing on each call first unhooks the previous host, so repeated calls from
      // OnLayout never stack handlers.
      if (this.TopLevelControl != null)
        EventAttach_ParentMove(this.TopLevelControl);

      if (this.FindForm() != null)
        EventAttach_FormClosed(this.FindForm());
    }

    private Control _ctlHost;
    private Form _frmHost;

    /// <summary>
    /// The host's Move event drives txtEdit_Move, which keeps the popup list and the hint window
    /// aligned with the box on screen.
    /// </summary>
    private void EventAttach_ParentMove(Control ctlNewHost)
    {
      if (_ctlHost != null)
        _ctlHost.Move -= new EventHandler(txtEdit_Move);

      _ctlHost = ctlNewHost;

      if (_ctlHost != null)
        _ctlHost.Move += new EventHandler(txtEdit_Move);
    }

    private void EventAttach_FormClosed(Form frmNewHost)
    {
      if (_frmHost != null)
        _frmHost.FormClosed -= new FormClosedEventHandler(FormHost_FormClosed);

      _frmHost = frmNewHost;

      if (_frmHost != null)
        _frmHost.FormClosed += new FormClosedEventHandler(FormHost_FormClosed);
    }

    void FormHost_FormClosed(object sender, FormClosedEventArgs e)
    {
      // When the form closes, all external subscriptions are dropped so that the host form and
      // this control do not keep each other alive.
      this.DetachAllParents();
    }

    /// <summary>
    /// Runs on every layout because the parent chain can change. AttachAllParents rebinds to the
    /// current hosts and SizeLookupControls re-places the child controls.
    /// </summary>
    protected override void OnLayout(LayoutEventArgs e)
    {
      //  Setting sizing on each layout might be heavy
      //  but with the autosize and anchroing in mind, we will do this
      //  Also, since our parents might change we should
      //  re-add the Move and Validate Event.
      this.AttachAllParents();
      this.SizeLookupControls();
      base.OnLayout(e);
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      base.OnPaintBackground(e);
    }


    protected override void OnPaint(PaintEventArgs e)
    {
      // The painting, including the border, is done in PaintControl.
      PaintControl(e.Graphics);
    }
    #endregion Event Handlers:

    #region Mouse capture for disabled state
    /// <summary>
    /// Parent mouse leave event for when disabled to capture hints events
    /// </summary>
    ///  related to http://www.codeproject.com/KB/cs/disabledlabel.aspx
    private void Parent_MouseLeave(object sender, EventArgs e)
    {
      // Parent is leaving free area of the control
      if (_bMouseInBounds)
      {
        _bMouseInBounds = false;
        // fire normal mouse leave to hide hints
        txtEdit_MouseLeave(sender, e);
      }
    }

    /// <summary>
    /// Controls two flags:
    ///      Mouse Inside the control area [is ]
    ///	     Mouse Leaving the control area [Leaving hints and reset]
    /// This is used to show/hide hints for disabled controls, because they 
    /// do not fire mousemove or enter/leave events.
    /// The client need not worry about leaving or entering the control itself
    /// </summary>
    private void Parent_MouseMove(object sender, MouseEventArgs e)
    {
      // The box bounds and the pointer are both converted to screen coordinates, because the
      // events come from the captured parent.
      Rectangle r = this.RectangleToScreen(txtEdit.Bounds); 
      Point ptLocation = _oMouseCapturedParent.PointToScreen(e.Location);
      // do the positions match, if so, we know to pass these events along.  Because you can click through disabled
      // controls to controls undearneath, we need to keep track where the context is relevant to the any clicks 
      // received at that point where our region is being overlayed
      bool bMouseInBounds = r.Contains(ptLocation);
      // Synthetic enter and leave are raised only on transitions, so moving within the box keeps a
      // single hover timer.
      if (_bMouseInBounds != bMouseInBounds)
      {
        if (_bMouseInBounds)
        {
          // we were in bounds, now we have left the Lookup, so pass a leave event.
          txtEdit_MouseLeave(sender, e);
        }
        else
        {
          // a new entry into the hint zone
          txtEdit_MouseEnter(sender, e);
        }
        _bMouseInBounds = bMouseInBounds;
      }
    }

    private void Parent_MouseClick(object sender, MouseEventArgs e)
    {
      // A right-click over the disabled box opens the text box menu at the pointer, in the
      // coordinates of the parent that received the click.
      if (e.Button == System.Windows.Forms.MouseButtons.Right)
      {
        if (_bMouseInBounds)
        {
          ConfigureContextMenu();
          this.txtEdit.ContextMenu.Show(this._oMouseCapturedParent, e.Location);
        }
      }
    }


    private Control _oMouseCapturedParent;

    /// <summary>
    /// Sets the Parent mouse event handlers for reacting to captured mouse moments where disabled
    /// and normal where enabled controls.
    /// </summary>
    private void CaptureMouseFromParent()
    {
      ReleaseMouseFromParent();
      // When enabled, the control captures its own events; when disabled, it attaches to the
      // parent. Earlier handlers are released first so they are never doubled.
      Control c = (this.Enabled) ? (Control)this : (Control)this.Parent;
      if (c != null)
      {
        c.MouseMove += new MouseEventHandler(this.Parent_MouseMove);
        c.MouseLeave += new EventHandler(this.Parent_MouseLeave);
        c.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Parent_MouseClick); 
        _oMouseCapturedParent = c;
      }
    }

    /// <summary>
    /// Event handlers needed to be detached from our parents at GC collection time,
    /// this prevents circular events referencing our classes and allowing GC to 
    /// properly complete it's collecting immediantly after the Form close
    /// </summary>
    private void DetachAllParents()
    {
      // don't handle theme change events
      DGControlErrors.ThemeChanged -= new EventHandler(DGControlErrors_ThemeChanged);

      // stop handling the parent's move event
      EventAttach_ParentMove( null );

      // stop handling the mouse messages
      ReleaseMouseFromParent();

      // stop handling the form's close events
      EventAttach_FormClosed( null );
    }

    /// <summary>
    /// Releases attached mouse move and leave events
    /// </summary>
    private void ReleaseMouseFromParent()
    {
      // Handlers are removed from the same control they were added to, recorded in
      // _oMouseCapturedParent.
      if (_oMouseCapturedParent != null)
      {
        _oMouseCapturedParent.MouseLeave -= new EventHandler(this.Parent_MouseLeave);
        _oMouseCapturedParent.MouseMove -= new MouseEventHandler(this.Parent_MouseMove);
        _oMouseCapturedParent.MouseClick -= new MouseEventHandler(this.Parent_MouseClick);

        _oMouseCapturedParent = null;
      }
    }
    #endregion Mouse capture for disabled state

    #region txtEdit GotFocus, LostFocus, EnabledChanged etc.
    protected void txtEdit_EnabledChanged(object sender, System.EventArgs e)
    {
      try
      {
        // Follows the text box's own enabled state so that hints stay reachable through the parent
        // while it is disabled.
        if (txtEdit.Enabled)
        {
          ReleaseMouseFromParent();
        }
        else
        {
          CaptureMouseFromParent();
        }
      }
      catch( Exception Ex )
      {
        DGControlErrors.OnError( this, Ex );
      }
    }
    /// <summary>
    /// Override / disable any attempts at automatic control scaling
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override bool AutoSize
    {
      get
      {
        // Always reports false and forces the base value off, so the size stays under the caller's
        // and the layout code's control.
        return false;
      }
      set
      {
        base.AutoSize = false;
      }
    }
    private void SizeLookupControls()
    {
      int usingpreprocflag = 1;

      if (usingpreprocflag != 0 || System.Windows.Forms.Application.RenderWithVisualStyles)
      {
        // With a 2 pixel padding and a 314x22 control, txtEdit is 18 high at Left 3 and Top 11 - 9
        // = 2, btnMag is 18x18 at Top 2, and btnMenu is (int)(18 * 1.25) = 22 wide.
        this.Padding = new Padding(2);
        txtEdit.Left = this.Padding.Left + 1;
        txtEdit.Height = this.Height - this.Padding.Top - this.Padding.Bottom;
        txtEdit.Top = this.Height / 2;
        txtEdit.Top -= (txtEdit.Height / 2);
        btnMag.Height = this.Height - this.Padding.Top - this.Padding.Bottom;
        btnMag.Top = this.Padding.Top;
        btnMag.Width = btnMag.Height;
        btnMenu.Height = btnMag.Height;
        btnMenu.Top = btnMag.Top;
        btnMenu.Width = (int)(btnMag.Width * 1.25f);
      }
      else
      {
        this.Padding = new Padding(0);
        txtEdit.Left = 0;
        txtEdit.Height = this.Height;
        txtEdit.Top = this.Height / 2;
        txtEdit.Top -= (txtEdit.Height / 2) + 2;
        btnMag.Height = this.Height - 3;
        btnMag.Top = 0;
        btnMag.Width = btnMag.Height;
        btnMenu.Height = btnMag.Height;
        btnMenu.Top = btnMag.Top;
        btnMenu.Width = (int)(btnMag.Width * 1.25f);
      }
      // Menu width is reserved only when the menu button is shown. Otherwise btnMag sits at the
      // right edge.
      int MenuButtonsWidth = 0;
      if (_bShowMenu)
      {
        MenuButtonsWidth = btnMenu.Width;
      }

      SetBackColor();
      BorderStyle = System.Windows.Forms.BorderStyle.None;
      txtEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
      if (usingpreprocflag != 0 || System.Windows.Forms.Application.RenderWithVisualStyles)
      {
        // For a 314 wide control with the menu shown, btnMag.Left is 314 - 2 - 18 - 22 = 272,
        // btnMenu starts at 290 and txtEdit is 272 - 3 - 2 = 267 wide.
        btnMag.Left = this.Width - this.Padding.Right - btnMag.Width - MenuButtonsWidth;
        btnMenu.Left = btnMag.Right;
        txtEdit.Width = this.btnMag.Left - txtEdit.Left - 2;
      }
      else
      {
        btnMag.Left = this.Width - btnMag.Width - MenuButtonsWidth - 5;
        btnMenu.Left = btnMag.Right + 1;
        txtEdit.Width = btnMag.Left - txtEdit.Left - 2;
      }
    }

    /// <summary>
    /// Empty so that legacy scaling cannot resize the child controls. Their sizes come from
    /// SizeLookupControls.
    /// </summary>
    protected override void ScaleCore(float dx, float dy)
    {
    }

    private void SizeHints()
    {
      if (this.Parent != null && _frmHints != null && _frmHints.Visible)
      {
        // The hint is at least 2 pixels wider than the control and at most as wide as the columns
        // or the screen's working area. Its height is (Font.Height + 6) * 1.2, so a 13 pixel font
        // gives 22.
        _frmHints.FixedSize = new Size(
            Math.Max( this.Width + 2, Math.Min(_lColumnsWidth, SystemInformation.WorkingArea.Width)),
            (int)((Font.Height + 6) * 1.2));
        // The hint sits directly above the control, in screen coordinates.
        _frmHints.Location = this.Parent.PointToScreen(this.Location);
        _frmHints.Top -= _frmHints.Height;
      }
    }

    private void SizeList()
    {
      SizeList(false);
    }

    private void SizeList(bool bForce)
    {
      if (_frmPopup != null && (_frmPopup.Visible || bForce))
      {
        int iItemHeight = _lstDropDown.Font.Height;
        // The popup opens below the control. Its height is three header buffers plus one to ten
        // rows, so with 13 pixel items: 25 rows give 51 + 130 = 181 and an empty list gives 51 +
        // 13 = 64.
        int iHeaderBufferHeight = iItemHeight + 4;
        Point ptLocation = this.Parent.PointToScreen( this.Location );
        _frmPopup.Top = ptLocation.Y + this.Height;
        _frmPopup.Left = ptLocation.X;
        _frmPopup.Width = Math.Min( _lColumnsWidth + iHeaderBufferHeight, SystemInformation.WorkingArea.Width);
        _frmPopup.Height = ( iHeaderBufferHeight * 3 ) + Math.Min(Math.Max(_lstDropDown.VirtualListSize, 1) * iItemHeight, iItemHeight * 10);
        // Moves the popup back onto the screen when the position below the control would run off
        // it.
        Utils.ShiftPopupWindowOntoScreen(ptLocation, _frmPopup);
      }
    }

    #endregion txtEdit GotFocus, LostFocus, EnabledChanged etc.

    #region Control Declaration
    private DGTextbox2 txtEdit;
    private DGControlButton btnMenu;
    private DGControlButton btnMag;
    #endregion Control Declaration

    #region List and Hints
    private void txtEdit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      // if the control is read only, swallow the key
      e.Handled = txtEdit.ReadOnly;
    }

    private void lstDropDown_ItemClick(object sender, System.EventArgs e)
    {
      try
      {
        if (_lstDropDown.SelectedRows.Count > 0)
        {
          // Each list row's Tag holds the record ID. LookupID is forced only when the picked ID
          // differs from the current one.
          int iValue = (int)_lstDropDown.SelectedRows[0].Tag;
          bool bUpdateField = !(iValue == this.ID);
          // The list is closed before the row is loaded so that the popup's deactivation cannot
          // interfere with setting the text.
          this.CloseList();
          this.SetIDAndDoQuery(iValue, bUpdateField);
          _IsEmpty();
          txtEdit.Focus();
          txtEdit.SelectAll();
        }
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }


    private void txtEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      try
      {
        HandleKeyStroke(e);
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void lstDropDown_QueryDetails(object sender, DBCustomVList.QueryDetailsEventArgs args)
    {
      try
      {
        // The row count becomes known after the query runs, so the popup height is recomputed
        // then.
        SizeList(true);
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void lstDropDown_KeyDown(object Sender, System.Windows.Forms.KeyEventArgs e)
    {
      try
      {
        // Enter accepts the selected row like a click, Escape closes the list and returns to the
        // box, and F12 reports a UserRequestedInputException.
        if (e.KeyCode == System.Windows.Forms.Keys.Return)
        {
          lstDropDown_ItemClick(Sender, e);
        }
        else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
        {
          this.CloseList();
          txtEdit.Focus();
        }
        else if (e.KeyCode == System.Windows.Forms.Keys.F12)
        {
          DGControlErrors.OnError(this, new DG.Exceptions.UserRequestedInputException());
        }
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    /// <summary>
    /// Opens the drop-down list, or closes it and returns to editing when it is already open.
    /// </summary>
    private void OpenList()
    {
      // Acts as a toggle. A second call closes the list and returns to editing without selecting
      // the text.
      bool bWasOpen = _bListOpen;
      CloseList();
      if (bWasOpen)
      {
        ChangeEditing(true);
        txtEdit.EnableAutoSelect = false;
        try
        {
          txtEdit.Focus();
        }
        finally
        {
          txtEdit.EnableAutoSelect = true;
        }
        return;
      }

      this.BringToFront();
      // CloseList disposes the list and the popup, so both are rebuilt here each time the list
      // opens.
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
        _lstDropDown.MaintainSelection = false;
        _lstDropDown.EmptyMessage = DG.Resources.Strings.StringGet( ME_NAME, "NoResultsFound" );
        _lstDropDown.RefreshMessage = DG.Resources.Strings.StringGet( ME_NAME, "PleaseWait", DG.Resources.Ops.AppendThreeDots );
      }

      // The list is disabled while the query runs. The finally re-enables it and marks the list
      // open even when population throws.
      _lstDropDown.Enabled = false;
      try
      {
        _DBPopulateList();
      }
      finally
      {
        if (_lstDropDown != null)
        {
          _lstDropDown.Enabled = true;
          _bListOpen = true;
        }
      }
      _lstDropDown.Invalidate();
      _frmPopup.Refresh();
      _lstDropDown.Focus();
    }

    private void CloseList()
    {
      if (_lstDropDown != null)
      {
        // ListClosing is raised before the list is hidden and cleared, so handlers still see its
        // columns and contents.
        this.OnListClosing();
        _lstDropDown.Visible = false;
        _lstDropDown.Clear();
      }

      if (_frmPopup != null)
      {
        _frmPopup.Close();
      }

      if( _lstDropDown != null )
      {
        _lstDropDown.ItemClick -= new EventHandler(lstDropDown_ItemClick);
        _lstDropDown.KeyDown -= new KeyEventHandler(lstDropDown_KeyDown);
        _lstDropDown.QueryDetails -= new DBCustomVList.QueryDetailsEventHandler(lstDropDown_QueryDetails);
        _lstDropDown.Dispose();
        _lstDropDown = null;
      }
      if( _frmPopup != null )
      {
        _frmPopup.Deactivate -= new EventHandler(frmPopup_Deactivate);
        _frmPopup.Dispose();
        _frmPopup = null;
      }

      _bListOpen = false;
    }

    private DBCustomVList _lstDropDown; // need to prevent GC collection. This is on demand activated
    private Form _frmPopup;
    private CoListDialog _oListDlg;

    private void TryShowHints()
    {
      TryShowHints(0);
    }
    /// <summary>
    /// The hint window is created once and reused until TryHideHints disposes it. Its
    /// TransparencyKey equals its back color, so only the rounded shape painted by frmHints_Paint
    /// is visible.
    /// </summary>
    private void TryShowHints(int iDecay)
    {
      if (_frmHints == null)
      {
        _frmHints = new FormHints();
        _frmHints.AutoSize = false;
        _frmHints.Name = this.Name + "_HintForm";
        _frmHints.FormBorderStyle = FormBorderStyle.None;
        _frmHints.ShowInTaskbar = false;
        _frmHints.StartPosition = FormStartPosition.Manual;
        _frmHints.ShowIcon = false;
        _frmHints.MinimizeBox = false;
        _frmHints.MaximizeBox = false;
        _frmHints.KeyPreview = true;
        _frmHints.BackColor = SystemColors.Control;
        _frmHints.TransparencyKey = _frmHints.BackColor;
        _frmHints.AllowTransparency = true;
        _frmHints.Paint += new PaintEventHandler(this.frmHints_Paint);
      }

      if (!_frmHints.Visible)
      {
        // Hints are shown only when there is a record to describe or the user is typing.
        if (_lstMatchedRow.Count > 0 || this._bEditing == true)
        {
          // Mono gives the shown form the focus (ShowWithoutActivation notwithstanding): the box keeps it.
          bool bEditFocused = txtEdit.Focused;
          _frmHints.Show(this);
          if (bEditFocused) txtEdit.Focus();
          SizeHints();
        }
      }

      // A positive decay starts a one-shot timer whose tick may end edit mode.
      if (iDecay > 0)
      {
        Timer oHintDecayTimer = new Timer();
        oHintDecayTimer.Interval = iDecay;
        oHintDecayTimer.Tick += new EventHandler(oHintDecayTimer_Tick);
        oHintDecayTimer.Start();
      }
    }

    private void oHintDecayTimer_Tick(object sender, EventArgs e)
    {
      try
      {
        Timer oDecayTimer = (Timer)sender;
        oDecayTimer.Stop();
        oDecayTimer.Tick -= new EventHandler(oHintDecayTimer_Tick);
        oDecayTimer.Dispose();

        string strSecondary;
        // If the box again shows the matched row's code, the gray secondary text returns and edit
        // mode ends, which hides the hints.
        if (txtEdit.Text == GetLookupTextFromMatchedRow(out strSecondary))
        {
          txtEdit.ShadowText = strSecondary;
          ChangeEditing(false);
        }
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void TryHideHints()
    {
      // Hints stay open while the user is editing, even when the pointer leaves.
      if (_frmHints != null && !_bEditing)
      {
        _frmHints.Close();
        _frmHints.Paint -= new PaintEventHandler(this.frmHints_Paint);
        _frmHints.Dispose();
        _frmHints = null;
      }

    }

    private void RefreshHints()
    {
      // Invalidating causes frmHints_Paint to redraw from the current row and text.
      if (_frmHints != null)
      {
        _frmHints.Invalidate();
      }
    }

    private void frmHints_Paint(object sender, PaintEventArgs e)
    {
      try
      {
        StringBuilder sbMatchedText = new StringBuilder();
        StringBuilder sbOtherFields = new StringBuilder();

        // Setup Formaters
        if (ID > 0)
        {
          // For a record, the hint is the code plus the secondary text, followed by the other
          // columns joined with " | ". With 4 columns, the loop reads row entries 3 and 4 and
          // skips empty ones.
          if (_lstMatchedRow.Count > _oListDlg.ColumnSettings.Count)
          {
            string sSecondaryField;
            sbMatchedText.Append(GetLookupTextFromMatchedRow(out sSecondaryField));
            sbMatchedText.Append(sSecondaryField);
            int i = 2;
            while (i < _oListDlg.ColumnSettings.Count)
            {
              string sOtherField = _lstMatchedRow[i++ + 1].ToString();
              if (sOtherField.Length > 0)
                sbOtherFields.Append(" | " + sOtherField);
            }
          }
        }
        else
        {
          // With no record, the hint repeats the typed text.
          sbMatchedText.Append(txtEdit.Text);
        }

        TextFormatFlags tff = TextFormatFlags.Default;
        tff = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping;

        System.Drawing.Rectangle rcBase = _frmHints.ClientRectangle;
        rcBase.Inflate(-1, -1);

        string sHint = sbMatchedText.ToString().Replace("\r", " ").Replace("\n", " ");
        string sHint2 = sbOtherFields.ToString().Replace("\r", " ").Replace("\n", " ");

        string sBeforeMatchedText = "";
        string sMatchedText = "";
        string sAfterMatchedText = "";

        Size szfBeforeMatched = Size.Empty;
        Size szfCenterMatched = Size.Empty;
        Size szfAfterMatched = Size.Empty;
        Size szfWhole = Size.Empty;
        Size szfHint2 = Size.Empty;

        string sPrimaryFieldLeftEnd;
        if (_bEditing)
        {
          sPrimaryFieldLeftEnd = txtEdit.Text;
        }
        else
        {
          sPrimaryFieldLeftEnd = CodeField;
        }

        int ihCenter = -1;

        Color clrOfBasic = System.Drawing.SystemColors.ControlText; // inherits text std theme
        Color clrMatched = System.Drawing.Color.Empty;
        System.Drawing.Brush brHintBkg = null;
        bool bIsHintBkgGradient = false;

        Font boldFont = null;
        Font italicFont = null;
        try
        {
          boldFont = new Font(this.Font, FontStyle.Bold);

          italicFont = new Font(this.Font, FontStyle.Italic);

          // Init the Background brush:
          if (System.Windows.Forms.Application.RenderWithVisualStyles && !System.Windows.Forms.SystemInformation.TerminalServerSession)
          {
            brHintBkg = new LinearGradientBrush(rcBase, SystemColors.Info, System.Drawing.Color.White, LinearGradientMode.Vertical);
            bIsHintBkgGradient = true;
          }
          else
          {
            brHintBkg = System.Drawing.SystemBrushes.Info;
          }

          // A gray background means a background search is still running.
          if (IsBackgroundQueryRunning == true)
          {
            if (System.Windows.Forms.Application.RenderWithVisualStyles && !System.Windows.Forms.SystemInformation.TerminalServerSession)
            {
              brHintBkg = new LinearGradientBrush(rcBase, System.Drawing.Color.LightGray, System.Drawing.Color.White, LinearGradientMode.Vertical);
              bIsHintBkgGradient = true;
            }
            else
            {
              brHintBkg = System.Drawing.Brushes.LightGray;
            }
          }
          else if (ID > 0)
          {
            //Search for the actual text matched [if any]
            ihCenter = sHint.ToLower().IndexOf(sPrimaryFieldLeftEnd.ToLower());
            if (ID > 0 && ihCenter != -1)
            {
              sBeforeMatchedText = sHint.Substring(0, ihCenter);
              sMatchedText = sHint.Substring(ihCenter, sPrimaryFieldLeftEnd.Length);
              sAfterMatchedText = sHint.Substring(ihCenter + sPrimaryFieldLeftEnd.Length);
              szfBeforeMatched = TextRenderer.MeasureText(sBeforeMatchedText, Font, rcBase.Size, tff);
              szfCenterMatched = TextRenderer.MeasureText(sMatchedText, boldFont, rcBase.Size, tff);
              szfAfterMatched = TextRenderer.MeasureText(sAfterMatchedText, Font, rcBase.Size, tff);

              // The part after the match is clipped to the space left in the hint rectangle.
              szfAfterMatched.Width = Math.Min(szfAfterMatched.Width, rcBase.Width - szfBeforeMatched.Width - szfCenterMatched.Width);
              szfWhole.Height = szfBeforeMatched.Height;
              szfWhole.Width = szfBeforeMatched.Width + szfCenterMatched.Width + szfAfterMatched.Width;
            }
            else
            {
              szfWhole = TextRenderer.MeasureText(sHint, Font, rcBase.Size, tff);
            }
            szfHint2 = TextRenderer.MeasureText(sHint2, italicFont, rcBase.Size, tff);
            szfHint2.Width = Math.Min(szfHint2.Width, rcBase.Width - szfWhole.Width);
            rcBase.Width = Math.Max(this.Width, Math.Min(szfWhole.Width + szfHint2.Width, rcBase.Width));
          }
          else
          {
            // With no record, the typed text is drawn on a red background.
            bool bHintFoundOnQuery = true;
            if (bHintFoundOnQuery)
            {
              clrMatched = System.Drawing.Color.Red;
            }
          }

          // Render Border of round rect, then the brushed background.
          using (System.Drawing.Drawing2D.GraphicsPath gp = DG.Common.Utils.Drawing.Tools.GetRoundedRectangle(rcBase))
          {
            e.Graphics.FillPath(brHintBkg, gp);
            e.Graphics.DrawPath(System.Drawing.SystemPens.ControlDarkDark, gp);
          }

          // Render Text
          Rectangle rcInner = rcBase;
          // The text line is one font height tall and sits 3 pixels above the bottom edge of the
          // rounded rectangle.
          rcInner.Height = Font.Height;
          rcInner.Y = rcBase.Bottom - (rcInner.Height + 3);

          if (ihCenter != -1)
          {
            Size szIndentSpace = TextRenderer.MeasureText(" ", Font, rcInner.Size, tff);
            // TextRenderer pads each drawn segment. Shifting each following segment back by about
            // half a space width joins the three parts without visible gaps.
            int iSpaceWidth = szIndentSpace.Width / 2 + 1;
            TextRenderer.DrawText(e.Graphics, sBeforeMatchedText, Font, rcInner, clrOfBasic, clrMatched, tff);
            if (sBeforeMatchedText.Length > 0)
              rcInner.Offset(szfBeforeMatched.Width - iSpaceWidth, 0);

            rcInner.Size = new Size(szfCenterMatched.Width, rcInner.Height);
            TextRenderer.DrawText(e.Graphics, sMatchedText, boldFont, rcInner, clrOfBasic, System.Drawing.Color.Yellow, tff);
            if (sMatchedText.Length > 0)
              rcInner.Offset(szfCenterMatched.Width - iSpaceWidth, 0);

            rcInner.Size = new Size(szfAfterMatched.Width, rcInner.Height);
            TextRenderer.DrawText(e.Graphics, sAfterMatchedText, Font, rcInner, clrOfBasic, clrMatched, tff);
            if (sAfterMatchedText.Length > 0)
              rcInner.Offset(szfAfterMatched.Width - iSpaceWidth, 0);
          }
          else
          {
            TextRenderer.DrawText(e.Graphics, sHint, Font, rcInner, clrOfBasic, clrMatched, tff);
            if (sHint.Length > 0)
              rcInner.Offset(szfWhole.Width, 0);
          }

          rcInner.Size = new Size(szfHint2.Width, rcInner.Height);
          TextRenderer.DrawText(e.Graphics, sHint2, Font, rcInner, clrOfBasic, clrMatched, tff);
        }
        finally
        {
          // Only brushes created here are disposed. SystemBrushes and Brushes return shared
          // instances that must stay alive.
          if (bIsHintBkgGradient && brHintBkg != null)
          {
            brHintBkg.Dispose();
          }

          if (boldFont != null)
            boldFont.Dispose();

          if (italicFont != null)
            italicFont.Dispose();
        }
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }
    #endregion List and Hints

    #region TextBox Controls
    private void txtEdit_TextChanged(object sender, System.EventArgs e)
    {
      try
      {
        // Only user edits start a search. Text set through SetLookupText is ignored.
        if (!_bSettingLookupText)
        {
          ChangeEditing(true);
          ProcessSearchTextInput();
        }
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    #region General Control Events
    protected override bool ProcessMnemonic(char charCode)
    {
      // The mnemonic character in the control's Text moves focus to the lookup when it is visible
      // and enabled.
      if (Visible && Enabled && System.Windows.Forms.Control.IsMnemonic(charCode, Text))
      {
        this.Focus();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Creates the box and both buttons and wires the text box events that drive searching, hints,
    /// focus tracking and the disabled-state mouse capture.
    /// </summary>
    private void InitializeComponent()
    {
      this.txtEdit = new DGTextbox2();
      this.btnMenu = new DGControlButton();
      this.btnMag = new DGControlButton();
      this.SuspendLayout();
      // 
      // txtEdit
      // 
      this.txtEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.txtEdit.Location = new System.Drawing.Point(0, 0);
      this.txtEdit.Name = "txtEdit";
      this.txtEdit.Size = new System.Drawing.Size(183, 13);
      this.txtEdit.TabIndex = 0;
      this.txtEdit.WordWrap = false;
      this.txtEdit.TextChanged += new System.EventHandler(this.txtEdit_TextChanged);
      this.txtEdit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtEdit_MouseDown);
      this.txtEdit.MouseLeave += new System.EventHandler(this.txtEdit_MouseLeave);
      this.txtEdit.GotFocus += new System.EventHandler(this.txtEdit_GotFocus);
      this.txtEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEdit_KeyDown);
      this.txtEdit.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtEdit_KeyUp);
      this.txtEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEdit_KeyPress);
      this.txtEdit.Enter += new System.EventHandler(this.txtEdit_Enter);
      this.txtEdit.LostFocus += new System.EventHandler(this.txtEdit_LostFocus);
      this.txtEdit.EnabledChanged += new System.EventHandler(this.txtEdit_EnabledChanged);
      this.txtEdit.MouseEnter += new System.EventHandler(this.txtEdit_MouseEnter);
      // 
      // btnMenu
      // 
      this.btnMenu.BackColor = System.Drawing.SystemColors.Control;
      this.btnMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnMenu.ButtonImage = DG.Controls.Properties.Resources.menuButton;
      this.btnMenu.Location = new System.Drawing.Point(294, 0);
      this.btnMenu.Name = "btnMenu";
      this.btnMenu.Size = new System.Drawing.Size(27, 21);
      this.btnMenu.TabIndex = 1;
      this.btnMenu.TabStop = false;
      this.btnMenu.UseVisualStyleBackColor = false;
      this.btnMenu.Click += new System.EventHandler(this.btnMenu_Click);
      // 
      // btnMag
      // 
      this.btnMag.BackColor = System.Drawing.SystemColors.Control;
      this.btnMag.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.btnMag.ButtonImage = DG.Controls.Properties.Resources.magnifier;
      this.btnMag.Location = new System.Drawing.Point(273, 0);
      this.btnMag.Name = "btnMag";
      this.btnMag.Size = new System.Drawing.Size(20, 21);
      this.btnMag.TabIndex = 2;
      this.btnMag.TabStop = false;
      this.btnMag.UseVisualStyleBackColor = false;
      this.btnMag.Click += new System.EventHandler(this.btnMag_Click);
      // 
      // DGLookup
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.Controls.Add(this.btnMag);
      this.Controls.Add(this.btnMenu);
      this.Controls.Add(this.txtEdit);
      this.Name = ME_NAME;
      this.Size = new System.Drawing.Size(314, 22);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion General Control Events

    private void PaintControl(Graphics g)
    {
      g.Clear(this.BackColor);
      // Clears to the current back color, then draws a 3D border that shows focus when either the
      // control or txtEdit has it.
      Utils.DrawControlBorder(g, this, this.ClientRectangle, txtEdit.Focused || this.Focused, BorderStyle.Fixed3D);
    }

    private void txtEdit_Enter(object sender, System.EventArgs e)
    {
      try
      {
        // Entering arms HandleLeaving for this visit and closes any list left open.
        _bHandleLeaving = true;
        this.CloseList();
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void txtEdit_Move(object sender, System.EventArgs e)
    {
      try
      {
        // Called when the host moves, so that the popup list and the hint window follow the box.
        SizeList();
        SizeHints();
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    private void txtEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      try
      {
        // Down or F4 opens the list on an editable box. Focus is moved to btnMag first.
        if (!this.txtEdit.ReadOnly && (e.KeyCode == System.Windows.Forms.Keys.Down || e.KeyCode == System.Windows.Forms.Keys.F4))
        {
          // Open the list when "Down" is pushed
          if (!_bListOpen)
          {
            this.btnMag.Focus();
            this.OpenList();
          }
          e.Handled = true;
        }
        else if (!this.txtEdit.ReadOnly && (e.KeyCode == System.Windows.Forms.Keys.Up || e.KeyCode == System.Windows.Forms.Keys.Escape))
        {
          // Close the list when "Up" is pushed
          this.CloseList();
        }
        else if (e.KeyCode == Keys.Apps || e.KeyCode == Keys.F5 || (e.KeyCode == Keys.M && e.Control))
        {
          if (_bShowMenu && btnMenu.Enabled)
          {
            btnMenu.PerformClick();
          }
        }
        else if (e.KeyCode == System.Windows.Forms.Keys.F10 && e.Shift)
        {
          // Shift+F10 opens the text box menu from the keyboard, so its enabled states are updated
          // first.
          ConfigureContextMenu();
        }

        // Read-only boxes swallow every key, and the event is then forwarded to the control's own
        // KeyDown subscribers.
        e.Handled |= txtEdit.ReadOnly;

        this.OnKeyDown(e);
      
      }
      catch (Exception Ex)
      {
        DGControlErrors.OnError( this, Ex );
      }
    }

    #region Clipboard features

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // The disabled text box cannot copy by itself, so Ctrl+C copies the code from the control.
      // The key is not consumed here.
      if (keyData == (Keys.C | Keys.Control) && !this.txtEdit.Enabled )
      {
        if (!string.IsNullOrEmpty(this.CodeField))
        {
          try
          {
            Clipboard.SetDataObject(this.CodeField, true, 5, 200);
          }
          catch (System.Runtime.InteropServices.ExternalException) { }
        }
      }
      else if (keyData == (Keys.C | Keys.Control | Keys.Shift) && this._bDisplaySecondaryField)
      {
        if (!string.IsNullOrEmpty(this.DescriptionField))
        {
          try
          {
            Clipboard.SetDataObject(this.DescriptionField, true, 5, 200);
          }
          catch (System.Runtime.InteropServices.ExternalException) { }
        }

        return true;
      }
      else if ((keyData | Keys.Shift) == (Keys.Tab | Keys.Shift))
      {
        this.HandleLeaving();
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }

    private void txtEdit_GotFocus(object sender, System.EventArgs e)
    {
      this.Invalidate(true);
    }

    private void txtEdit_LostFocus(object sender, System.EventArgs e)
    {
      this.Invalidate(true);
    }
    #endregion Clipboard features

    #endregion TextBox Controls
  }
}
