using System;
using System.Net;
using System.Net.Mail;

namespace DG.Utils
{
    /// <summary>
    /// Sends one e-mail through SmtpClient. With a pickup directory set, the message is written
    /// there as an .eml file instead of being sent to a server.
    /// </summary>
    public class Emailer
    {
        public string SMTPServer = "";
        public int SMTPPort = 25;
        public bool UseSSL;
        public string UserName = "";
        public string Password = "";
        public string PickupDirectory = "";
        public string FromAddress = "";

        public string ToAddress = "";
        public string BCCAddress = "";
        public string Subject = "";
        public string Body = "";
        public bool IsHTML;

        /// <summary>True when the message was handed over; false (and the error in LastError) when not.</summary>
        public bool SendEmail()
        {
            try
            {
                using (MailMessage msg = new MailMessage())
                {
                    msg.From = new MailAddress(FromAddress);
                    foreach (string s in ToAddress.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                        msg.To.Add(s.Trim());
                    foreach (string s in BCCAddress.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                        msg.Bcc.Add(s.Trim());
                    msg.Subject = Subject;
                    msg.Body = Body;
                    msg.IsBodyHtml = IsHTML;
                    using (SmtpClient client = new SmtpClient())
                    {
                        if (PickupDirectory.Length > 0)
                        {
                            client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                            client.PickupDirectoryLocation = PickupDirectory;
                        }
                        else
                        {
                            client.Host = SMTPServer;
                            client.Port = SMTPPort;
                            client.EnableSsl = UseSSL;
                            if (UserName.Length > 0)
                                client.Credentials = new NetworkCredential(UserName, Password);
                        }
                        client.Send(msg);
                    }
                }
                LastError = null;
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex;
                return false;
            }
        }

        public Exception LastError;

        /// <summary>The SMTP server and login (SPA is left to the server); with the setting SMTPPickupDirectory, messages go to that folder instead.</summary>
        public void SetConnectionInfo(string sServer, int iPort, bool bUseSSL, bool bUseAuth, string sUserName, string sPassword, bool bUseSPA)
        {
            SMTPServer = sServer ?? "";
            SMTPPort = iPort;
            UseSSL = bUseSSL;
            UserName = bUseAuth ? sUserName ?? "" : "";
            Password = bUseAuth ? sPassword ?? "" : "";
            string sPickup = System.Configuration.ConfigurationManager.AppSettings["SMTPPickupDirectory"];
            if (!string.IsNullOrEmpty(sPickup))
            {
                PickupDirectory = System.IO.Path.GetFullPath(sPickup);
                System.IO.Directory.CreateDirectory(PickupDirectory);
            }
        }

        /// <summary>Sends a message to sTo (from FromAddress, else from sTo), copied to sCC; throws when it cannot be handed over.</summary>
        public void SendMessage(string sTo, string sSubject, string sBody, string sCC)
        {
            if (FromAddress.Length == 0) FromAddress = sTo;
            ToAddress = sTo;
            BCCAddress = sCC ?? "";
            Subject = sSubject;
            Body = sBody;
            if (!SendEmail())
                throw LastError;
        }

        public void Dispose() { }
    }
}
