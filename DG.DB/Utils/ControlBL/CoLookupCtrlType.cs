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
        private System.Collections.Generic.List<CoAddIn> _colAddIns;

        public CoLookupCtrlType() { }

        /// <summary>The add-ins the lookup's menu offers (read once).</summary>
        public System.Collections.Generic.List<CoAddIn> AddIns
        {
            get
            {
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
    }
}
