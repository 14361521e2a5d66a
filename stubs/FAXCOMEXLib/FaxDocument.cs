// Stand-in for FAXCOMEXLib.FaxDocument / FaxDocumentClass (and its FaxRecipients, FaxSender) of the
// Windows Fax Service COM library. ConnectedSubmit queues the fax as files in the server's outbox:
// the body document copied as <jobid><ext> and the job description as <jobid>.fax.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace FAXCOMEXLib
{
    /// <summary>
    /// A fax document whose ConnectedSubmit, given a FaxServerClass with an outbox folder, checks
    /// the body file and the recipients, then for each recipient writes a copy of the body and a
    /// key=value job description into the outbox, and returns the generated job ids as a string
    /// array.
    /// </summary>
    public interface FaxDocument
    {
        string Body { get; set; }
        string DocumentName { get; set; }
        FAX_PRIORITY_TYPE_ENUM Priority { get; set; }
        FaxRecipients Recipients { get; }
        bool AttachFaxToReceipt { get; set; }
        FAX_COVERPAGE_TYPE_ENUM CoverPageType { get; set; }
        string CoverPage { get; set; }
        string Note { get; set; }
        FAX_RECEIPT_TYPE_ENUM ReceiptType { get; set; }
        FAX_SCHEDULE_TYPE_ENUM ScheduleType { get; set; }
        string Subject { get; set; }
        FaxSender Sender { get; }
        object ConnectedSubmit(FaxServer pFaxServer);
    }

    public class FaxDocumentClass : FaxDocument
    {
        private readonly FaxRecipients m_oRecipients = new FaxRecipients();
        private readonly FaxSender m_oSender = new FaxSender();

        public string Body { get; set; }
        public string DocumentName { get; set; }
        public FAX_PRIORITY_TYPE_ENUM Priority { get; set; }
        public FaxRecipients Recipients { get { return m_oRecipients; } }
        public bool AttachFaxToReceipt { get; set; }
        public FAX_COVERPAGE_TYPE_ENUM CoverPageType { get; set; }
        public string CoverPage { get; set; }
        public string Note { get; set; }
        public FAX_RECEIPT_TYPE_ENUM ReceiptType { get; set; }
        public FAX_SCHEDULE_TYPE_ENUM ScheduleType { get; set; }
        public string Subject { get; set; }
        public FaxSender Sender { get { return m_oSender; } }

        /// <summary>Queues one job per recipient; gives the job ids.</summary>
        public object ConnectedSubmit(FaxServer pFaxServer)
        {
            FaxServerClass oServer = pFaxServer as FaxServerClass;
            if (oServer == null || oServer.OutboxPath == null)
                throw new COMException("The fax server is not connected.", unchecked((int)0x80070102));
            if (string.IsNullOrEmpty(Body) || !File.Exists(Body))
                throw new COMException("The system cannot find the file specified.", unchecked((int)0x80070002));
            if (m_oRecipients.Count == 0)
                throw new COMException("The fax document has no recipients.", unchecked((int)0x80070057));

            List<string> lstJobs = new List<string>();
            foreach (string[] aRecipient in m_oRecipients.Items)
            {
                string sJob = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + (lstJobs.Count + 1);
                File.Copy(Body, Path.Combine(oServer.OutboxPath, sJob + Path.GetExtension(Body)), true);
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("FaxNumber=" + aRecipient[0]);
                sb.AppendLine("RecipientName=" + aRecipient[1]);
                sb.AppendLine("Document=" + DocumentName);
                sb.AppendLine("Body=" + sJob + Path.GetExtension(Body));
                sb.AppendLine("Priority=" + Priority);
                sb.AppendLine("CoverPageType=" + CoverPageType);
                sb.AppendLine("CoverPage=" + (CoverPageType == FAX_COVERPAGE_TYPE_ENUM.fcptNONE ? "" : CoverPage));
                sb.AppendLine("Subject=" + Subject);
                sb.AppendLine("Note=" + Note);
                sb.AppendLine("SenderName=" + m_oSender.Name);
                sb.AppendLine("SenderCompany=" + m_oSender.Company);
                sb.AppendLine("ReceiptType=" + ReceiptType);
                sb.AppendLine("AttachFaxToReceipt=" + AttachFaxToReceipt);
                sb.AppendLine("Schedule=" + ScheduleType);
                File.WriteAllText(Path.Combine(oServer.OutboxPath, sJob + ".fax.txt"), sb.ToString());
                lstJobs.Add(sJob);
            }
            return lstJobs.ToArray();
        }
    }

    public class FaxRecipients
    {
        internal readonly List<string[]> Items = new List<string[]>();

        public int Count { get { return Items.Count; } }

        /// <summary>
        /// Returns the new recipient count, whereas the library's Add returns the FaxRecipient
        /// object.
        /// </summary>
        public object Add(string bstrFaxNumber, string bstrRecipientName)
        {
            if (string.IsNullOrEmpty(bstrFaxNumber))
                throw new COMException("The recipient has no fax number.", unchecked((int)0x80070057));
            Items.Add(new[] { bstrFaxNumber, bstrRecipientName ?? "" });
            return Items.Count;
        }
    }

    public class FaxSender
    {
        public string Name { get; set; }
        public string Company { get; set; }
    }
}
