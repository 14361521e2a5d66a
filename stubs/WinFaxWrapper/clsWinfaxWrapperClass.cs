// Stand-in for WinFaxWrapper.clsWinfaxWrapperClass, the COM wrapper around WinFax Pro.
// WinFax's folders are settings: appSetting "WinFaxCoverPageDir" (cover pages, *.cvp files) and
// "WinFaxOutbox" (queued faxes); both default to folders under <temp>/WinFax.
// Only the members the code calls are present.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace WinFaxWrapper
{
    public class clsWinfaxWrapperClass
    {
        private const string DELIMITER = "|";

        private static string Folder(string sSetting, string sDefault)
        {
            string s = ConfigurationManager.AppSettings[sSetting];
            if (string.IsNullOrEmpty(s)) s = Path.Combine(Path.GetTempPath(), "WinFax", sDefault);
            Directory.CreateDirectory(s);
            return s;
        }

        /// <summary>The names of the cover pages in WinFax's cover page folder, joined by the delimiter.</summary>
        public string GetCoverPages()
        {
            return string.Join(DELIMITER, Directory.GetFiles(Folder("WinFaxCoverPageDir", "CoverPages"), "*.cvp")
                .Select(Path.GetFileNameWithoutExtension).OrderBy(x => x));
        }

        public string GetCoverPageListDelimiter()
        {
            return DELIMITER;
        }

        /// <summary>
        /// Prints a document through the WinFax printer driver into a fax image named sImageName
        /// in the outbox; gives the image's path.
        /// </summary>
        public string PrintToFaxImage(string sFileName, string sImageName, string sPrinter)
        {
            if (!File.Exists(sFileName))
                throw new COMException("The document to print was not found: " + sFileName, unchecked((int)0x80070002));
            if (string.IsNullOrEmpty(sPrinter))
                throw new COMException("No WinFax printer was given.", unchecked((int)0x80070709));
            string sImage = Path.Combine(Folder("WinFaxOutbox", "Outbox"), sImageName + Path.GetExtension(sFileName));
            File.Copy(sFileName, sImage, true);
            return sImage;
        }

        /// <summary>
        /// Queues a fax in the WinFax outbox as a job file (and a copy of the attachment, if any);
        /// gives the job's name.
        /// </summary>
        public string SendFax(string sRecipient, string sCompany, string sAreaCode, string sFaxNumber, string sSubject, string sMessage, string sCoverPage, string sAttachment)
        {
            if (string.IsNullOrEmpty(sFaxNumber))
                throw new COMException("The recipient has no fax number.", unchecked((int)0x80070057));
            string sOutbox = Folder("WinFaxOutbox", "Outbox");
            string sJob = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + sAreaCode + sFaxNumber;
            string sAttached = "";
            if (!string.IsNullOrEmpty(sAttachment))
            {
                if (!File.Exists(sAttachment))
                    throw new COMException("The attachment was not found: " + sAttachment, unchecked((int)0x80070002));
                sAttached = sJob + Path.GetExtension(sAttachment);
                File.Copy(sAttachment, Path.Combine(sOutbox, sAttached), true);
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("To=" + sRecipient);
            sb.AppendLine("Company=" + sCompany);
            sb.AppendLine("AreaCode=" + sAreaCode);
            sb.AppendLine("FaxNumber=" + sFaxNumber);
            sb.AppendLine("Subject=" + sSubject);
            sb.AppendLine("CoverPage=" + sCoverPage);
            sb.AppendLine("Attachment=" + sAttached);
            sb.AppendLine("Message=" + sMessage);
            File.WriteAllText(Path.Combine(sOutbox, sJob + ".wfx.txt"), sb.ToString());
            return sJob;
        }
    }
}
