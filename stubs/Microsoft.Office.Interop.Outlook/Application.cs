// Stand-in for Microsoft.Office.Interop.Outlook.Application (Outlook by COM).
// Sent items go to an outbox folder: appSetting "OutlookOutbox", or <temp>/Outlook/Outbox.
// Only the members the code calls are present.
using System;
using System.Configuration;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
        internal static string Outbox
        {
            get
            {
                string s = ConfigurationManager.AppSettings["OutlookOutbox"];
                if (string.IsNullOrEmpty(s)) s = Path.Combine(Path.GetTempPath(), "Outlook", "Outbox");
                Directory.CreateDirectory(s);
                return s;
            }
        }

        public object CreateItem(OlItemType ItemType)
        {
            if (ItemType != OlItemType.olAppointmentItem)
                throw new NotSupportedException("This Outlook stand-in creates appointment items only.");
            return new AppointmentItemClass();
        }
    }
}
