/*
 * A fixed-size modal dialog whose caption, message and checkbox text are set through properties
 * before it is shown. The Yes and No buttons carry their DialogResult, so a click closes it; Enter
 * answers Yes and Escape answers No.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DG.Controls
{
    /// <summary>
    /// Yes/No question with a "don't show this again" box: DialogResult is Yes or No, Override
    /// tells whether the box was ticked.
    /// </summary>
    public class frmOvrMessage : Form
    {
        private readonly Label lblMessage = new Label();
        private readonly CheckBox chkOverride = new CheckBox();
        private readonly Button cmdYes = new Button();
        private readonly Button cmdNo = new Button();

        public frmOvrMessage()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 150);
            lblMessage.SetBounds(12, 12, 356, 80);
            chkOverride.SetBounds(12, 96, 356, 20);
            cmdYes.SetBounds(212, 120, 75, 23);
            cmdNo.SetBounds(293, 120, 75, 23);
            cmdYes.Name = "cmdYes";
            cmdNo.Name = "cmdNo";
            cmdYes.Text = "&Yes";
            cmdNo.Text = "&No";
            cmdYes.DialogResult = DialogResult.Yes;
            cmdNo.DialogResult = DialogResult.No;
            AcceptButton = cmdYes;
            CancelButton = cmdNo;
            Controls.AddRange(new Control[] { lblMessage, chkOverride, cmdYes, cmdNo });
        }

        /// <summary>
        /// Title, ErrMessage and OvrMessage store nothing themselves: they read and write the
        /// window caption, the label and the checkbox caption.
        /// </summary>
        public string Title { get { return Text; } set { Text = value; } }
        public string ErrMessage { get { return lblMessage.Text; } set { lblMessage.Text = value; } }
        public string OvrMessage { get { return chkOverride.Text; } set { chkOverride.Text = value; } }
        /// <summary>
        /// Can be set before showing to pre-tick the box, and is read after the dialog closes.
        /// </summary>
        public bool Override { get { return chkOverride.Checked; } set { chkOverride.Checked = value; } }
    }
}
