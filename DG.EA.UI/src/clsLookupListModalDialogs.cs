/*
 * Loads the list dialog types that belong to a named group, keeps only those the current user may
 * read, and offers static helpers used around list dialogs. load joins group details to groups and
 * dialog types, filters rows by read rights on their secured object, and turns each remaining row
 * into a CoListModalDialogType. RunAddIn starts an add-in either as a separate executable or as a
 * cached COM object. GetFromCacheOrLoad returns a cached CoListDialog by type, and the nested
 * Excel class exports a query's results with a chosen column list.
 */
using System;
using System.Collections.Generic;

using DG.DB;
using DG.DB.Utils;
using DG.DB.Utils.ControlBL;
using static DG.DB.Utils.Core;
using static DG.DB.Utils.Core.Cache;
using DG.Utils;
using DG.Utils.Command;
using DG.Utils.COM;
using DG.Utils.Debug;
using DG.Utils.Messaging;
using DG.Utils.UI;

namespace DG.EA.UI
{
    public class CoListModalDialogType
    {
        private const string ME_NAME = "CoListModalDialogType";

        public string DialogType = string.Empty;
        public string DialogTitle = string.Empty;
        public string AdditionalWhere = string.Empty;
        public string AdditionalWhereDesc = string.Empty;
        public string DefaultFilterWhere = string.Empty;

        public string AdditionalWhere2 = string.Empty;

        public int ReferenceColPosition;
        public int TransactionTypeColPosition;
        public bool IsProcType;

        public int InterfaceObjectID;

        /// <summary>
        /// Reads the current row without advancing, so the caller moves to the next record.
        /// </summary>
        internal void Load(Results rs)
        {
            if (rs.HasMoreRecords())
            {
                DialogType = rs.FieldValueString("DialogType");
                // The title is first looked up as a localized string, using the dialog type and
                // the stored title converted to a localization key. A non-empty Description from
                // the group detail row then replaces it.
                DialogTitle = DG.Resources.Strings.StringGet(DialogType,
                    DG.Resources.Strings.ConvertStringToLocalizationKey(rs.FieldValueString("DialogTitle")), DG.Resources.Ops.License);
                if (rs.FieldValueString("Description") != "")
                {
                    DialogTitle = rs.FieldValueString("Description");
                }

                AdditionalWhere = rs.FieldValueString("AdditionalWhere");
                AdditionalWhereDesc = rs.FieldValueString("AdditionalWhereDesc");
                AdditionalWhere2 = rs.FieldValueString("AdditionalWhere2");
                DefaultFilterWhere = rs.FieldValueString("DefaultFilter");
                ReferenceColPosition = rs.NZFieldValueInt("ReferenceColPosition");
                TransactionTypeColPosition = rs.NZFieldValueInt("TransactionTypeColPosition");

                IsProcType = rs.FieldValueBool("IsProcType");
                InterfaceObjectID = rs.NZFieldValueInt("InterfaceObjectID");
            }
        }
    }


    public class CoListModalDialogTypes
    {
        private const string ME_NAME = "CoListModalDialogTypes";

        private List<CoListModalDialogType> _m_col;

        /// <summary>
        /// Runs the add-in with no extra parameters.
        /// </summary>
        public static int RunAddIn(CoAddIn addIn, int lFormID, int lItemID, ref string strMessage)
        {
            return RunAddIn(addIn, lFormID, lItemID, null, ref strMessage);
        }
        /// <summary>
        /// Returns the started process ID for an executable add-in. For a DLL add-in, an unknown
        /// file type or any failure it returns Basic.IDNull, and strMessage is set only on failure.
        /// </summary>
        public static int RunAddIn(CoAddIn addIn, int lFormID, int lItemID, CoStrings oParams, ref string strMessage)
        {
            string strNetAssemblyPath = addIn.AddInFileName;
            string strParams = "";
            string strFileName = "";
            int lAddInProcessID=Basic.IDNull;
            bool bProcessStarted=false;
            try
            {
                switch (addIn.AddInFileType)
                {
                    case CoAddIn.enmTypeID.Executable:
                        // The executable is resolved relative to the running application's folder.
                        strFileName=System.IO.Path.Combine(Environment.Common.ExecutingAppPath, addIn.AddInFileName);
                        // Arguments form one tab-separated string with a fixed order: connection
                        // details, user name, the password passed through SimpleCrypt, then add-in
                        // ID, item ID, form ID and add-in name. The receiving program reads them
                        // by position.
                        strParams = Environment.Common.SqlServerName + "\t" +
                                    Environment.Common.JalviVio + "\t" +
                                    Environment.Common.JalviVioPort + "\t" +
                                    Environment.Common.CompanyDatabase + "\t" +
                                    Environment.Common.AppUserName + "\t" +
                                    DG.Common.Utils.Encryption.Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType,
                                                                        DG.Environment.Common.AppPassword, DG.Common.Utils.Encryption.Legacy.UnMangle("ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ."), true) + "\t" + 
                        addIn.AddInID.ToString() + "\t" +
                        lItemID.ToString() + "\t" +
                        lFormID.ToString() + "\t" +
                        addIn.AddInName;
                        // Extra parameters follow the add-in name, each preceded by a tab; with
                        // two parameters the string ends in name, tab, p1, tab, p2.
                        if (oParams != null)
                        {
                            for (int i = 0; i < oParams.Count; i++)
                            {
                                strParams = strParams + "\t" + oParams[i];
                            }
                        }

                        // Only the process ID is kept, and the method does not wait for the
                        // process.
                        lAddInProcessID = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(){FileName=strFileName, Arguments=strParams}).Id;
                        bProcessStarted = true;
                        break;
                    case CoAddIn.enmTypeID.DLL:
                        //Load class from cache or create

                        object oAddIn = AddInDLLs.ReadValue(strNetAssemblyPath);
                        if (oAddIn == null)
                        {
                            // Here AddInFileName is used as a COM ProgID, not a file path.
                            oAddIn = Activator.CreateInstance(Type.GetTypeFromProgID(strNetAssemblyPath));
                            strParams = Environment.Common.SqlServerName + "\t" +
                                        Environment.Common.JalviVio + "\t" +
                                        Environment.Common.JalviVioPort + "\t" +
                                        Environment.Common.CompanyDatabase + "\t" +
                                        Environment.Common.AppUserName + "\t" +
                                        DG.Common.Utils.Encryption.Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType,
                                                                            DG.Environment.Common.AppPassword, DG.Common.Utils.Encryption.Legacy.UnMangle("ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ."), true);
                            // Init and ShowScreen are called late-bound by name, so the COM class
                            // must expose them with these parameter lists. Init receives the same
                            // tab-separated connection fields as the executable case, without the
                            // add-in, item or form values.
                            oAddIn.GetType().InvokeMember("Init", System.Reflection.BindingFlags.InvokeMethod, null, oAddIn, new object[] { strParams });
                            AddInDLLs.WriteValue(strNetAssemblyPath, oAddIn);
                        }
                        // ShowScreen's boolean result only sets bProcessStarted. The return value
                        // stays IDNull because this case has no process ID.
                        bProcessStarted = (bool)oAddIn.GetType().InvokeMember("ShowScreen", System.Reflection.BindingFlags.InvokeMethod, null, oAddIn, new object[] { lFormID, addIn.AddInID, addIn.AddInName, lItemID });
                        break;
                }
                return bProcessStarted ? lAddInProcessID : Basic.IDNull;
            }
            catch (Exception ex)
            {
                // The message names the resolved path for executables and the ProgID for DLL
                // add-ins.
                if (addIn.AddInFileType == CoAddIn.enmTypeID.Executable)
                {
                    strMessage = "The " + addIn.DisplayName + " failed to load. File path: " + strFileName + "\n\n" + ex.Message;
                }
                else
                {
                    strMessage = "The " + addIn.DisplayName + " failed to load. File: " + strNetAssemblyPath + "\n\n" + ex.Message;
                }
                return Basic.IDNull;
            }
        }
        /// <summary>
        /// Loads the dialog and caches it on a miss, so later calls with the same type skip Load.
        /// </summary>
        public static CoListDialog GetFromCacheOrLoad(string strListDialogType)
        {
            CoListDialog oListDialog = null;
            oListDialog = (CoListDialog)ListDialogs.ReadValue(strListDialogType);
            if (oListDialog == null)
            {
                oListDialog = new CoListDialog();
                oListDialog.Load(strListDialogType);
                ListDialogs.WriteValue(strListDialogType, oListDialog, false);
            }
            CoListDialog functionReturnValue = oListDialog;
            oListDialog = null;
            return functionReturnValue;
        }

        #region "By class helpers"
        public static class Excel
        {
            public static void ExportSQLCommandToExcel(string sAppSource, string sQuery, string sSelectFrom, string sDialogType, string sFilterState,
                                                       string sAdditionalWhere, string sName, List<string> colColumns,
                                                       string sFilterName)
            {
                Core.CheckRights("CoExportLists", Core.CO_RIGHTS_ENUM.coAccRead, string.Empty);
                Results rs;
                Connection.GetResults(sQuery, out rs);
                // Only the first table of the query result is exported.
                DG.Utils.COM.Excel.ExportSQLCommandToExcel(sAppSource,
                                                    sDialogType, sSelectFrom, sFilterState, sAdditionalWhere, 
                                                    sName, rs._InternalRs.Tables[0], colColumns, sFilterName);
            }

            public static void ExportListToExcel(string sAppSource, string sQuery, string sSelectFrom, string sDialogType,
                                          string sFilterState, string sAdditionalWhere, string sName,
                                          DG.Controls.CustomLists.CustomVList.ListColumnCollection cols)
            {
                // Same as the full overload, with an empty filter name.
                ExportListToExcel(sAppSource, sQuery, sSelectFrom, sDialogType, sFilterState, sAdditionalWhere, sName, cols, "");
            }

            public static void ExportListToExcel(string sAppSource, string sQuery, string sSelectFrom, string sDialogType,
                                            string sFilterState, string sAdditionalWhere, string sName,
                                            DG.Controls.CustomLists.CustomVList.ListColumnCollection cols,
                                            string sFilterName)
            {
                List<string> colColumns = new List<string>();
                //Always export ID column
                colColumns.Add("ID");
                // The column list continues with each column's Text in collection order; for
                // example, a list showing Name and Date gives ID, Name, Date.
                for (int i = 0; i < cols.Count; i++)
                {
                    colColumns.Add(cols[i].Text);
                }
                ExportSQLCommandToExcel(sAppSource, sQuery, sSelectFrom, sDialogType, sFilterState, sAdditionalWhere, sName, colColumns, sFilterName);
            }
        }
        #endregion

        /// <summary>
        /// Creates the backing list on first access, so Count, the indexer and Add work before load
        /// has run.
        /// </summary>
        private List<CoListModalDialogType> _col
        {
            get
            {
                if (_m_col == null)
                {
                    _m_col = new List<CoListModalDialogType>();
                }
                return _m_col;
            }
            set { _m_col = value; }
        }

        public int Count
        {
            get { return _col.Count; }
        }

        public CoListModalDialogType this[int i]
        {
            get { return _col[i]; }
        }

        /// <summary>
        /// Returns the new count, which is the one-based position of the added item.
        /// </summary>
        public int Add(CoListModalDialogType Detail)
        {
            _col.Add(Detail);

            return _col.Count;
        }

        public void Remove(int vIndex)
        {
            _col.RemoveAt(vIndex);
        }

        public void Clear()
        {
            _col.Clear();
        }

        /// <summary>
        /// Replaces the whole list on each call rather than appending. The record set is closed on
        /// both success and error, and the error is then rethrown.
        /// </summary>
        public void load(string strGroupName)
        {
            Results rs=null;
            try
            {
                CoListModalDialogType oDialog=null;
                bool bHasRights=false;
                _col = new List<CoListModalDialogType>();
                // Rows are sorted by the displayed name: the group detail's Description when set,
                // otherwise the dialog type's title.
                if (Connection.GetResults(@"SELECT gd.*, g.AdditionalWhereDesc, t.DialogTitle, t.IsProcType, t.InterfaceObjectID, gd.SecuredObjectID " +
                                            "FROM ListDialogGroupDetails gd " +
                                            "INNER JOIN ListDialogGroups g ON g.GroupID = gd.GroupID " +
                                            "INNER JOIN ListDialogTypes t ON t.DialogType = gd.DialogType " +
                                            "WHERE g.GroupName = " + Basic.SQLQuotedString(strGroupName) + " " +
                                            "ORDER BY CASE WHEN gd.Description = '' THEN t.DialogTitle ELSE gd.Description END", out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        bHasRights = false;
                        // An empty SecuredObjectID means the dialog is unrestricted; otherwise the
                        // user needs read rights on that object.
                        if ((rs.FieldValueString("SecuredObjectID") == string.Empty))
                        {
                            bHasRights = true;
                        }
                        else
                        {
                            bHasRights = Core.HasRights(rs.FieldValueString("SecuredObjectID"), Core.CO_RIGHTS_ENUM.coAccRead, string.Empty);
                        }

                        if (bHasRights)
                        {
                            oDialog = new CoListModalDialogType();
                            oDialog.Load(rs);
                            _col.Add(oDialog);
                            oDialog = null;
                        }

                        // MoveNext also runs for rows skipped for lack of rights, so the loop
                        // always advances.
                        rs.MoveNext();
                    }
                }

                Connection.CloseResults(rs);
            }
            catch (Exception)
            {
                Connection.CloseResults(rs);
                throw;
            }
        }
    }
}
