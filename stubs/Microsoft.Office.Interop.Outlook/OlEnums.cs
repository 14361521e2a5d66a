// Stand-in for the Outlook enums the code uses (values as in Outlook's type library).
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1 }
    public enum OlMeetingStatus { olNonMeeting = 0, olMeeting = 1 }
    public enum OlMeetingRecipientType { olOrganizer = 0, olRequired = 1, olOptional = 2, olResource = 3 }
}
