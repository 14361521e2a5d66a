/*
 * Prepares shared state for the tests in this project. Open connects to the database, fills the
 * global user and company fields, points the report folder registry values at test folders and
 * then clears CoMain's cache. RunUI drives a WinForms window on its own STA thread, and OpenForm
 * lets a step callback find that window. Open should run before anything that reads those registry
 * values.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DG.DB;
using DG.DB.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RPF.Tests
{
    /// <summary>The company database open as the programs open it, the report folders in the registry, a UI thread.</summary>
    internal static class Setup
    {
        internal static readonly string ReportsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports");
        /// <summary>
        /// A fresh folder name under the temp directory each time the class loads, so a run never
        /// finds custom reports left by an earlier one.
        /// </summary>
        internal static readonly string CustomPath = Path.Combine(Path.GetTempPath(), "rpf_custom_" + Guid.NewGuid().ToString("N"));

        internal static void Open()
        {
            Connection.OpenConnection();
            DG.Environment.Common.AppUserName = "Admin";
            DG.Environment.Common.Company = "EA";
            DG.Environment.Common.CompanyName = "Contoso Copiers";
            DG.Environment.Common.CompanyDatabase = Connection.DatabaseName;
            Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.Settings_General, "ReportsPath", ReportsPath);
            Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.Settings_General, "CustReportsPath", CustomPath);
            Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.Settings_General, "ChkCustReportsFolder", false);
            CoMain.ClearCache();
        }

        internal static string Text(string sFile)
        {
            return File.ReadAllText(sFile);
        }

        /// <summary>Runs fnRun on an STA thread while fnStep is tried on it every 100 ms until it returns true.</summary>
        internal static void RunUI(Action fnRun, Func<bool> fnStep)
        {
            Exception oFault = null;
            Thread t = new Thread(() =>
            {
                // A Forms timer raises Tick through the message loop of the thread that created
                // it, so fnStep runs only while fnRun is pumping messages, as a modal ShowDialog
                // does.
                using (System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    tmr.Tick += (s, e) =>
                    {
                        try { if (fnStep()) tmr.Stop(); }
                        catch (Exception ex) { oFault = ex; tmr.Stop(); }
                    };
                    tmr.Start();
                    // Keeps the first fault: an exception a step already recorded is not replaced
                    // by a later exception from fnRun.
                    try { fnRun(); } catch (Exception ex) { oFault = oFault ?? ex; }
                }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // The join waits at most 60 seconds; a window still open then fails the test here,
            // before any fault is rethrown.
            Assert.True(t.Join(TimeSpan.FromSeconds(60)), "the window did not close");
            if (oFault != null) throw new Exception("UI step failed", oFault);
        }

        internal static T OpenForm<T>() where T : Form
        {
            // Returns null when no visible form of type T is open yet, so a step can keep
            // returning false until one appears.
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }
    }
}
