// Stand-in for Outlook's _AppointmentItem / AppointmentItem (Outlook by COM). Send writes the
// meeting request as an iCalendar REQUEST (<outbox>/<uid>.ics).
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _AppointmentItem
    {
        OlMeetingStatus MeetingStatus { get; set; }
        string Subject { get; set; }
        string Location { get; set; }
        DateTime Start { get; set; }
        int Duration { get; set; }
        Recipients Recipients { get; }
        void Send();
    }

    public interface AppointmentItem : _AppointmentItem
    {
    }

    internal class AppointmentItemClass : AppointmentItem
    {
        private readonly Recipients m_oRecipients = new Recipients();

        public OlMeetingStatus MeetingStatus { get; set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public int Duration { get; set; }
        public Recipients Recipients { get { return m_oRecipients; } }

        /// <summary>
        /// Nothing reaches the recipients in this stub, unlike Outlook, where Send transmits the
        /// meeting request to them by mail.
        /// </summary>
        public void Send()
        {
            if (MeetingStatus != OlMeetingStatus.olMeeting || m_oRecipients.Items.Count == 0)
                throw new InvalidOperationException("Only a meeting with recipients can be sent.");
            string sUid = Guid.NewGuid().ToString("N");
            StringBuilder sb = new StringBuilder();
            sb.Append("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Outlook stand-in//EN\r\nMETHOD:REQUEST\r\nBEGIN:VEVENT\r\n");
            sb.Append("UID:" + sUid + "\r\n");
            sb.Append("DTSTAMP:" + DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n");
            sb.Append("DTSTART:" + Start.ToString("yyyyMMdd'T'HHmmss") + "\r\n");
            sb.Append("DTEND:" + Start.AddMinutes(Duration).ToString("yyyyMMdd'T'HHmmss") + "\r\n");
            sb.Append("SUMMARY:" + Subject + "\r\n");
            sb.Append("LOCATION:" + Location + "\r\n");
            foreach (Recipient r in m_oRecipients.Items)
            {
                string sRole = r.Type == (int)OlMeetingRecipientType.olOptional ? "OPT-PARTICIPANT"
                    : r.Type == (int)OlMeetingRecipientType.olRequired ? "REQ-PARTICIPANT" : "NON-PARTICIPANT";
                sb.Append("ATTENDEE;ROLE=" + sRole + ";RSVP=TRUE:mailto:" + r.Address + "\r\n");
            }
            sb.Append("END:VEVENT\r\nEND:VCALENDAR\r\n");
            File.WriteAllText(Path.Combine(Application.Outbox, sUid + ".ics"), sb.ToString());
        }
    }
}
