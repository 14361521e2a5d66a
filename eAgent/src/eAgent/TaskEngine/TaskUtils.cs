using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;
using DG.DB.Utils;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// Helpers of the tasks: e-mail (SMTP settings of the e-Agent options in the company registry; with the
    /// setting SMTPPickupDirectory each message is written there as a file instead), the HTML of the
    /// notification mails, and names that are safe as file and folder names.
    /// </summary>
    public class TaskUtils
    {
        #region E-mail
        public static void SendEMail(string sTo, string sSubject, string sBody)
        {
            SendEMail(sTo, sSubject, sBody, true);
        }
        public static void SendEMail(string sTo, string sSubject, string sBody, bool bHTML)
        {
            SendEMail(sTo, sSubject, sBody, bHTML, "", "", 0);
        }
        public static void SendEMail(string sTo, string sSubject, string sBody, bool bHTML, string sCC, string sBCC, int iDelaySeconds)
        {
            SendEMail(sTo, sSubject, sBody, bHTML, sCC, sBCC, iDelaySeconds, "");
        }
        public static void SendEMail(string sTo, string sSubject, string sBody, bool bHTML, string sCC, string sBCC, int iDelaySeconds, string sAttachments)
        {
            SendEMail(sTo, sSubject, sBody, bHTML, sCC, sBCC, iDelaySeconds, sAttachments, "");
        }
        /// <summary>
        /// Sends one message to the ';' or ',' separated addresses of sTo; sAttachments holds file paths
        /// separated by ';'. An empty sFrom takes the e-Agent sender address. After sending, the task waits
        /// iDelaySeconds (the pause some mail servers ask for between messages).
        /// </summary>
        public static void SendEMail(string sTo, string sSubject, string sBody, bool bHTML, string sCC, string sBCC, int iDelaySeconds, string sAttachments, string sFrom)
        {
            if (string.IsNullOrEmpty(sFrom))
                sFrom = Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SenderAddress");
            if (string.IsNullOrEmpty(sFrom))
                sFrom = Setting("SMTPFromAddress");
            using (MailMessage msg = new MailMessage())
            // Mono's MailMessage.Dispose leaves the attached files open; the next write of a report file would fail.
            using (msg.Attachments)
            {
                msg.From = new MailAddress(sFrom);
                AddAddresses(msg.To, sTo);
                AddAddresses(msg.CC, sCC);
                AddAddresses(msg.Bcc, sBCC);
                msg.Subject = sSubject;
                msg.Body = sBody;
                msg.IsBodyHtml = bHTML;
                foreach (string sFile in (sAttachments ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    msg.Attachments.Add(new Attachment(sFile.Trim()));
                using (SmtpClient client = new SmtpClient())
                {
                    string sPickup = Setting("SMTPPickupDirectory");
                    if (sPickup.Length > 0)
                    {
                        sPickup = Path.GetFullPath(sPickup);
                        Directory.CreateDirectory(sPickup);
                        client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                        client.PickupDirectoryLocation = sPickup;
                    }
                    else
                    {
                        client.Host = Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPServer");
                        int iPort = Core.GetRegValueEZInt(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPPort");
                        client.Port = iPort > 0 ? iPort : 25;
                        client.EnableSsl = Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUseSSL");
                        string sUser = Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUsername");
                        if (sUser.Length > 0)
                            client.Credentials = new NetworkCredential(sUser, Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPPassword"));
                    }
                    client.Send(msg);
                }
            }
            if (iDelaySeconds > 0)
                Thread.Sleep(iDelaySeconds * 1000);
        }

        private static void AddAddresses(MailAddressCollection col, string sList)
        {
            foreach (string s in (sList ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                if (s.Trim().Length > 0) col.Add(s.Trim());
        }

        private static string Setting(string sKey)
        {
            string s = null;
            try { s = ConfigurationManager.AppSettings[sKey]; } catch { }
            return s ?? "";
        }
        #endregion

        #region Reports
        /// <summary>Throws when the Crystal Reports runtime the report tasks print with is missing and can't be installed.</summary>
        public static void CrystalRequire()
        {
            if (!RPF.CrystalInstallHelper.TrySilentCrystalInstall())
                throw new DG.Exceptions.GeneralException("This task needs the Crystal Reports runtime, which is not installed.");
        }
        #endregion

        #region Safe names
        /// <summary>The name with every character that can't stand in a file name replaced by '_'.</summary>
        public static string GetSafeFilename(string sName)
        {
            StringBuilder sb = new StringBuilder(sName);
            foreach (char c in Path.GetInvalidFileNameChars()) sb.Replace(c, '_');
            // Windows' separators and reserved characters as well, whatever the host's file system allows.
            foreach (char c in "\\/:*?\"<>|") sb.Replace(c, '_');
            return sb.ToString().Trim();
        }
        /// <summary>A single folder name made from sName (no separators, no reserved characters).</summary>
        public static string GetSafePathname(string sName)
        {
            return GetSafeFilename(sName).TrimEnd('.');
        }
        #endregion

        #region SQL
        public class SQLHelpers
        {
            /// <summary>
            /// The FROM ... WHERE ... of a list dialog's query (ListDialogTypes: SQLFrom, or SQLFromEx when the
            /// filter needs it) with the filter condition sWhere.
            /// </summary>
            public static void GetFilterTableSQLForSQLWhere(string sDialogType, bool bNeedFromEx, string sWhere, ref string sResult)
            {
                DG.DB.SQLString sql = new DG.DB.SQLString("SELECT SQLFrom, SQLFromEx FROM ListDialogTypes WHERE DialogType = [@DialogType]");
                sql.addString("DialogType", sDialogType);
                DG.DB.Results rs;
                if (DG.DB.Connection.ExecuteSQLStringWithRs(sql, out rs) && rs.HasMoreRecords())
                {
                    string sFrom = bNeedFromEx && rs.NZFieldValueString("SQLFromEx").Length > 0 ? rs.NZFieldValueString("SQLFromEx") : rs.NZFieldValueString("SQLFrom");
                    sResult = sFrom + (sWhere.Length > 0 ? " WHERE " + sWhere : "");
                }
                DG.DB.Connection.CloseResults(rs);
            }
        }
        #endregion

        #region HTML
        /// <summary>The pieces of the notification mails: a styled page with a title and data tables.</summary>
        public class HTML
        {
            public static string StyleCSS()
            {
                return "<style type=\"text/css\">body{font-family:Arial,sans-serif;font-size:10pt}"
                    + " table.DataTable{border-collapse:collapse} th{background-color:#7FAAC0;text-align:left}"
                    + " th,td{border:1px solid #999;padding:3px} tr.Mod1{background-color:#E9E9E9} tr.Mod2{background-color:#DFDFDF}</style>";
            }
            public static string Head()
            {
                return "<head>" + StyleCSS() + "</head>";
            }
            /// <summary>The body with its title; the title ends with today's date.</summary>
            public static string BeginBody(string sTitle)
            {
                return "<body><h3>" + XSLUtils.HtmlEncode(sTitle + DateTime.Now.ToShortDateString()) + "</h3>";
            }
            public static string BeginBodyWithHead(string sTitle)
            {
                return Head() + "<body><h3>" + XSLUtils.HtmlEncode(sTitle + " " + DateTime.Now.ToShortDateString()) + "</h3>";
            }
            public static string EndBody()
            {
                return "</body></html>";
            }
            public static string BeginTable(string sClass)
            {
                return "<table class=\"" + sClass + "\" cellspacing=\"0\" cellpadding=\"3\">";
            }
            public static string EndTable()
            {
                return "</table>";
            }
            /// <summary>A plain table with its first row open.</summary>
            public static string BeginWrapperTable()
            {
                return BeginTable("Wrapper") + "<tr>";
            }
            /// <summary>A data table with its title row open (TH cells follow, then EndTR).</summary>
            public static string BeginWrapperDataTable()
            {
                return BeginTable("DataTable") + BeginTitleRow();
            }
            public static string EndWrapperTable()
            {
                return EndTable();
            }
            public static string BeginTitleRow()
            {
                return "<tr class=\"TitleRow\">";
            }
            public static string BeginTRMod1()
            {
                return "<tr class=\"Mod1\">";
            }
            public static string BeginTRMod2()
            {
                return "<tr class=\"Mod2\">";
            }
            public static string EndTR()
            {
                return "</tr>\r\n";
            }
            public static string TH(string sText)
            {
                return "<th>" + XSLUtils.HtmlEncode(sText ?? "") + "</th>";
            }
            public static string TD(string sText)
            {
                return "<td>" + XSLUtils.HtmlEncode(sText ?? "") + "</td>";
            }
        }
        #endregion

        #region Users and suspension (the e-agent console)
        /// <summary>Throws InvalidUserException unless the user is an active user of the company (CoUsers) and the password matches the stored one.</summary>
        public static void UserLoginValidate(string sUserID, string sPassword)
        {
            DG.DB.SQLString sql = new DG.DB.SQLString("SELECT UserID FROM CoUsers WHERE Active = 1 AND UserID = [@UserID]");
            sql.addString("@UserID", (sUserID ?? "").Trim());
            if (DG.DB.Connection.GetSingleDBValueString(sql) == "")
                throw new DG.Exceptions.InvalidUserException("Unknown or inactive user.");
            var stored = DGProtectedData.Instance.Get(DGProtectedDataValue.enmCategory.UserPass, sUserID.Trim());
            if (stored == null || !DGProtectedData.Instance.TestValue(DGProtectedData.ParseContext("e-agent"), sUserID.Trim(), stored, sPassword ?? ""))
                throw new DG.Exceptions.InvalidUserException("Invalid password.");
        }

        /// <summary>The company's active users.</summary>
        public static System.Collections.Generic.List<string> UserListGet()
        {
            var lst = new System.Collections.Generic.List<string>();
            DG.DB.Results rs;
            if (DG.DB.Connection.ExecuteSQLStringWithRs(new DG.DB.SQLString("SELECT UserID FROM CoUsers WHERE Active = 1 ORDER BY UserID"), out rs))
                for (; rs.HasMoreRecords(); rs.MoveNext())
                    lst.Add(rs.FieldValueString("UserID").Trim());
            DG.DB.Connection.CloseResults(rs);
            return lst;
        }

        /// <summary>Whether the company's e-agent tasks are suspended (e-agent registry value "Suspended").</summary>
        public static bool CompanySuspended
        {
            get { return Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "Suspended"); }
        }

        public static void CompanySuspend(bool bSuspend)
        {
            Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "Suspended", bSuspend ? "1" : "0");
        }
        #endregion
    }
}
