/*
 * Drives the fax classes and the meeting request through the file system: each test builds its
 * inputs in fresh folders under the temp path, calls the sender, then reads back the file it left.
 * NewFolder gives each test its own uniquely named folder, so tests never share batch or job
 * files. For senders that leave jobs in an outbox under the temp folder, Queued picks the one job
 * whose text holds a subject the test tagged with a GUID, so other jobs already in that outbox are
 * ignored. Carriage returns are stripped before matching where the job text is compared line by
 * line.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace FaxUtils.Tests
{
    /// <summary>The ways eAgent's tasks send a fax (018 FaxUtils over 013 comlayer), and comlayer's Outlook meeting request.</summary>
    public class FaxTests
    {
        /// <summary>
        /// Appends a GUID to sName so that each call yields a new, empty folder.
        /// </summary>
        private static string NewFolder(string sName)
        {
            string s = Path.Combine(Path.GetTempPath(), sName + "_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s);
            return s;
        }

        /// <summary>The file in a stand-in's outbox (under the temp folder) whose text holds sMark.</summary>
        private static string Queued(string sOutbox, string sPattern, string sMark)
        {
            // Single throws unless exactly one file matching sPattern holds sMark, so both a
            // missing job and two jobs with the same mark fail the test.
            return Directory.GetFiles(Path.Combine(Path.GetTempPath(), sOutbox), sPattern).Select(File.ReadAllText).Single(s => s.Contains(sMark));
        }

        [Fact]
        public void VSIFax_appends_each_fax_to_the_days_batch_file()
        {
            string sDir = NewFolder("vsi");
            File.WriteAllText(Path.Combine(sDir, "a.html"), "<p>a</p>");
            File.WriteAllText(Path.Combine(sDir, "b.html"), "<p>b</p>");
            VSIFax oFax = new VSIFax { VSIPath = NewFolder("vsiout") };

            // Must run before sending; afterwards VSIBatFile holds the name of the day's batch
            // file checked below.
            oFax.SetUpVSIFiles();
            // An empty string means success. Punctuation and spaces are stripped from the number,
            // so (555) 123-4567 becomes tfn=5551234567.
            Assert.Equal("", oFax.SendVSIFax(Path.Combine(sDir, "a.html"), "(555) 123-4567"));
            Assert.Equal("", oFax.SendVSIFax(Path.Combine(sDir, "b.html"), "555/765-4321"));

            // The name is 1_ plus today's date as MM-dd-yyyy plus _eAgentFaxes.bat, e.g.
            // 1_04-01-2026_eAgentFaxes.bat.
            Assert.Equal("1_" + DateTime.Now.ToString("MM-dd-yyyy") + "_eAgentFaxes.bat", oFax.VSIBatFile);
            // The first fax adds the @+COMMON header; each fax then adds its tfn and fll lines and
            // an @+END, all in the same file, and fll holds only the file name.
            Assert.Equal("@+COMMON\r\ntfn=5551234567\r\nfll=a.html\r\n@+END\r\ntfn=5557654321\r\nfll=b.html\r\n@+END\r\n",
                File.ReadAllText(oFax.VSIPath + oFax.VSIBatFile));
            // The document itself is copied into VSIPath next to the batch file.
            Assert.Equal("<p>b</p>", File.ReadAllText(oFax.VSIPath + "b.html"));
        }

        [Fact]
        public void GoldFax_writes_the_job_file_and_publishes_it_under_the_FM_extension()
        {
            string sDir = NewFolder("gold");
            // Only the .pdf exists; the send below is given the same name ending in .tmp, and the
            // job names the .pdf.
            File.WriteAllText(Path.Combine(sDir, "1_5551234567.pdf"), "%PDF-1.4");
            GoldFax oFax = new GoldFax { GoldFaxPath = NewFolder("goldout"), GoldFaxFMPath = NewFolder("goldfm"), GoldFaxFMExt = "fm" };

            oFax.SetUpGoldFaxFiles();
            // The working job path is taken before sending so the test can show it is gone after
            // the move.
            string sTemp = oFax.GoldFaxFMPath + oFax.GoldFaxFMFile;
            Assert.Equal("", oFax.SendGoldFax(Path.Combine(sDir, "1_5551234567.tmp"), "555-123-4567"));
            // Moves the working job to the dated name with GoldFaxFMExt, e.g.
            // 1_04-01-2026_eAgentFax.fm.
            oFax.MoveGoldFaxFileToFM();

            Assert.False(File.Exists(sTemp));
            // The job holds a DIAL line with the digits only, an ATTACHMENT line giving the pdf's
            // path under GoldFaxPath, then form-feed separators.
            Assert.Equal("@>>DIAL=|5551234567|\r\n@>>ATTACHMENT=|" + oFax.GoldFaxPath + "1_5551234567.pdf|\r\n\f\r\n\f",
                File.ReadAllText(oFax.GoldFaxFMPath + "1_" + DateTime.Now.ToString("MM-dd-yyyy") + "_eAgentFax.fm"));
            // The pdf is copied into GoldFaxPath unchanged.
            Assert.Equal("%PDF-1.4", File.ReadAllText(oFax.GoldFaxPath + "1_5551234567.pdf"));
        }

        [Fact]
        public void MSFax_submits_the_document_to_the_fax_server()
        {
            string sDoc = Path.Combine(NewFolder("msfax"), "invoice.doc");
            File.WriteAllText(sDoc, "invoice 1001");
            string sSubject = "Invoice " + Guid.NewGuid().ToString("N");
            MSFax oFax = new MSFax { Subject = sSubject, Message = "Please pay", CoverPage = "No Cover Page", CompanyNameText = "EA Co" };

            // The arguments are the document path, a title, the number and the recipient name; the
            // number is reduced to digits in the job.
            Assert.Equal("", oFax.SendMSFax(sDoc, "Invoice 1001", "(555) 123-4567", "Accounts"));

            string sJob = Queued(Path.Combine("FaxServer", "Outbox"), "*.fax.txt", sSubject);
            // Carriage returns are removed so each check holds with either line ending.
            Assert.Contains("FaxNumber=5551234567\n", sJob.Replace("\r", ""));
            Assert.Contains("RecipientName=Accounts\n", sJob.Replace("\r", ""));
            // The cover page choice "No Cover Page" is written as fcptNONE.
            Assert.Contains("CoverPageType=fcptNONE\n", sJob.Replace("\r", ""));
            Assert.Contains("SenderCompany=EA Co\n", sJob.Replace("\r", ""));
        }

        [Fact]
        public void WinFax_sends_the_document_with_its_message_and_cover_page()
        {
            string sDoc = Path.Combine(NewFolder("winfax"), "report.txt");
            File.WriteAllText(sDoc, "report");
            string sSubject = "Test Fax " + Guid.NewGuid().ToString("N");
            WinFax oFax = new WinFax { Subject = sSubject, Message = "Test Fax", CoverPage = "Standard", Attn = "Jo", CustomerName = "Acme" };

            // The spaced number 555 123 4567 is split into AreaCode 555 and FaxNumber 1234567.
            Assert.Equal("", oFax.SendWinFax(sDoc, "555 123 4567"));

            string sJob = Queued(Path.Combine("WinFax", "Outbox"), "*.wfx.txt", sSubject).Replace("\r", "");
            // Attn and CustomerName become the To and Company lines, directly followed by the two
            // number lines in this order.
            Assert.Contains("To=Jo\nCompany=Acme\nAreaCode=555\nFaxNumber=1234567\n", sJob);
            Assert.Contains("CoverPage=Standard\n", sJob);
            Assert.Contains("Message=Test Fax\n", sJob);
        }

        [Fact]
        public void WinFax_with_HTML_attachment_prints_it_to_the_named_fax_image_and_sends_that()
        {
            string sDoc = Path.Combine(NewFolder("winfaxhtml"), "1_5551234567.html");
            File.WriteAllText(sDoc, "<table>meters</table>");
            string sSubject = "Meter Reading Request " + Guid.NewGuid().ToString("N");
            string sOutbox = Path.Combine(Path.GetTempPath(), "WinFax", "Outbox");
            WinFax oFax = new WinFax { Subject = sSubject, Message = "Meter readings are due." };

            // The arguments are the HTML file, the number, the fax image name and a folder name;
            // the job's Attachment line names the file sent, relative to the outbox.
            Assert.Equal("", oFax.SendWinFaxWithHTMLAttachment(sDoc, "5551234567", "1_5551234567_eAgentFax", "WinFax"));

            string sJob = Queued(Path.Combine("WinFax", "Outbox"), "*.wfx.txt", sSubject).Replace("\r", "");
            // Substring(11) drops the 11-character "Attachment=" prefix.
            string sAttached = sJob.Split('\n').Single(l => l.StartsWith("Attachment=")).Substring(11);
            Assert.Equal("<table>meters</table>", File.ReadAllText(Path.Combine(sOutbox, sAttached)));
            // A copy named after the fax image name, with the .html extension, is also left in the
            // outbox.
            Assert.True(File.Exists(Path.Combine(sOutbox, "1_5551234567_eAgentFax.html")));
        }

        [Fact]
        public void WinFax_cover_pages_are_listed_by_name()
        {
            // Cover pages are read from WinFax\CoverPages under the temp folder, and GetCoverPages
            // lists each .cvp file by name without its extension.
            string sDir = Path.Combine(Path.GetTempPath(), "WinFax", "CoverPages");
            Directory.CreateDirectory(sDir);
            File.WriteAllText(Path.Combine(sDir, "Standard.cvp"), "");
            File.WriteAllText(Path.Combine(sDir, "Urgent.cvp"), "");

            Assert.Contains("Urgent", new WinFax().GetCoverPages());
            Assert.Contains("Standard", new WinFax().GetCoverPages());
        }

        [Fact]
        public void SetupOutlookMeeting_sends_a_meeting_request_to_every_required_attendee()
        {
            string sSubject = "Service review " + Guid.NewGuid().ToString("N");

            // A 09:30 start plus 45 minutes gives DTEND 10:15; the attendee string is split at ';'
            // and the empty entry between ";;" yields no attendee.
            new comlayer.OutLook().SetupOutlookMeeting(sSubject, "Room 2", new DateTime(2026, 4, 1, 9, 30, 0), 45, "ann@example.com;;bob@example.com");

            string sIcs = Queued(Path.Combine("Outlook", "Outbox"), "*.ics", sSubject);
            Assert.Contains("METHOD:REQUEST\r\n", sIcs);
            // Times are written as yyyyMMddTHHmmss with no zone suffix.
            Assert.Contains("DTSTART:20260401T093000\r\nDTEND:20260401T101500\r\n", sIcs);
            Assert.Contains("LOCATION:Room 2\r\n", sIcs);
            // Each required attendee gets an ATTENDEE line with ROLE=REQ-PARTICIPANT; the address
            // after "mailto:" is read back in order.
            Assert.Equal(new[] { "ann@example.com", "bob@example.com" },
                sIcs.Split(new[] { "\r\n" }, StringSplitOptions.None).Where(l => l.StartsWith("ATTENDEE;ROLE=REQ-PARTICIPANT")).Select(l => l.Substring(l.IndexOf("mailto:") + 7)).ToArray());
        }
    }
}
