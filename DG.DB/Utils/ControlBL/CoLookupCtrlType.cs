/*
 * Holds one LookupCtrlTypes row: the query behind a lookup field, its constraints, its search
 * criteria and its columns. Load, also run by the string constructor, copies the row's fields and
 * throws ApplicationException when the query fails; the Results are closed either way. AddIns
 * reads the linked add-ins by LookupType on first access and keeps them, so Load must run first.
 * GetAutoFillQuery combines SQLSelect, SQLFrom and StaticBaseConstraints with conditions on the
 * first and second select fields to answer typed text.
 */
using System;

namespace DG.DB.Utils.ControlBL
{
    /// <summary>
    /// A lookup-field definition (a row of LookupCtrlTypes): the query behind the lookup, its
    /// constraints and search criteria, and its columns ("Header,Align" pairs in ColumnString).
    /// </summary>
    [Serializable]
    public class CoLookupCtrlType
    {
        public string LookupType = "";
        public string SQLSelect = "";
        public string SQLFrom = "";
        public string StaticBaseConstraints = "";
        public string SelectionConstraints = "";
        public string SearchCriteria = "";
        public string Grouping = "";
        public string ColumnString = "";
        public string BranchFilter = "";
        public bool HideSystemCodes;
        public int InterfaceObjectID;
        public int InterfaceObjectMode;
        /// <summary>
        /// Null until AddIns is first read; Load does not reset it, so a reload keeps the earlier
        /// list.
        /// </summary>
        private System.Collections.Generic.List<CoAddIn> _colAddIns;

        public CoLookupCtrlType() { }

        /// <summary>The add-ins the lookup's menu offers (read once).</summary>
        public System.Collections.Generic.List<CoAddIn> AddIns
        {
            get
            {
                // An empty list is cached too, so the database is read at most once per instance.
                if (_colAddIns == null)
                    _colAddIns = CoAddIn.LoadForLookupType(LookupType);
                return _colAddIns;
            }
        }

        public CoLookupCtrlType(string sLookupType)
        {
            Load(sLookupType);
        }

        /// <summary>The column string with a format hint (0) after each column's alignment.</summary>
        public string ColumnStringEx
        {
            get
            {
                // Example: "Code,0,Name,1" becomes "Code,0,0,Name,1,0"; the numeric third entry is
                // what makes CoListDialog.ParseColumnString read triples. A trailing header with
                // no alignment is dropped, and an empty string gives "".
                string[] parts = ColumnString.Split(',');
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i + 1 < parts.Length; i += 2)
                {
                    if (sb.Length > 0) sb.Append(',');
                    sb.Append(parts[i]).Append(',').Append(parts[i + 1]).Append(",0");
                }
                return sb.ToString();
            }
        }

        public void Load(string sLookupType)
        {
            SQLString sql = new SQLString("SELECT * FROM LookupCtrlTypes WHERE Type = [@Type]");
            sql.addString("@Type", sLookupType);
            Results rs = null;
            try
            {
                // A failed query throws here, and the finally block still closes the Results.
                if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
                    throw new ApplicationException("Unable to load lookup control type: " + sLookupType);
                LookupType = rs.FieldValueString("Type");
                SQLSelect = rs.FieldValueString("SQLSelect");
                SQLFrom = rs.FieldValueString("SQLFrom");
                StaticBaseConstraints = rs.FieldValueString("StaticBaseConstraints");
                SelectionConstraints = rs.FieldValueString("SelectionConstraints");
                SearchCriteria = rs.FieldValueString("SearchCriteria");
                Grouping = rs.FieldValueString("Grouping");
                ColumnString = rs.FieldValueString("ColumnString");
                BranchFilter = rs.FieldValueString("BranchFilter");
                HideSystemCodes = rs.FieldValueBool("HideSystemCodes");
                InterfaceObjectID = rs.FieldValueInt("InterfaceObjectID");
                InterfaceObjectMode = rs.FieldValueInt("InterfaceObjectMode");
            }
            finally
            {
                Connection.CloseResults(rs);
            }
        }

        #region Web lookups (the application server's lookup handler)
        public enum enmFilterSource { Id, PickList, AutoComplete }

        /// <summary>
        /// Flags: Limited | Extended (3) asks for both conditions, joined by OR.
        /// </summary>
        [Flags]
        public enum enmFilterLevel { None = 0, Limited = 1, Extended = 2 }

        /// <summary>The lookup's identifier field: the first of its select list.</summary>
        public string PrimaryDataField { get { string[] f = LookupFields.Of(SQLSelect); return f.Length > 0 ? f[0] : ""; } }

        /// <summary>The second field of its select list (the description searched by extended searches); "" when none.</summary>
        public string SecondaryDataField { get { string[] f = LookupFields.Of(SQLSelect); return f.Length > 1 ? f[1] : ""; } }

        public string ColumnDataField(string sIndex) { return LookupFields.ColumnDataField(SQLSelect, sIndex); }

        /// <summary>
        /// The lookup's query for typed text: Id matches the identifier exactly; otherwise Limited matches identifiers that
        /// begin with the text, Extended the description containing it (either with both).
        /// </summary>
        public SQLString GetAutoFillQuery(string sText, enmFilterSource enmSource, enmFilterLevel enmLevel)
        {
            // WHERE 1 = 1 lets every later condition begin with AND, whether or not constraints
            // exist.
            var sql = new SQLString(SQLSelect + " " + SQLFrom + " WHERE 1 = 1");
            // Bracketed so that an OR inside the constraints cannot loosen the text match added
            // after it.
            if (!string.IsNullOrEmpty(StaticBaseConstraints)) sql.Append(" AND (" + StaticBaseConstraints + ")");
            var conds = new System.Collections.Generic.List<string>();
            // Id lookups, and any lookup with level None, need the identifier to equal the text
            // exactly.
            if (enmSource == enmFilterSource.Id || enmLevel == enmFilterLevel.None)
                conds.Add(PrimaryDataField + " = [@Text]");
            else
            {
                if ((enmLevel & enmFilterLevel.Limited) != 0) conds.Add(PrimaryDataField + " LIKE [@Begins]");
                // With Extended alone and no second select field, no text condition is added and
                // only the constraints limit the rows.
                if ((enmLevel & enmFilterLevel.Extended) != 0 && SecondaryDataField.Length > 0) conds.Add(SecondaryDataField + " LIKE [@Contains]");
            }
            // The text conditions are ORed inside one bracket, e.g. (Code LIKE [@Begins] OR Name
            // LIKE [@Contains]), then ANDed with the rest.
            if (conds.Count > 0) sql.Append(" AND (" + string.Join(" OR ", conds) + ")");
            // All three parameters are set whichever conditions were used; null text counts as "",
            // so "AB" gives AB, AB% and %AB%.
            sql.addString("@Text", sText ?? "");
            sql.addString("@Begins", (sText ?? "") + "%");
            sql.addString("@Contains", "%" + (sText ?? "") + "%");
            return sql;
        }
        #endregion
    }
}
