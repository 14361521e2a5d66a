using System.Text;

namespace DG.EA.BL
{
    /// <summary>
    /// A postal address as the screens hold it (a bill-to or a location): its lines and whether it follows its
    /// source record (SyncWithSource). StdAddress and StdAttnAddress are the lines as printed.
    /// </summary>
    public class CoAddress
    {
        public string Name = "";
        public string Attention = "";
        public string Street = "";
        public string City = "";
        public string State = "";
        public string Zip = "";
        public string Country = "";
        /// <summary>True while the address is the source's own (it changes when the source's does).</summary>
        public bool SyncWithSource = true;

        /// <summary>The street lines, then "City, State Zip", then the country; empty parts are left out.</summary>
        public string StdAddress
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                AppendLine(sb, Street);
                string sCityLine = (City ?? "").Trim();
                if ((State ?? "").Trim().Length > 0)
                {
                    sCityLine += (sCityLine.Length > 0 ? ", " : "") + State.Trim();
                }
                if ((Zip ?? "").Trim().Length > 0)
                {
                    sCityLine += (sCityLine.Length > 0 ? " " : "") + Zip.Trim();
                }
                AppendLine(sb, sCityLine);
                AppendLine(sb, Country);
                return sb.ToString();
            }
        }

        /// <summary>StdAddress under an "Attn:" line when there is an attention.</summary>
        public string StdAttnAddress
        {
            get
            {
                if ((Attention ?? "").Trim().Length == 0)
                {
                    return StdAddress;
                }
                string sAddress = StdAddress;
                return "Attn: " + Attention.Trim() + (sAddress.Length > 0 ? "\r\n" + sAddress : "");
            }
        }

        private static void AppendLine(StringBuilder sb, string sLine)
        {
            if (sLine == null || sLine.Trim().Length == 0)
            {
                return;
            }
            if (sb.Length > 0)
            {
                sb.Append("\r\n");
            }
            sb.Append(sLine.Trim());
        }
    }
}
