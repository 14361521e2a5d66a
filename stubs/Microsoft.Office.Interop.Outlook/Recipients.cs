// Stand-in for Outlook's Recipients and Recipient (Outlook by COM).
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Recipients
    {
        internal readonly List<Recipient> Items = new List<Recipient>();

        public Recipient Add(string Name)
        {
            Recipient r = new Recipient(Name);
            Items.Add(r);
            return r;
        }
    }

    public class Recipient
    {
        /// <summary>
        /// Address is the given name; Outlook resolves names to addresses.
        /// </summary>
        internal Recipient(string sAddress) { Address = sAddress; Type = (int)OlMeetingRecipientType.olRequired; }

        public string Address { get; private set; }
        public int Type { get; set; }
    }
}
