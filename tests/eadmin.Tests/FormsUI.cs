using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace eadmin.Tests
{
    /// <summary>Runs a form on one UI thread and steps through it with a timer, as a user would.</summary>
    internal static class FormsUI
    {
        private static readonly List<Exception> s_colErrors = new List<Exception>();
        private static Thread s_thread;
        private static Control s_ctlInvoke;

        static FormsUI()
        {
            // Errors the screens report fail the test instead of waiting in a message box.
            DG.Utils.ErrMod.Error += args => { lock (s_colErrors) s_colErrors.Add(args.Exception ?? new Exception(args.Message)); };
        }

        private static Control UIThread()
        {
            if (s_thread == null || !s_thread.IsAlive)
            {
                var evtReady = new ManualResetEvent(false);
                s_thread = new Thread(() =>
                {
                    Application.ThreadException += (s, e) => { if (!e.Exception.Message.Contains("GDI+ status")) lock (s_colErrors) s_colErrors.Add(e.Exception); };
                    s_ctlInvoke = new Control();
                    s_ctlInvoke.CreateControl();
                    evtReady.Set();
                    Application.Run();
                });
                s_thread.IsBackground = true;
                s_thread.SetApartmentState(ApartmentState.STA);
                s_thread.Start();
                evtReady.WaitOne();
            }
            return s_ctlInvoke;
        }

        /// <summary>fnRun shows the (modal) form; each step runs every 200 ms until it returns true, then the next.</summary>
        public static void Run(Action fnRun, params Func<bool>[] aSteps)
        {
            Exception oFault = null;
            var evtDone = new ManualResetEvent(false);
            UIThread().BeginInvoke((Action)(() =>
            {
                int iStep = 0, iTicks = 0;
                bool bInStep = false;
                using (var tmr = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    tmr.Tick += (s, e) =>
                    {
                        if (bInStep) return;
                        bInStep = true;
                        try
                        {
                            if (++iTicks > 150) throw new TimeoutException("step " + iStep + " did not finish");
                            if (aSteps[iStep]()) { iStep++; iTicks = 0; }
                            if (iStep == aSteps.Length) tmr.Stop();
                        }
                        catch (Exception ex)
                        {
                            oFault = ex; tmr.Stop();
                            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) f.Close();
                        }
                        finally { bInStep = false; }
                    };
                    tmr.Start();
                    try { fnRun(); } catch (Exception ex) { oFault = oFault ?? ex; }
                    tmr.Stop();
                }
                evtDone.Set();
            }));
            Assert.True(evtDone.WaitOne(TimeSpan.FromSeconds(90)), "the form did not close");
            if (oFault != null) throw new Exception("UI step failed", oFault);
            lock (s_colErrors)
            {
                Exception[] aErrors = s_colErrors.ToArray();
                s_colErrors.Clear();
                if (aErrors.Length > 0) throw new AggregateException("the screen reported errors", aErrors);
            }
        }

        /// <summary>The open, visible form of that class (the topmost when several).</summary>
        public static Form Open(string sType)
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == sType && f.Visible);
        }

        public static T Find<T>(Control c, string sName) where T : Control
        {
            return (T)c.Controls.Find(sName, true).First();
        }

        /// <summary>Clicks as the mouse does, now (the handler runs inside this step).</summary>
        public static void Click(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>Clicks after this step ends: for a click that opens a modal dialog, which the next steps fill.</summary>
        public static void ClickLater(Control c)
        {
            c.BeginInvoke((Action)(() => Click(c)));
        }

        /// <summary>Selects the row whose first field is sText (only that one).</summary>
        public static void Select(DG.Controls.CustomLists.CustomList lst, string sText)
        {
            foreach (DG.Controls.CustomLists.ListRow r in lst.Rows) r.Selected = false;
            lst.Rows.First(r => r.Fields[0].Text.Trim() == sText).Selected = true;
        }

        /// <summary>Answers the message box on top with the button captioned sButton; false while none is open.</summary>
        public static bool Answer(string sButton)
        {
            Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.GetType().Name.Contains("MessageBox") && x.Visible);
            if (f == null) return false;
            Button b = f.Controls.OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == sButton);
            if (b != null) b.PerformClick();
            else { f.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), sButton); }
            return true;
        }

        public static object Call(object o, string sMethod, params object[] aArgs)
        {
            return o.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, aArgs);
        }
    }
}
