/*
 * Tests the server folder picker end to end. It makes a uniquely named folder under /tmp with two
 * subfolders, sets the picker's Path to that folder in the drive form the adapter lists, and
 * activates the picker on a shown form. It then reads the picker's inner TreeView to check three
 * things: "/:" is the only drive, the selected node is the new folder, and that node's folder
 * children are the two subfolders. Any exception raised through DGControlErrors during the run
 * fails the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DG.Controls;
using DG.DB;
using Xunit;

namespace DG.Controls.Tests
{
    /// <summary>The server folder picker on the database server's folders (xp_fixeddrives/xp_dirtree through the adapter).</summary>
    public class SQLBrowseTests
    {
        [Fact]
        public void ActivateListsTheDriveAndWalksToTheFoldersOfItsPath()
        {
            Connection.OpenConnection();
            // The GUID suffix gives each run a folder name no earlier run used; the "N" format is
            // 32 hex digits with no dashes.
            string sName = "sqlbrowse_" + Guid.NewGuid().ToString("N");
            string sRoot = Path.Combine("/tmp", sName);
            Directory.CreateDirectory(Path.Combine(sRoot, "Alpha"));
            Directory.CreateDirectory(Path.Combine(sRoot, "beta"));
            var lstErrors = new List<Exception>();
            DGControlErrors.ExceptionEventHandler fnError = (s, ex) => lstErrors.Add(ex);
            DGControlErrors.Errors += fnError;
            try
            {
                var browse = new DGSQLBrowse { Dock = DockStyle.Fill };
                var frm = new Form();
                frm.Controls.Add(browse);
                frm.Show();
                // The path names the drive "/:" and then backslash-separated folders with a
                // trailing backslash, so the picker walks from the drive node down to sName and
                // selects it.
                browse.Path = "/:\\tmp\\" + sName + "\\";
                browse.Activate();
                Application.DoEvents();

                TreeView tv = browse.Controls.OfType<TreeView>().Single();
                Assert.Equal(new[] { "/:" }, tv.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeNode node = tv.SelectedNode;
                Assert.Equal(sName, node.Text);
                // Folder nodes (image 2); Mono's TreeNodeCollection.Remove leaves the "Temp" placeholder that .NET removes.
                Assert.Equal(new[] { "Alpha", "beta" }, node.Nodes.Cast<TreeNode>().Where(n => n.ImageIndex == 2).Select(n => n.Text));
                Assert.Empty(lstErrors);
                frm.Close();
            }
            finally
            {
                // Removed in finally so that a failed assert does not leave the handler on the
                // static event for later tests.
                DGControlErrors.Errors -= fnError;
                Directory.Delete(sRoot, true);
            }
        }
    }
}
