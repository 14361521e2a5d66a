using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DG.DB;

namespace eaAddIns.Tests
{
    /// <summary>What the test classes share: rows they seed, keys that keep their rows apart, a form's control by name, a screen run through MainForm.</summary>
    static class TestUtils
    {
        /// <summary>Runs the INSERT and gives the ID it made.</summary>
        internal static int Seed(string sSQL) { Connection.Execute(sSQL); return Connection.GetSingleDBValueInt("SELECT LAST_INSERT_ID()"); }

        internal static string Key() { return Guid.NewGuid().ToString("N").Substring(0, 8); }

        internal static decimal Dec(string sSQL) { return Convert.ToDecimal(Connection.GetSingleDBValue(sSQL)); }

        /// <summary>Gives the user the rights (bits) on a secured object, in place of what the user held.</summary>
        internal static void Grant(string sUser, string sObject, int iRights)
        {
            Connection.Execute("DELETE FROM CoUserPermissions WHERE UserID = '" + sUser + "' AND SecuredObjectID IN (SELECT SecuredObjectID FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "')");
            Connection.Execute("INSERT INTO CoUserPermissions (UserID, SecuredObjectID, Rights) SELECT '" + sUser + "', SecuredObjectID, " + iRights + " FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "'");
            DG.DB.Utils.Core.Cache.Clear();
        }

        internal static C Find<C>(Form frm, string sName) where C : Control { return (C)frm.Controls.Find(sName, true).First(); }

        /// <summary>
        /// Shows the screen through MainForm and runs the steps on its main form (sMainForm) one at a time. Dialogs that come
        /// up meanwhile are answered: message boxes are noted and closed, the screen's own dialogs go to fnAnswer (true when
        /// it took the form). Gives the messages noted.
        /// </summary>
        internal static List<string> RunScreen(string sScreen, string sMainForm, Func<Form, bool> fnAnswer, params Action<Form>[] steps)
        {
            var lstMessages = new List<string>();
            var queue = new Queue<Action<Form>>(steps);
            Exception err = null;
            bool bBusy = false;
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top == null) return;
                try
                {
                    string sName = top.GetType().Name;
                    if (sName.Contains("MessageBox"))
                    {
                        lstMessages.Add(string.Join(" ", top.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(fi => fi.FieldType == typeof(string)).Select(fi => fi.GetValue(top))));
                        top.Close();
                    }
                    else if (!fnAnswer(top) && sName == sMainForm && !bBusy)
                    {
                        if (queue.Count == 0) { top.Close(); return; }
                        // Run outside the tick, so the timer goes on answering the dialogs the step opens.
                        bBusy = true;
                        var step = queue.Dequeue();
                        top.BeginInvoke((Action)(() =>
                        {
                            try { step(top); } catch (Exception ex) { err = err ?? ex; } finally { bBusy = false; }
                        }));
                    }
                }
                catch (Exception ex) { err = err ?? ex; top.Close(); }
            };
            t.Start();
            try { new MainForm().ShowScreen(sScreen, 0, 0, 0, ""); } finally { t.Stop(); t.Dispose(); }
            if (err != null) throw new Exception("In the screen: " + err.Message, err);
            return lstMessages;
        }
    }
}
