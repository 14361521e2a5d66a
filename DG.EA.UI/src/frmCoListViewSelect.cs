/*
 * A modal picker for rows of a list the caller fills through the public lstList before calling
 * InitAndShow with a message and a size. The message sits above the list and the OK and Cancel
 * buttons sit in a bar below it. Each button only passes its DialogResult to FormManager.FormHide,
 * and the caller reads the checked rows from lstList afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls.CustomLists;
using DG.Utils.UI;

namespace DG.EA.UI
{
    /// <summary>
    /// Shows a list the caller fills (lstList) with a message above it; the user checks rows and
    /// confirms with OK.
    /// </summary>
    public class frmCoListViewSelect : DGFormBase
    {
        private const string ME_NAME = "frmCoListViewSelect";

        public Label lblMessage;
        public CustomList lstList;
        public Button cmdOK;
        public Button cmdCancel;
        private Panel pnlButtons;

        public frmCoListViewSelect()
        {
            lblMessage = new Label { Name = "lblMessage", Dock = DockStyle.Top, Height = 36, Padding = new Padding(6) };
            lstList = new CustomList { Name = "lstList", Dock = DockStyle.Fill };
            pnlButtons = new Panel { Name = "pnlButtons", Dock = DockStyle.Bottom, Height = 36 };
            cmdOK = new Button { Name = "cmdOK", Text = DG.Resources.Strings.StringGet(ME_NAME, "OK"), Size = new Size(75, 24), Anchor = AnchorStyles.Right | AnchorStyles.Top };
            cmdCancel = new Button { Name = "cmdCancel", Text = DG.Resources.Strings.StringGet(ME_NAME, "Cancel"), Size = new Size(75, 24), Anchor = AnchorStyles.Right | AnchorStyles.Top };
            pnlButtons.Controls.Add(cmdOK);
            pnlButtons.Controls.Add(cmdCancel);
            cmdOK.Click += (s, e) => FormManager.FormHide(this, DialogResult.OK);
            cmdCancel.Click += (s, e) => FormManager.FormHide(this, DialogResult.Cancel);
            // The fill control is added first and the docked edges after it, because WinForms
            // docks in reverse order of the collection. The button panel and the label take their
            // edges first, and lstList fills what is left, so it never lies under them.
            Controls.Add(lstList);
            Controls.Add(lblMessage);
            Controls.Add(pnlButtons);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            ClientSize = new Size(600, 400);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = ME_NAME;
            // On every layout pass the buttons are placed from the right edge of the panel. At the
            // default client width of 600, Cancel goes to x 515 and OK to x 435, which leaves a 5
            // pixel gap between them.
            Layout += (s, e) =>
            {
                cmdCancel.Location = new Point(pnlButtons.Width - 85, 6);
                cmdOK.Location = new Point(pnlButtons.Width - 165, 6);
            };
        }

        /// <summary>Shows the filled list modally over frmParent with the message and the size given.</summary>
        public void InitAndShow(IWin32Window frmParent, string sMessage, int iHeight, int iWidth)
        {
            // Size is the outer window size with its borders, while the constructor set
            // ClientSize. Note that the arguments come height first, then width.
            lblMessage.Text = sMessage;
            Size = new Size(iWidth, iHeight);
            // ShowDialog returns only after the dialog ends, so lstList can be read right after
            // this call.
            ShowDialog(frmParent);
        }
    }
}
