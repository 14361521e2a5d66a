using System.Configuration;

namespace DG.Utils
{
    /// <summary>Mail settings of the programs, read from the settings (appSettings).</summary>
    public static class EmailUtils
    {
        /// <summary>
        /// SMTPServer, SMTPPort, SMTPUseSSL, SMTPUsername, SMTPPassword, SMTPFromAddress and
        /// SMTPPickupDirectory (messages written as files there instead of sent).
        /// </summary>
        public static void SetEmailerSettingsForEAuto(ref Emailer objMailer)
        {
            objMailer.SMTPServer = Setting("SMTPServer", "");
            int iPort;
            if (int.TryParse(Setting("SMTPPort", "25"), out iPort))
                objMailer.SMTPPort = iPort;
            objMailer.UseSSL = Setting("SMTPUseSSL", "0") == "1";
            objMailer.UserName = Setting("SMTPUsername", "");
            objMailer.Password = Setting("SMTPPassword", "");
            objMailer.FromAddress = Setting("SMTPFromAddress", "");
            string sPickup = Setting("SMTPPickupDirectory", "");
            if (sPickup.Length > 0)
            {
                sPickup = System.IO.Path.GetFullPath(sPickup);
                System.IO.Directory.CreateDirectory(sPickup);
            }
            objMailer.PickupDirectory = sPickup;
        }

        private static string Setting(string sKey, string sDefault)
        {
            string s = ConfigurationManager.AppSettings[sKey];
            return string.IsNullOrEmpty(s) ? sDefault : s;
        }
    }
}
