using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace DG.Utils
{
    /// <summary>
    /// Reporting errors, information and questions to the user. A program with a user interface
    /// hooks the events (its error form shows them); without handlers a running window loop gets a
    /// message box and anything else (services, tests) gets a trace line.
    /// </summary>
    public static class ErrMod
    {
        private const string ME_NAME = "ErrMod";

        #region Types

        /// <summary>The answer to a question.</summary>
        public enum DGDialogButton
        {
            ddbNone = 0, dbNone = 0,
            ddbOK = 1, dbOK = 1,
            ddbCancel = 2, dbCancel = 2,
            ddbYes = 6, dbYes = 6,
            ddbNo = 7, dbNo = 7,
        }

        /// <summary>An error to report.</summary>
        public class DGErrorEventArgs : EventArgs
        {
            public DGErrorEventArgs(Exception ex, string sAdditionalInfo)
            {
                Exception = ex;
                AdditionalInfo = sAdditionalInfo ?? string.Empty;
                ClientInfo = _sClientInfo;
                ErrorTime = DateTime.Now.Add(_tsServerOffset);
            }

            public Exception Exception { get; private set; }
            /// <summary>Text the caller adds to the error (what it was doing).</summary>
            public string AdditionalInfo { get; private set; }
            /// <summary>The client description given to Init.</summary>
            public string ClientInfo { get; private set; }
            /// <summary>When the error happened, on the server's clock when Init was given it.</summary>
            public DateTime ErrorTime { get; private set; }

            /// <summary>The message to show: the additional text followed by the exception's message.</summary>
            public string Message
            {
                get { return AdditionalInfo + (Exception == null ? string.Empty : Exception.Message); }
            }
        }

        public delegate void DGErrorEventHandler(DGErrorEventArgs args);
        public delegate void MessageRelayEventHandler(string sMessage, string sTitle);
        public delegate DGDialogButton QuestionRelayEventHandler(string sQuestion, string sTitle);

        #endregion

        /// <summary>Raised for each error to report.</summary>
        public static event DGErrorEventHandler Error;
        /// <summary>Raised for each information message.</summary>
        public static event MessageRelayEventHandler MessageRelay;
        /// <summary>Raised for each question; the handler returns the answer.</summary>
        public static event QuestionRelayEventHandler QuestionRelay;

        /// <summary>Values added to every error report (name, value).</summary>
        public static readonly Dictionary<string, string> ExtraInfo = new Dictionary<string, string>();

        private static string _sClientInfo = string.Empty;
        private static TimeSpan _tsServerOffset = TimeSpan.Zero;

        /// <summary>
        /// Sets what error reports carry: oClientInfo is the client description (GetClientInfo), or
        /// false before the user has logged on; dtServerTime, when given, the server's clock now.
        /// </summary>
        public static void Init(object oClientInfo, DateTime? dtServerTime)
        {
            _sClientInfo = oClientInfo as string ?? string.Empty;
            _tsServerOffset = dtServerTime.HasValue ? dtServerTime.Value - DateTime.Now : TimeSpan.Zero;
        }

        /// <summary>
        /// A description of this client for error reports: program and version, machine, OS user;
        /// bWithSession adds the company and the user logged on.
        /// </summary>
        public static string GetClientInfo(bool bWithSession)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Application: " + DG.Environment.Common.ExecutingAppName + " " + DG.Environment.Common.ExecutingAppVersionString(4));
            sb.AppendLine("Machine: " + System.Environment.MachineName);
            sb.AppendLine("OS user: " + System.Environment.UserName);
            sb.AppendLine("OS: " + System.Environment.OSVersion);
            if (bWithSession)
            {
                sb.AppendLine("Company: " + DG.Environment.Common.Company);
                sb.AppendLine("User: " + DG.Environment.Common.AppUserName);
                sb.AppendLine("SQL Server: " + DG.Environment.Common.SqlServerName);
            }
            return sb.ToString();
        }

        public static void DisplayError(Exception ex)
        {
            DisplayError(ex, string.Empty);
        }

        /// <summary>Reports ex; sAdditionalInfo is shown before its message.</summary>
        public static void DisplayError(Exception ex, string sAdditionalInfo)
        {
            DGErrorEventArgs args = new DGErrorEventArgs(ex, sAdditionalInfo);
            DGErrorEventHandler handler = Error;
            if (handler != null)
            {
                handler(args);
                return;
            }
            Trace.WriteLine(ME_NAME + ": " + args.Message + (ex == null ? string.Empty : System.Environment.NewLine + ex));
            if (Application.MessageLoop)
                MessageBox.Show(args.Message, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK,
                    ex is DG.Exceptions.InformationalException ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }

        /// <summary>Tells the user sMessage.</summary>
        public static void DisplayInfo(string sMessage)
        {
            MessageRelayEventHandler handler = MessageRelay;
            if (handler != null)
            {
                handler(sMessage, DG.Environment.Common.ExecutingAppName);
                return;
            }
            Trace.WriteLine(ME_NAME + ": " + sMessage);
            if (Application.MessageLoop)
                MessageBox.Show(sMessage, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Asks the user sQuestion (Yes, No, Cancel). Without anyone to ask, the answer is Cancel.
        /// </summary>
        public static DGDialogButton DisplayQuestion(string sQuestion)
        {
            QuestionRelayEventHandler handler = QuestionRelay;
            if (handler != null)
                return handler(sQuestion, DG.Environment.Common.ExecutingAppName);
            Trace.WriteLine(ME_NAME + ": " + sQuestion);
            if (!Application.MessageLoop)
                return DGDialogButton.ddbCancel;
            switch (MessageBox.Show(sQuestion, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes: return DGDialogButton.ddbYes;
                case DialogResult.No: return DGDialogButton.ddbNo;
                default: return DGDialogButton.ddbCancel;
            }
        }
    }
}
