/*
 * Gives the export module tests what a host program provides. It builds two connection strings
 * from DG.DB.Connection's defaults: a plain one for the tests' own SQL through Exec and Value, and
 * one with the password encrypted for the modules. RunUI runs a UI action on its own STA thread
 * while a timer closes message boxes and drives the test's steps.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DG.Common.Utils.Encryption;
using DG.DB.SqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BravoRia.Tests
{
    /// <summary>What the hosts do around an export module: the connection string they hand over, and a UI thread.</summary>
    internal static class Host
    {
        // The key the hosts encrypt the SQL password with (006 CoAddIn, 022 launcher).
        private const string KEY = "ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.";

        /// <summary>
        /// Used only for the tests' own setup and checks, never handed to a module.
        /// </summary>
        internal static string PlainConnectString
        {
            get { return "Data Source=" + DG.DB.Connection.DefaultServer + ";Initial Catalog=" + DG.DB.Connection.DefaultCompanyDatabase + ";User ID=" + DG.DB.Connection.DefaultUser + ";password=" + DG.DB.Connection.DefaultPassword + ";"; }
        }

        /// <summary>As 006's SIF import builds it: the password encrypted between &lt;&lt; &gt;&gt;.</summary>
        internal static string ConnectString
        {
            // The key goes through Legacy.UnMangle before SimpleCrypt encrypts the default
            // password with it, and the result sits between << and >> in the password field.
            get
            {
                return "Data Source=" + DG.DB.Connection.DefaultServer + ";Initial Catalog=" + DG.DB.Connection.DefaultCompanyDatabase +
                    ";User ID=" + DG.DB.Connection.DefaultUser + ";password=<<" + Legacy.SimpleCrypt(1, DG.DB.Connection.DefaultPassword, Legacy.UnMangle(KEY), true) + ">>;";
            }
        }

        internal static void Exec(string sSQL, params object[] aValues)
        {
            using (SqlConnection cn = new SqlConnection(PlainConnectString))
            {
                SqlCommand cmd = new SqlCommand(sSQL, cn);
                for (int i = 0; i < aValues.Length; i++) cmd.Parameters.AddWithValue("@p" + i, aValues[i]);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Gives the first column of the first row, or null when the query returns no rows, as
        /// ExecuteScalar does.
        /// </summary>
        internal static object Value(string sSQL, params object[] aValues)
        {
            using (SqlConnection cn = new SqlConnection(PlainConnectString))
            {
                SqlCommand cmd = new SqlCommand(sSQL, cn);
                for (int i = 0; i < aValues.Length; i++) cmd.Parameters.AddWithValue("@p" + i, aValues[i]);
                cn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Runs fnRun on an STA thread; every 200 ms fnStep runs there too and any message box is
        /// closed (its text is collected in lstBoxes).
        /// </summary>
        internal static void RunUI(Action fnRun, Func<bool> fnStep, System.Collections.Generic.List<string> lstBoxes)
        {
            // Set on the UI thread and read after Join. A tick's error overwrites it, while an
            // error from fnRun is kept only if nothing was recorded first.
            Exception oFault = null;
            Thread t = new Thread(() =>
            {
                // A Windows Forms timer ticks on this thread's message loop, so the steps run only
                // while fnRun's form or a modal dialog pumps messages.
                using (System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    tmr.Tick += (s, e) =>
                    {
                        try
                        {
                            // ToArray copies the list before closing, since Close removes forms
                            // from OpenForms. A form counts as a message box when its type name
                            // contains MessageBox, and the text collected is its controls' texts
                            // joined by spaces, followed by its caption.
                            foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name.Contains("MessageBox")).ToArray())
                            {
                                lstBoxes.Add(string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)) + f.Text);
                                f.Close();
                            }
                            // Returning true stops the timer, so later message boxes are no longer
                            // closed.
                            if (fnStep()) tmr.Stop();
                        }
                        catch (Exception ex) { oFault = ex; tmr.Stop(); }
                    };
                    tmr.Start();
                    try { fnRun(); } catch (Exception ex) { oFault = oFault ?? ex; }
                }
            });
            // Windows Forms needs a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Sixty seconds for the UI work to finish; a form nobody closes fails the test here
            // instead of hanging it.
            Assert.True(t.Join(TimeSpan.FromSeconds(60)), "the window did not close");
            if (oFault != null) throw new Exception("UI step failed", oFault);
        }
    }
}
