/*
 * Builds the Lists menu from the database: group names come back sorted, each group's readable
 * dialogs are loaded, and every dialog becomes a submenu item whose click opens it modally. A
 * group with no dialogs gets no entry, so the top menu may end up with no items. Errors raised
 * while a dialog is opened are shown to the user inside the click handler rather than left to
 * escape it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DG.DB;
using DG.Utils.UI;

namespace DG.EA.UI
{
    /// <summary>
    /// The main window's "Lists" menu: one entry per list-dialog group (ListDialogGroups), holding the
    /// group's dialogs the user may read (CoListModalDialogTypes.load); an entry opens its list dialog.
    /// </summary>
    public static class CoListDialogGroupsMenu
    {
        private const string ME_NAME = "CoListDialogGroupsMenu";

        /// <summary>The names of the groups, in order.</summary>
        public static List<string> GetGroupNames()
        {
            List<string> colNames = new List<string>();
            Results rs;
            if (Connection.GetResults("SELECT GroupName FROM ListDialogGroups ORDER BY GroupName", out rs))
            {
                for (; rs.HasMoreRecords(); rs.MoveNext())
                {
                    colNames.Add(rs.FieldValueString("GroupName"));
                }
            }
            // Called whether or not the query succeeded, so the results are released on both
            // paths; a failed query yields an empty list.
            Connection.CloseResults(rs);
            return colNames;
        }

        public static ToolStripMenuItem CreateMenu(Form frmOwner)
        {
            ToolStripMenuItem mnuLists = new ToolStripMenuItem(DG.Resources.Strings.StringGet(ME_NAME, "Lists")) { Name = "mnuLists" };
            foreach (string sGroup in GetGroupNames())
            {
                CoListModalDialogTypes colDialogs = new CoListModalDialogTypes();
                colDialogs.load(sGroup);
                if (colDialogs.Count == 0)
                {
                    continue;
                }
                // Item names come from the data, so a dialog type listed in two groups gives two
                // items with the same Name.
                ToolStripMenuItem mnuGroup = new ToolStripMenuItem(sGroup) { Name = "mnuListGroup_" + sGroup };
                for (int i = 0; i < colDialogs.Count; i++)
                {
                    // Copied into a per-iteration variable so each click handler captures its own
                    // dialog, not the shared loop index.
                    CoListModalDialogType oDialog = colDialogs[i];
                    ToolStripMenuItem mnuDialog = new ToolStripMenuItem(oDialog.DialogTitle) { Name = "mnuList_" + oDialog.DialogType };
                    mnuDialog.Click += (s, e) =>
                    {
                        try
                        {
                            ShowListDialog(frmOwner, oDialog);
                        }
                        catch (Exception ex)
                        {
                            DG.Utils.ErrMod.DisplayError(ex);
                        }
                    };
                    mnuGroup.DropDownItems.Add(mnuDialog);
                }
                mnuLists.DropDownItems.Add(mnuGroup);
            }
            return mnuLists;
        }

        /// <summary>Opens the list dialog of a group entry (with the entry's additional where) over the owner.</summary>
        public static void ShowListDialog(Form frmOwner, CoListModalDialogType oDialog)
        {
            using (frmListModalEz frmList = new frmListModalEz())
            {
                // An owner that is not a DGFormBase reaches Init as null.
                frmList.Init(frmOwner as DGFormBase, oDialog.DialogType, oDialog.DialogTitle, oDialog.AdditionalWhere);
                frmList.ShowDialog(frmOwner);
            }
        }
    }
}
