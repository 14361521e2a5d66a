/*
 * Reads an invoice's billing items from the web service into two static stores shared by every
 * instance. The list holds only the items of the most recent Load. The dictionary holds every item
 * read, by id, and outlives later loads until ClearAllBillingItems. Load pages through the items
 * and calls Fill only for ids not yet cached. Fill resolves the related contract, allocation code,
 * role, ticket and time entry through those classes' own caches, and leaves the technician,
 * equipment and labor fields at their defaults.
 */
using System.Collections.Generic;
using System.Text;

using DG.DB.Utils;

using net = eAgent.TaskEngine.net;

namespace AutotaskDataSet
{
    /// <summary>
    /// The billing items of one invoice (the list GetAllListBillingItems returns) and every billing item read so far,
    /// by id; each item brings in its allocation code, contract, role, ticket and time entry through their caches.
    /// </summary>
    public class CoSCAutoTaskBillingItem
    {
        #region ClassVariables

        /// <summary>
        /// Replaced on each Load, so a second Load discards the first invoice's list. Unlike the
        /// dictionary, it is not locked.
        /// </summary>
        private static List<CoSCAutoTaskBillingItem> _ATListBillingItems = new List<CoSCAutoTaskBillingItem>();
        /// <summary>
        /// Guarded by locking the dictionary itself.
        /// </summary>
        private static Dictionary<long, CoSCAutoTaskBillingItem> _ATBillingItems = new Dictionary<long, CoSCAutoTaskBillingItem>();

        #endregion

        #region Methods

        /// <summary>The billing items of the invoice the last Load read.</summary>
        public List<CoSCAutoTaskBillingItem> GetAllListBillingItems()
        {
            // Returns a copy, so callers can change the returned list without touching the store;
            // the items themselves are shared.
            return new List<CoSCAutoTaskBillingItem>(_ATListBillingItems);
        }

        public static void ClearAllListBillingItems()
        {
            // Empties only the invoice list. Cached items stay in the dictionary and are reused by
            // the next Load.
            if (_ATListBillingItems.Count > 0)
            {
                _ATListBillingItems.Clear();
            }
        }

        public static void ClearAllBillingItems()
        {
            if (_ATBillingItems.Count > 0)
            {
                // Clears under the same lock Load takes, so a clear cannot land in the middle of
                // an insert.
                lock (_ATBillingItems) _ATBillingItems.Clear();
            }
        }

        #endregion

        #region Properties

        public long BillingItemID;
        public string Description;
        public decimal Quantity;
        public double Rate;
        public double TotalAmount;
        public int ContractID;
        public CoSCAutoTaskContract.Entry Contract;
        public CoSCAutoTaskAllocation AllocationCode;
        public CoSCAutoTaskRole Role;
        public CoSCAutoTaskTicket Ticket;
        public int TimeEntryID;
        public CoSCAutoTaskTimeEntry TimeEntry;

        // Filled while the invoice is checked: the technician matched to the time entry's resource (-1: none),
        // the equipment matched to the ticket's installed product, and whether the item is labor.
        public int TechnicianID = -1;
        /// <summary>
        /// Stays Basic.IDNull until an equipment match is recorded.
        /// </summary>
        public int ItemEquipID = Basic.IDNull;
        public bool ItemHasEquipment = false;
        public bool ItemIsLaborRecord = false;

        #endregion

        #region Functions

        /// <summary>
        /// Reads the billing items of the invoice into the invoice list (in id order, 500 a page as the service
        /// answers) and into the cache.
        /// </summary>
        public void Load(net.autotask.webservices5.ATWS atws, int iInvoiceID)
        {
            // The highest id seen so far. Each page asks only for ids greater than this, so a page
            // never repeats an item from an earlier page.
            long iHighID = 0;
            bool bMoreRecords = true;
            // Cleared before reading, so if the service fails partway the list holds only part of
            // the invoice, or nothing.
            _ATListBillingItems.Clear();
            while (bMoreRecords)
            {
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Append("<queryxml version=\"1.0\">");
                sbQuery.Append("<entity>BillingItem</entity>");
                sbQuery.Append("<query>");
                sbQuery.Append("<condition><field>InvoiceID<expression op=\"equals\">" + iInvoiceID.ToString() + "</expression></field></condition>");
                // Example: after a page whose largest id is 1200, the next query asks for this
                // InvoiceID with id greater than 1200.
                sbQuery.Append("<condition operator=\"AND\"><field>id<expression op=\"greaterthan\">" + iHighID.ToString() + "</expression></field></condition>");
                sbQuery.Append("</query>");
                sbQuery.Append("</queryxml>");
                net.autotask.webservices5.ATWSResponse atwr = atws.query(sbQuery.ToString());
                // A negative return code or null results ends the loop without an error, keeping
                // the items already added.
                if (atwr.ReturnCode < 0 || atwr.EntityResults == null)
                    break;
                // A full page of 500 means more may follow, and a shorter page ends the loop. With
                // exactly 500 items, one more query runs and finds none.
                bMoreRecords = (atwr.EntityResults.Length == 500);
                foreach (net.autotask.webservices5.BillingItem atwsItem in atwr.EntityResults)
                {
                    // Tracks the maximum rather than the last item, so the order of results within
                    // a page does not matter.
                    if (atwsItem.id > iHighID)
                        iHighID = atwsItem.id;
                    CoSCAutoTaskBillingItem oItem;
                    // Lookup, Fill and insert happen under one lock, so two threads reading the
                    // same id cannot both add it.
                    lock (_ATBillingItems)
                    {
                        if (!_ATBillingItems.TryGetValue(atwsItem.id, out oItem))
                        {
                            oItem = new CoSCAutoTaskBillingItem();
                            oItem.Fill(atws, atwsItem);
                            _ATBillingItems.Add(atwsItem.id, oItem);
                        }
                    }
                    // A cached item is added as it is, without being read again. Changes on the
                    // service after the first read are not seen until ClearAllBillingItems.
                    _ATListBillingItems.Add(oItem);
                }
            }
        }

        private void Fill(net.autotask.webservices5.ATWS atws, net.autotask.webservices5.BillingItem atwsItem)
        {
            this.BillingItemID = atwsItem.id;
            // Null fields from the service become empty strings or zeros.
            this.Description = atwsItem.Description == null ? string.Empty : (string)atwsItem.Description;
            this.Quantity = atwsItem.Quantity == null ? 0m : (decimal)atwsItem.Quantity;
            // The boxed value is unboxed as decimal first, since unboxing needs its exact type,
            // and then converted to double.
            this.Rate = atwsItem.Rate == null ? 0.0d : (double)(decimal)atwsItem.Rate;
            this.TotalAmount = atwsItem.TotalAmount == null ? 0.0d : (double)(decimal)atwsItem.TotalAmount;
            this.ContractID = atwsItem.ContractID == null ? 0 : (int)atwsItem.ContractID;
            // An id of 0 means no contract, so no query is made; TimeEntryID 0 is handled the same
            // way below.
            this.Contract = this.ContractID == 0 ? null : CoSCAutoTaskContract.GetAutoTaskContract(atws, this.ContractID);
            // A null id from the service leaves the reference null. Allocation, role and ticket
            // keep no id field of their own.
            this.AllocationCode = atwsItem.AllocationCodeID == null ? null : CoSCAutoTaskAllocation.GetAutoTaskAllocation(atws, (int)atwsItem.AllocationCodeID);
            this.Role = atwsItem.RoleID == null ? null : CoSCAutoTaskRole.GetAutoTaskRole(atws, (int)atwsItem.RoleID);
            this.Ticket = atwsItem.TicketID == null ? null : CoSCAutoTaskTicket.GetAutoTaskTicket(atws, (int)atwsItem.TicketID);
            this.TimeEntryID = atwsItem.TimeEntryID == null ? 0 : (int)atwsItem.TimeEntryID;
            this.TimeEntry = this.TimeEntryID == 0 ? null : CoSCAutoTaskTimeEntry.GetAutoTaskTimeEntry(atws, this.TimeEntryID);
        }

        #endregion
    }
}
