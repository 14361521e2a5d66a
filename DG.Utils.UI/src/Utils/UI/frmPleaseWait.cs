/*
 * Builds a fixed-size progress window in code and drives it from any thread. Show sets the message
 * and a range that starts at zero. AdvanceStep sends each update through RunOnWindowThread to the
 * window's thread, and ShutDown closes and disposes the window. Updates that arrive after disposal
 * are dropped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Utils.ProgressIndicatorUtils;

namespace DG.Utils.UI
{
    /// <summary>
    /// A small window with a message and a progress bar shown while work runs on another thread.
    /// AdvanceStep may be called from that thread; ShutDown closes the window.
    /// </summary>
    public class frmPleaseWait : Form, IProgressIndicator
    {
        private Label lblMessage;
        private ProgressBar prgProgress;

        public frmPleaseWait()
        {
            lblMessage = new Label { Name = "lblMessage", Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleCenter };
            prgProgress = new ProgressBar { Name = "prgProgress", Dock = DockStyle.Bottom, Height = 22 };
            // The label takes the top 40 pixels and the bar the bottom 22 of the 70-pixel client
            // area.
            Controls.Add(lblMessage);
            Controls.Add(prgProgress);
            ClientSize = new Size(360, 70);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = DG.Environment.Common.ExecutingAppName;
            Name = "frmPleaseWait";
        }

        public string Message
        {
            get { return lblMessage.Text; }
        }

        public int Step
        {
            get { return prgProgress.Value; }
        }

        /// <summary>Shows the window (not modal) over owner with iMaximum steps to go.</summary>
        public void Show(IWin32Window owner, string sMessage, int iMaximum)
        {
            lblMessage.Text = sMessage;
            prgProgress.Minimum = 0;
            // The range is at least one step, so an iMaximum of 0 or below still gives a usable
            // bar with Maximum 1.
            prgProgress.Maximum = Math.Max(1, iMaximum);
            prgProgress.Value = 0;
            // A disposed owner control counts as no owner, and the window is then shown without
            // one.
            if (owner != null && !(owner is Control && ((Control)owner).IsDisposed))
            {
                StartPosition = FormStartPosition.CenterScreen;
                Show(owner);
            }
            else
            {
                Show();
            }
            // Refresh paints the window at once, before the caller goes on with its work.
            Refresh();
        }

        public void AdvanceStep(string sMessage)
        {
            // The current value is read when the action runs on the window thread, so each queued
            // call adds one to the value left by the call before it.
            RunOnWindowThread(() => SetStep(sMessage, prgProgress.Value + 1));
        }

        public void AdvanceStep(string sMessage, int iStep)
        {
            RunOnWindowThread(() => SetStep(sMessage, iStep));
        }

        private void SetStep(string sMessage, int iStep)
        {
            lblMessage.Text = sMessage;
            // The step is clamped into the bar's range: with Maximum 5, a step of 7 shows as 5 and
            // a step of -2 shows as 0.
            prgProgress.Value = Math.Max(prgProgress.Minimum, Math.Min(prgProgress.Maximum, iStep));
        }

        private void RunOnWindowThread(Action action)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                // BeginInvoke queues the update and returns without waiting, so the working thread
                // is not held up.
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>Closes the window.</summary>
        public void ShutDown()
        {
            if (!IsDisposed)
            {
                Close();
                Dispose();
            }
        }
    }
}
