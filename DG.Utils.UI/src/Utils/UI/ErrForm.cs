/*
 * This file shows the client's error reports and simple prompts. The constructor builds the window
 * in code, and Init fills it from one error report. The static handlers do the rest. ErrMod_Error
 * shows the window modally over the active form. For an informational exception it shows only the
 * message in an information box instead. The message and question relays go through DGMessagebox,
 * and control errors are sent back into ErrMod.DisplayError.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DG.Utils.UI
{
    /// <summary>
    /// The error window of the client. Its static handlers are hooked to ErrMod and the controls'
    /// error event: errors show the message with the details (exception, client information) below.
    /// </summary>
    public class ErrForm : Form
    {
        private TextBox txtMessage;
        private TextBox txtDetails;
        private Button cmdOK;

        public ErrForm()
        {
            txtMessage = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Top, Height = 70, Name = "txtMessage" };
            txtDetails = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, WordWrap = false, Name = "txtDetails" };
            cmdOK = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK, Name = "cmdOK" };
            // txtDetails is added first on purpose. WinForms lays out docking from the last-added
            // control backwards, so the Top and Bottom controls take their edges before the Fill
            // box takes the space that is left.
            Controls.Add(txtDetails);
            Controls.Add(txtMessage);
            Controls.Add(cmdOK);
            // Enter presses cmdOK, whose DialogResult of OK ends the modal loop.
            AcceptButton = cmdOK;
            ClientSize = new Size(560, 320);
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Name = "ErrForm";
        }

        /// <summary>Fills the window from an error report.</summary>
        public void Init(ErrMod.DGErrorEventArgs args)
        {
            Text = DG.Environment.Common.ExecutingAppName;
            txtMessage.Text = args.Message;
            // The multiline TextBox needs \r\n line breaks, so bare \n becomes \r\n, and the \r\r
            // this leaves where the text already had \r\n is collapsed. For example, "a\r\nb"
            // becomes "a\r\r\nb" and then "a\r\nb". With no exception, the last part is empty.
            txtDetails.Text = "Time: " + args.ErrorTime + "\r\n" + args.ClientInfo.Replace("\n", "\r\n").Replace("\r\r", "\r") +
                "\r\n" + (args.Exception == null ? string.Empty : args.Exception.ToString().Replace("\n", "\r\n").Replace("\r\r", "\r"));
            // Each ExtraInfo pair is added as its own "key: value" line after the exception text.
            foreach (var oPair in ErrMod.ExtraInfo)
            {
                txtDetails.Text += "\r\n" + oPair.Key + ": " + oPair.Value;
            }
        }

        public static void ErrMod_Error(ErrMod.DGErrorEventArgs args)
        {
            if (args.Exception is DG.Exceptions.InformationalException)
            {
                ErrMod_MessageRelay(args.Message, DG.Environment.Common.ExecutingAppName);
                return;
            }
            // The using block disposes the form after ShowDialog returns, because a form shown
            // modally is not disposed when it closes.
            using (ErrForm frm = new ErrForm())
            {
                frm.Init(args);
                frm.ShowDialog(Form.ActiveForm);
            }
        }

        public static void ErrMod_MessageRelay(string sMessage, string sTitle)
        {
            DGMessagebox.Show(Form.ActiveForm, sMessage, sTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static ErrMod.DGDialogButton ErrMod_QuestionRelay(string sQuestion, string sTitle)
        {
            // Any result other than Yes or No, including closing the box, counts as cancel.
            switch (DGMessagebox.Show(Form.ActiveForm, sQuestion, sTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes: return ErrMod.DGDialogButton.ddbYes;
                case DialogResult.No: return ErrMod.DGDialogButton.ddbNo;
                default: return ErrMod.DGDialogButton.ddbCancel;
            }
        }

        /// <summary>Errors raised inside the controls go through ErrMod like any other.</summary>
        public static void DGControlErrors_Errors(object sender, Exception ex)
        {
            ErrMod.DisplayError(ex);
        }
    }
}
