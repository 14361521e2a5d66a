using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls.CustomLists;
using DG.Controls.Filter;
using DG.DB.Utils.ControlBL;
using DG.Utils.UI;

namespace DG.EA.UI
{
    /// <summary>
    /// A database list over a list-dialog definition with the filter of that definition above it.
    /// Init loads the definition; the query runs on Go, and by itself the first time the control is
    /// shown if nobody ran it yet. The WHERE clause is the additional where (set by the caller) and
    /// the filter's conditions. The filter state can be kept per dialog type (SaveSettings).
    /// </summary>
    public abstract class CustomFilteredListBase : UserControl
    {
        protected DGFilter _oFilter;
        private CoListDialog _oListDialog;
        private string _strAdditionalWhere = string.Empty;
        private enmSearchControlsMode _enmSearchControlsMode = enmSearchControlsMode.NoSearchControls;
        private bool _bQueried;

        public bool ReadOnly { get; set; }
        /// <summary>Runs the query again each time the control is shown.</summary>
        public bool RefreshListOnLoad { get; set; }
        /// <summary>Keeps the filter state per dialog type when the form closes.</summary>
        public bool SaveDefaultFilterOnUnload { get; set; }

        protected abstract Control ListControl { get; }
        protected abstract void ListSetInfo(CoListDialog oListDialog);
        protected abstract void ListSetWhere(string sWhere, bool bUseExtendedFrom);
        protected abstract void ListRefresh(int iSelectID);
        protected abstract string ListQuery();
        protected abstract CustomVList.ListColumnCollection ListColumns { get; }

        protected CustomFilteredListBase()
        {
            _oFilter = new DGFilter();
            _oFilter.Name = "fltFilter";
            _oFilter.Dock = DockStyle.Top;
            _oFilter.Visible = false;
        }

        /// <summary>Adds the list and the filter (call from the derived constructor once the list exists).</summary>
        protected void LayoutControls()
        {
            ListControl.Dock = DockStyle.Fill;
            Controls.Add(ListControl);
            Controls.Add(_oFilter);
        }

        public DGFilter Filter
        {
            get { return _oFilter; }
        }

        public CoListDialog ListDialog
        {
            get { return _oListDialog; }
        }

        /// <summary>The list's title: the definition's title, localized where the texts hold it.</summary>
        public string ListName
        {
            get
            {
                if (_oListDialog == null)
                {
                    return string.Empty;
                }
                string sTitle = _oListDialog.DialogTitle != "" ? _oListDialog.DialogTitle : _oListDialog.DialogType;
                string sKey = DG.Resources.Strings.ConvertStringToLocalizationKey(sTitle);
                string sText = DG.Resources.Strings.StringGet(_oListDialog.DialogType, sKey);
                return sText == sKey ? sTitle : sText;
            }
        }

        /// <summary>A condition (without WHERE) every query of the list adds.</summary>
        public string AdditionalWhere
        {
            get { return _strAdditionalWhere; }
            set { _strAdditionalWhere = value ?? string.Empty; }
        }

        public enmSearchControlsMode SearchControlsMode
        {
            get { return _enmSearchControlsMode; }
            set
            {
                _enmSearchControlsMode = value;
                _oFilter.Visible = value != enmSearchControlsMode.NoSearchControls;
            }
        }

        public void Init(string sDialogType)
        {
            Init(sDialogType, false);
        }

        /// <summary>Loads the definition of the dialog type; bGo runs the query at once.</summary>
        public void Init(string sDialogType, bool bGo)
        {
            _oListDialog = CoListModalDialogTypes.GetFromCacheOrLoad(sDialogType);
            ListSetInfo(_oListDialog);
            if (_enmSearchControlsMode != enmSearchControlsMode.NoSearchControls)
            {
                // The filter is edited as rows on the filter columns of the definition.
                CoListDialogFilterSet oFilterSet = new CoListDialogFilterSet();
                oFilterSet.Load(sDialogType);
                _oFilter.InitFilterSet(oFilterSet);
            }
            string sState = MachineSettings.GetValue(FilterSettingsKey, "Default Filter");
            if (!string.IsNullOrEmpty(sState))
            {
                _oFilter.SetStateXML(sState);
            }
            _bQueried = false;
            if (bGo)
            {
                Go();
            }
        }

        private string FilterSettingsKey
        {
            get { return "ListDialogs\\Filters\\" + (_oListDialog == null ? Name : _oListDialog.DialogType); }
        }

        /// <summary>The WHERE condition of the next query: the additional where and the filter's, joined with AND.</summary>
        public string GetWhere(out bool bUseExtendedFrom)
        {
            _oFilter.GetStateXML(); // takes in the rows the user edited
            string sFilterWhere = _oFilter.GetWhere(out bUseExtendedFrom);
            if (_strAdditionalWhere.Trim() == "")
            {
                return sFilterWhere;
            }
            if (sFilterWhere.Trim() == "")
            {
                return _strAdditionalWhere;
            }
            return "(" + _strAdditionalWhere + ") AND (" + sFilterWhere + ")";
        }

        /// <summary>Runs the list's query with the current conditions.</summary>
        public void Go()
        {
            RefreshList(DG.DB.Utils.Basic.IDNull);
        }

        /// <summary>Runs the query again and selects the row of that ID.</summary>
        public void RefreshList(int iSelectID)
        {
            bool bUseExtendedFrom;
            string sWhere = GetWhere(out bUseExtendedFrom);
            ListSetWhere(sWhere, bUseExtendedFrom);
            _bQueried = true;
            ListRefresh(iSelectID);
        }

        /// <summary>Writes the rows of the list's query, as filtered now, to a spreadsheet.</summary>
        public void ExportList()
        {
            CoListModalDialogTypes.Excel.ExportListToExcel(DG.Environment.Common.ExecutingAppName, ListQuery(),
                _oListDialog.SQLSelect + " " + _oListDialog.SQLFrom, _oListDialog.DialogType, _oFilter.GetStateXML(),
                _strAdditionalWhere, ListName, ListColumns, _oFilter.FilterName);
        }

        /// <summary>Keeps the filter state and the column widths for the next time.</summary>
        public void SaveSettings()
        {
            if (_oListDialog == null)
            {
                return;
            }
            MachineSettings.SetValues(FilterSettingsKey, new[] {
                new System.Collections.Generic.KeyValuePair<string, string>("Default Filter", _oFilter.GetStateXML()) });
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            try
            {
                if (Visible && _oListDialog != null && (!_bQueried || RefreshListOnLoad) && !DesignMode)
                {
                    Go();
                }
            }
            catch (Exception ex)
            {
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            Form frm = FindForm();
            if (frm != null)
            {
                frm.FormClosing -= Form_FormClosing;
                frm.FormClosing += Form_FormClosing;
            }
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (SaveDefaultFilterOnUnload)
            {
                SaveSettings();
            }
        }
    }

    /// <summary>A filtered virtual list (rows fetched as they are shown).</summary>
    public class CustomFilteredVList : CustomFilteredListBase
    {
        public delegate void lvRowDoubleClickHandler(object Sender, EventArgs e);
        public delegate void lvSelectedIndexChangedHandler(object Sender, EventArgs e);

        public event MouseEventHandler lvRtButtonClick;
        public event lvRowDoubleClickHandler lvRowDoubleClick;
        public event lvSelectedIndexChangedHandler lvSelectedIndexChanged;

        private readonly DBCustomVList _lst;

        public CustomFilteredVList()
        {
            _lst = new DBCustomVList();
            _lst.Name = "lstList";
            _lst.ItemDoubleClick += (s, e) => lvRowDoubleClick?.Invoke(this, e);
            _lst.SelectedIndexChanged += (s, e) => lvSelectedIndexChanged?.Invoke(this, e);
            _lst.RtButtonClick += (s, e) => lvRtButtonClick?.Invoke(this, new MouseEventArgs(MouseButtons.Right, 1, e.x, e.y, 0));
            LayoutControls();
        }

        public DBCustomVList List
        {
            get { return _lst; }
        }

        protected override Control ListControl { get { return _lst; } }
        protected override CustomVList.ListColumnCollection ListColumns { get { return _lst.Columns; } }
        protected override void ListSetInfo(CoListDialog oListDialog) { _lst.SetListInfo(oListDialog); }
        protected override string ListQuery() { return _lst.GetListQuery(); }
        protected override void ListRefresh(int iSelectID) { _lst.Refresh(iSelectID); }

        protected override void ListSetWhere(string sWhere, bool bUseExtendedFrom)
        {
            if (ListDialog.IsProcType)
            {
                _lst.ProcParams.addString("@WHERE", sWhere);
            }
            else
            {
                _lst.SetQueryWhere(sWhere.Trim() == "" ? "" : "WHERE " + sWhere, bUseExtendedFrom);
            }
        }
    }

    /// <summary>A filtered list that holds all its rows (for checking rows to process).</summary>
    public class CustomFilteredList : CustomFilteredListBase
    {
        private readonly DBCustomList _lst;

        public CustomFilteredList()
        {
            _lst = new DBCustomList();
            _lst.Name = "lstList";
            LayoutControls();
        }

        public DBCustomList List
        {
            get { return _lst; }
        }

        /// <summary>Checks or unchecks every row.</summary>
        public void CheckAll(bool bChecked)
        {
            for (int i = 0; i < _lst.Rows.Count; i++)
            {
                _lst.Rows[i].Checked = bChecked;
            }
        }

        protected override Control ListControl { get { return _lst; } }
        protected override CustomVList.ListColumnCollection ListColumns { get { return _lst.Columns; } }
        protected override void ListSetInfo(CoListDialog oListDialog) { _lst.SetListInfo(oListDialog); }
        protected override string ListQuery() { return _lst.GetListQuery(); }
        protected override void ListRefresh(int iSelectID) { _lst.Refresh(iSelectID); }

        protected override void ListSetWhere(string sWhere, bool bUseExtendedFrom)
        {
            if (ListDialog.IsProcType)
            {
                _lst.ProcParams.addString("@WHERE", sWhere);
            }
            else
            {
                _lst.SetQueryWhere(sWhere.Trim() == "" ? "" : "WHERE " + sWhere, bUseExtendedFrom);
            }
        }
    }
}
