using System;
using System.Collections.Generic;

namespace DG.DB.Utils.ControlBL
{
    /// <summary>
    /// An add-in a lookup offers on its menu (CoAddIns, linked to lookup types by LookupCtrlTypeAddIns):
    /// a program started with the session's logon line, or a client DLL created by its ProgID.
    /// </summary>
    [Serializable]
    public class CoAddIn
    {
        public enum enmTypeID
        {
            Executable = 1,
            DLL = 2,
        }

        public int AddInID;
        /// <summary>The name the add-in host knows the add-in by.</summary>
        public string AddInName = "";
        public string DisplayName = "";
        /// <summary>The program file (next to the client) or the DLL's ProgID.</summary>
        public string AddInFileName = "";
        public enmTypeID AddInFileType = enmTypeID.Executable;
        private string _sGUILinkName = "";

        /// <summary>The caption of the add-in on menus.</summary>
        public string GetGUILinkName
        {
            get { return _sGUILinkName != "" ? _sGUILinkName : DisplayName; }
        }

        /// <summary>The add-ins linked to a lookup type, in their order.</summary>
        public static List<CoAddIn> LoadForLookupType(string sLookupType)
        {
            List<CoAddIn> col = new List<CoAddIn>();
            SQLString sql = new SQLString("SELECT a.AddInID, a.AddInName, a.DisplayName, a.AddInFileName, a.AddInTypeID, a.GUILinkName " +
                "FROM LookupCtrlTypeAddIns l INNER JOIN CoAddIns a ON a.AddInID = l.AddInID WHERE l.Type = [@Type] ORDER BY l.SortOrder, a.DisplayName");
            sql.addString("@Type", sLookupType);
            Results rs;
            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                for (; rs.HasMoreRecords(); rs.MoveNext())
                {
                    col.Add(new CoAddIn
                    {
                        AddInID = rs.FieldValueInt("AddInID"),
                        AddInName = rs.FieldValueString("AddInName"),
                        DisplayName = rs.FieldValueString("DisplayName"),
                        AddInFileName = rs.FieldValueString("AddInFileName"),
                        AddInFileType = (enmTypeID)rs.FieldValueInt("AddInTypeID"),
                        _sGUILinkName = rs.FieldValueString("GUILinkName"),
                    });
                }
            }
            Connection.CloseResults(rs);
            return col;
        }
    }
}
