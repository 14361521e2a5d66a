/*
 * Fills a list control from database query results, either a SELECT built from a dialog definition
 * or an EXEC of a stored procedure. Callers configure the query with SetListInfo, SetQueryWhere,
 * ProcParams or SetQueryString, then call Refresh. Refresh fetches the Results, sets column sort
 * types, appends one row per record and sorts. It then restores or picks a selection and raises
 * the query events. The _bQueryIsNew flag is shared between the setters and Refresh: after a query
 * change, the next Refresh selects the first visible row instead of the previously selected ID.
 */
using System;
using System.Windows.Forms;
using DG.DB;
using DG.Utils;
using DG.DB.Utils;
using DG.DB.Utils.ControlBL;
using DG.EA.UI;

namespace DG.Controls.CustomLists
{
    public class DBCustomList : CustomList
    {
        /// <summary>
        /// Holds the dialog's SELECT and FROM text joined by a space; GetListQuery appends the
        /// optional extended FROM and the where text to it.
        /// </summary>
        string _strQuery = "";
        string _strQueryWhere = "";
        string _strQueryFromEx = "";
        string _strDialogType;
		bool _bUseExtendedFrom;
        string _strProcName = "";
        /// <summary>
        /// A non-empty value replaces the built query in Refresh.
        /// </summary>
        string _strAssignedQuery = "";
        bool _bIsProcType;
        bool _bHasCheckboxColumnHint;
        public SQLString ProcParams = new SQLString();
        /// <summary>
        /// Stays true from any query change until the next Refresh clears it.
        /// </summary>
        bool _bQueryIsNew = true;
        bool _bMaintainSelection = true;
        /// <summary>
        /// Once set, the one-argument SetColumnSortTypes overload leaves the column Tags alone.
        /// </summary>
        bool _bColumnSortTypesSet;

        public void SetQueryString(string strQueryString)
        {
            _strAssignedQuery = strQueryString;
            _bQueryIsNew = true;
        }

        /// <summary>
        /// Resets the procedure parameters and the where text, rebuilds the columns and marks the
        /// query new; an earlier SetQueryString value is not cleared here, so it still takes
        /// precedence in Refresh.
        /// </summary>
        public void SetListInfo(CoListDialog oDlgType)
        {
			ProcParams.Reset();
			_strQueryWhere = "";
			_strDialogType = oDlgType.DialogType;
			_strQuery = oDlgType.SQLSelect + " " + oDlgType.SQLFrom;
            SetQueryFromEx = oDlgType.SQLFromEx;
			SetListColumns(oDlgType);
            _bIsProcType = oDlgType.IsProcType;
            _bHasCheckboxColumnHint = oDlgType.HasCheckboxColumnHint;
            _strProcName = oDlgType.ProcName;
			_bQueryIsNew = true;
		}

        public string SetQueryFromEx 
        {
            set 
            {
                _strQueryFromEx = value;
            }
            
        }

        /// <summary>
        /// The value is appended verbatim after one space, so for "SELECT a FROM t" and "WHERE
        /// a&gt;1" the query becomes "SELECT a FROM t WHERE a&gt;1".
        /// </summary>
        public void SetQueryWhere(string sValue, bool bUseExtendedFrom)
        {
            if (_bIsProcType)
            {
                throw new ApplicationException("Use the ProcParams to supply all proc inputs.");
            }
            _strQueryWhere = sValue;
            _bUseExtendedFrom = bUseExtendedFrom;
        }

        public void SetListColumns(CoListDialog oDlgType)
		{
            CoListDialogUtils.CreateColumnsOnList(this, oDlgType);
		}

        /// <summary>
        /// For procedure lists the result is "EXEC " plus the procedure name plus the parameter
        /// text; otherwise the extended FROM is inserted between the base query and the where text
        /// only when SetQueryWhere asked for it.
        /// </summary>
        public string GetListQuery()
        {
            if (_bIsProcType)
            {
                // Only a parameter set that already contains @SortEx gets the "2 ASC" value.
                if (ProcParams.ContainsParam("@SortEx"))
                {
                    ProcParams.addString("@SortEx", "2 ASC");
                }
                return "EXEC " + _strProcName + " " + ProcParams.getSQLString();
            }
            if (_bUseExtendedFrom)
            {
                return _strQuery + " " + _strQueryFromEx + " " + _strQueryWhere;
            }
            else
            {
                return _strQuery + " " + _strQueryWhere;
            }
        }

		/// <summary>
		/// Sorting is switched off while records are appended and the previous setting is restored
		/// in finally, even if reading a record throws; Refresh sorts once afterwards.
		/// </summary>
		private void AddItems(Results rs)
        {
            bool bSave = this.AllowSorting;
            this.AllowSorting = false;
            try
            {
                while (rs.HasMoreRecords())
                {
                    SetRowDataFromRS(rs, -1);
                    rs.MoveNext();
                }
            }
            finally
            {
                this.AllowSorting = bSave;
            }
        }

        /// <summary>
        /// Field 0 must be an int ID; it becomes the row key through IDToKey and the row Tag. Field
        /// 1 is a bool check value, a column named like CheckColumnText that is skipped, or the
        /// first display text. An iIndex of -1 appends a new row; any other value rewrites that
        /// row.
        /// </summary>
        private void SetRowDataFromRS(Results rs, int iIndex)
        {
            ListRow oItem;
            bool bChecked = false;
            int iID = rs.FieldValueInt(0);
            int iColEndex = 1;
            string strText = "";
            int iColumnCountAdjust = 0;
            if (this.CheckBoxes == true && rs.FieldType(iColEndex) == typeof(bool))
            {
                strText = "";
                bChecked = rs.FieldValueBool(iColEndex++);
            }
            else
            {
                // When field 1 carries the check column name, field 2 becomes the text and reading
                // of the remaining fields starts at field 3.
                if (rs.FieldName(iColEndex) != this.CheckColumnText)
                {
                    strText = rs.ForceFieldValueStringFormatted(iColEndex++);
                }
                else
                {
                    strText = rs.ForceFieldValueStringFormatted(++iColEndex);
                    iColEndex++;
                    if (_bHasCheckboxColumnHint == true)
                    {
                        iColumnCountAdjust = 1;
                    }
                }
            }

            // Adjust the checkbox column count if we are in table only mode
            iColumnCountAdjust += this.CheckBoxes ? 0 : 1;

            if (iIndex > -1)
            {
                base.SetRowForUpdate(iIndex);
            }
            else
            {
                base.RowAdd(DG.Utils.Conversion.General.IDToKey(iID));
            }
            base.FieldAdd(strText);
            // Example without checkboxes and a plain text in field 1: iColEndex is 2, the
            // adjustment is 1 and with 3 columns fields 2 and 3 are read, giving 3 fields for 3
            // columns.
            int iColumnCount = base.Columns.Count;
            if (_bHasCheckboxColumnHint == true)
            {
                iColumnCount++;
            }
            for (int i = iColEndex; i < iColumnCount + iColumnCountAdjust; i++)
            {
                base.FieldAdd(rs.ForceFieldValueStringFormatted(i));
            }
            // Only a true bool value checks the row; the Tag is later read by SelectRowByID and
            // GetSelectedItems.
            oItem = base.RowCommit();
            if (bChecked)
            {
                oItem.Checked = true;
            }
            oItem.Tag = iID;
        }

        /// <summary>
        /// Refresh raises QueryStart, then QueryDetails with row count and seconds, then
        /// QueryComplete; Clear raises QueryComplete alone.
        /// </summary>
        public event System.EventHandler QueryStart;
        public event System.EventHandler QueryComplete;
        public event QueryDetailsEventHandler QueryDetails;
        public delegate void QueryDetailsEventHandler(object sender, QueryDetailsEventArgs args);

        public class QueryDetailsEventArgs : System.EventArgs
        {
            public int lCount;
            public float fSeconds;
            public QueryDetailsEventArgs(int lCount, float fSeconds)
            {
                this.lCount = lCount;
                this.fSeconds = fSeconds;
            }
        }

        protected virtual void OnQueryStart()
        {
            if (this.QueryStart != null)
                this.QueryStart(this, new System.EventArgs());
        }

        protected virtual void OnQueryComplete()
        {
            if (this.QueryComplete != null)
                this.QueryComplete(this, new System.EventArgs());
        }

        protected virtual void OnQueryDetails(QueryDetailsEventArgs args)
        {
            if (this.QueryDetails != null)
            {
                this.QueryDetails(this, args);
            }
        }

        public bool MaintainSelection
        {
            get
            {
                return _bMaintainSelection;
            }
            set
            {
                _bMaintainSelection = value;
            }
        }

        /// <summary>
        /// Raises QueryComplete without QueryStart or QueryDetails.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            OnQueryComplete();
        }

        /// <summary>
        /// A given ID turns selection maintenance off for the inner Refresh, so it neither restores
        /// the old row nor picks the first visible one; the ID is then selected and the flag
        /// restored in finally.
        /// </summary>
        public void Refresh(int iSelectID)
        {
			// Set the selected item before refreshing
            bool bSaveState = _bMaintainSelection;
            try
            {
                if (iSelectID != Basic.IDNull)
                {
                    _bMaintainSelection = false;
                }
                this.Refresh();
                if (iSelectID != Basic.IDNull)
                {
                    SelectRowByID(iSelectID);
                }
            }
            finally
            {
                _bMaintainSelection = bSaveState;
            }
        }

        public override void Refresh()
        {
            string strQuery = string.Empty;
            Results rs = null;
            // Captured before it is cleared below, so the selection logic after the fetch still
            // sees whether the query had changed.
            bool bQueryIsNew = _bQueryIsNew;

            int iSelectedListRow = 0;
            // GetSelectedID yields 0 unless exactly one row is selected, so a multi-row selection
            // is not restored.
            if (this.MaintainSelection && !bQueryIsNew)
            {
                iSelectedListRow = GetSelectedID(); // Init in case does not get set
            }
            OnQueryStart();
            this.BeginRefresh();
            DateTime dBeforeQuery = DateTime.Now;
            try
            {
                if (_strAssignedQuery.Length == 0)
                {
                    strQuery = this.GetListQuery();
                }
                else
                {
                    strQuery = _strAssignedQuery;
                }
                _bQueryIsNew = false;
                // An empty query skips the fetch and leaves the existing rows in place.
                if (strQuery.Length > 0)
                {
                    this.Rows.Clear();
                    // Rows are already cleared, so a failed fetch leaves the list empty;
                    // CloseResults runs in both cases.
                    if (Connection.GetResults(strQuery, out rs))
                    {
                        SetColumnSortTypes(rs, true);
                        AddItems(rs);
                    }
                    Connection.CloseResults(rs);
                    this.Sort();
                }
                base.Refresh();

                // Set the selected item
                if (this.MaintainSelection)
                {
                    // The remembered ID is used only for an unchanged query; otherwise the first
                    // visible row is selected.
                    if (iSelectedListRow > 0 && !bQueryIsNew)
                    {
                        SelectRowByID(iSelectedListRow);
                    }
                    else
                    {
                        SelectFirstVisibleListRow();
                    }
                }
            }
            finally
            {
                // If anything above throws, EndRefresh still runs but QueryDetails and
                // QueryComplete are not raised.
                this.EndRefresh();
            }
            // The time covers fetching, filling and sorting; 1500 ms is reported as 1.5 seconds.
            DateTime dAfterQuery = DateTime.Now;
            OnQueryDetails(new QueryDetailsEventArgs(this.Rows.Count,
                Convert.ToSingle((dAfterQuery.Subtract(dBeforeQuery).TotalMilliseconds)/1000)));
            OnQueryComplete();
        }

		/// <summary>
		/// Re-reads one row by appending a condition: with "SELECT a FROM t" and "ID=5" the query
		/// becomes "SELECT a FROM t WHERE ID=5", and an existing "where" leads to " AND ID=5"
		/// instead. Only the first record is used, and a failed fetch removes the row at iIndex.
		/// </summary>
		[Obsolete("Avoid using this in new code.")]
        public void RefreshLineItem(int iIndex, string strWhere)
        {
            string strQuery = string.Empty;
            Results rs = null;
            
            strQuery = this.GetListQuery();
            if (strQuery.Length > 0)
            {
                if (strQuery.ToLower().IndexOf("where") >=0)
                {
                    strWhere = " AND " + strWhere;
                }
                else
                {
                    strWhere = " WHERE " + strWhere;
                }
                if (Connection.GetResults(strQuery + strWhere, out rs))
                {
                    SetRowDataFromRS(rs, iIndex);
                    rs.MoveNext(); // Shouldnt be multiple rows
                }
                else
                {
                    Rows.RemoveAt(iIndex);
                }
                Connection.CloseResults(rs);
            }
        }

        /// <summary>
        /// Returns -1 unless exactly one row is selected.
        /// </summary>
        public int GetSelectedItemIndex()
        {
            if (this.SelectedRows.Count == 1)
            {
                return this.SelectedRows[0].Index;
            }
            else
            {
                return -1;
            }
        }
        
        /// <summary>
        /// Returns an empty string unless exactly one row is selected.
        /// </summary>
        public string GetSelectedColumnText(int Index)
        {
            if (SelectedRows.Count == 1)
            {
                return GetFieldText(SelectedRows[0].Index, Index);
            }
            else
            {
                return "";
            }
        }
        
        /// <summary>
        /// Joins the Tag IDs of the selected rows, e.g. rows 4 and 7 give "4,7"; Substring drops
        /// the leading comma, and no selection gives an empty string.
        /// </summary>
        private string GetSelectedItems()
        {
            string strIDs = "";
            if (this.SelectedRows.Count > 0)
            {
                foreach(ListRow row in this.SelectedRows)
                {
                    strIDs += "," + ((int)row.Tag).ToString();
                }
                return strIDs.Substring(1);
            }
            else
            {
                return strIDs;
            }
        }

        /// <summary>
        /// Converts the row key written by IDToKey back to the ID; returns 0 for no selection or
        /// several.
        /// </summary>
        public int GetSelectedID()
        {
            if (this.SelectedRows.Count == 1)
            {
                return DG.Utils.Conversion.General.KeyToID(this.SelectedRows[0].Name);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// IDs of 0 or less are ignored. In single-select mode the old selection is cleared before
        /// the search, so an ID with no matching Tag leaves nothing selected; a match is selected
        /// and scrolled into view.
        /// </summary>
        [ Obsolete("Avoid using this if possible.") ]
        public void SelectRowByID(int iID)
        {
            if (iID <= 0)
            {
                return;
            }
            if (!MultiSelect)
            {
                SelectedRows.Clear();
            }
            ListRow row;
            row = FindRow(new CustomVList.FindCriteriaUnOrdered((ListRow cmp) => (int)cmp.Tag == iID));
            if (row != null)
            {
                row.Selected = true;
                VScrollTo(row.Index);
                return;
            }
        }

        private void SetColumnSortTypes(Results rs)
        {
            SetColumnSortTypes(rs, false);
        }

        /// <summary>
        /// The result columns are offset past the ID, and also past the bool check column when
        /// checkboxes are on and the result has at least two more columns than the list. Example: 3
        /// list columns, 5 result columns and checkboxes give offset 2, so list column 0 takes its
        /// sort type from result column 2.
        /// </summary>
        private void SetColumnSortTypes(Results rs, bool bReset)
        {
            if (_bColumnSortTypesSet == false || bReset == true)
            {
                int iColumnCorrectionValue = 0;
                if (CheckBoxes && (rs.ColumnCount() - Columns.Count > 1))
                {
                    iColumnCorrectionValue = 2;
                }
                else
                {
                    iColumnCorrectionValue = 1;
                }
                for (int i = 0; i < Columns.Count; i++)
                {
                    Columns[i].Tag = Utils.ConvertSortTypes(rs.ColumnType(i+iColumnCorrectionValue)); 
                }
                _bColumnSortTypesSet = true;
            }
        }
    }
}
