/*
 * Caches ticket records from the ATWS web service in a static dictionary keyed by ticket ID and
 * shared across the process. GetAutoTaskTicket returns a cached ticket, or creates one and lets
 * Load query the service to fill the description, number, title and installed product. It then
 * stores the ticket, all while holding the dictionary's lock. ClearAllTickets empties the cache so
 * tickets are queried again.
 */
using System.Collections.Generic;
using System.Text;

using DG.DB.Utils;


using net = eAgent.TaskEngine.net;


namespace AutotaskDataSet
{
    public class CoSCAutoTaskTicket
    {
        #region ClassVariables

        private static Dictionary<long, CoSCAutoTaskTicket> _ATTickets = new Dictionary<long, CoSCAutoTaskTicket>();

        #endregion

        #region Methods

        /// <summary>
        /// Hands out the shared dictionary itself, not a snapshot, so its contents follow later
        /// loads and clears.
        /// </summary>
        public Dictionary<long, CoSCAutoTaskTicket> GetAllTickets()
        {
            return _ATTickets;
        }

        public static void ClearAllTickets()
        {
            if (_ATTickets.Count > 0)
            {
                lock (_ATTickets) _ATTickets.Clear();
            }
        }

        #endregion

        #region Properties

        public string Description;
        /// <summary>
        /// Null when the ticket has no installed product ID; otherwise the object from
        /// CoSCAutoTaskInstalledProduct's own lookup.
        /// </summary>
        public CoSCAutoTaskInstalledProduct InstalledProduct;
        public string TicketNumber;
        public string Title;

        #endregion

        #region Functions

        public static CoSCAutoTaskTicket GetAutoTaskTicket(net.autotask.webservices5.ATWS atws, int iTicketID)
        {
            lock (_ATTickets)
            {
                if (_ATTickets.ContainsKey(iTicketID))
                {
                    return _ATTickets[iTicketID];
                }
                else
                {
                    CoSCAutoTaskTicket oATTicket = new CoSCAutoTaskTicket();
                    // Load runs under the lock, including the installed-product lookup; if it
                    // throws, the ID is not added and the next call retries.
                    oATTicket.Load(atws, iTicketID);
                    _ATTickets.Add(iTicketID, oATTicket);
                    return oATTicket;
                }

            }

        }

        public void Load(net.autotask.webservices5.ATWS atws, int iTicketID)
        {
            net.autotask.webservices5.ATWSResponse atwr = null;
            StringBuilder sbQuery = new StringBuilder();

            sbQuery.Append("<queryxml version=\"1.0\">");
            sbQuery.Append("<entity>Ticket</entity>");
            sbQuery.Append("<query><field>id<expression op=\"equals\">" + iTicketID.ToString() + "</expression></field></query>");
            sbQuery.Append("</queryxml>");
            atwr = atws.query(sbQuery.ToString());

            // On a negative return code or no match, every field stays null and the empty ticket
            // is still cached.
            if (atwr.ReturnCode >= 0 && atwr.EntityResults.Length > 0)
            {
                net.autotask.webservices5.Ticket atwsTicket = (net.autotask.webservices5.Ticket)atwr.EntityResults[0];
                this.Description = atwsTicket.Description == null ? string.Empty : (string)atwsTicket.Description;
                this.InstalledProduct = atwsTicket.InstalledProductID == null ? null : CoSCAutoTaskInstalledProduct.GetAutoTaskInstalledProduct(atws, (int)atwsTicket.InstalledProductID);
                this.TicketNumber = atwsTicket.TicketNumber == null ? string.Empty : (string)atwsTicket.TicketNumber;
                this.Title = atwsTicket.Title == null ? string.Empty : (string)atwsTicket.Title;
            }

        }

        #endregion


    }

}
