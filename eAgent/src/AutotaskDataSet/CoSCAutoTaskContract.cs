/*
 * Looks up contracts on the web service by id and keeps each Entry in a static dictionary shared
 * by all callers, under a lock, until ClearContracts empties it. GetAutoTaskContract is the way
 * in: it calls Load only for ids not yet cached. Load returns an Entry whose fields stay at their
 * defaults when the query fails or finds nothing. Since that Entry is cached like any other, the
 * id is not queried again until the cache is cleared.
 */
using System.Collections.Generic;
using System.Text;

using net = eAgent.TaskEngine.net;

namespace AutotaskDataSet
{
    /// <summary>
    /// Caches contracts by id until ClearContracts is called. A contract's type is the service's number, which
    /// ContractType names.
    /// </summary>
    public class CoSCAutoTaskContract
    {
        #region ClassVariables

        /// <summary>
        /// Keys are long, while callers pass int ids, which widen on lookup and insert.
        /// </summary>
        private static Dictionary<long, Entry> _ATContracts = new Dictionary<long, Entry>();

        #endregion

        /// <summary>The contract types of the service (Contract.ContractType).</summary>
        public enum ContractType
        {
            /// <summary>
            /// Must match the service's numbers. Entry.ContractType holds the raw int, so
            /// comparisons need a cast: (int)ContractType.FixedPrice is 3.
            /// </summary>
            TimeAndMaterials = 1,
            FixedPrice = 3,
            BlockHours = 4,
            RetainerPrePaid = 6,
            Recurring = 7,
            PerTicket = 8
        }

        /// <summary>One contract as read from the service.</summary>
        public class Entry
        {
            public long ContractID;
            public string ContractName;
            public int ContractType;
        }

        #region Methods

        public static void ClearContracts()
        {
            if (_ATContracts.Count > 0)
            {
                lock (_ATContracts) _ATContracts.Clear();
            }
        }

        /// <summary>The cached contract, else read and cached (an id not found is cached empty).</summary>
        public static Entry GetAutoTaskContract(net.autotask.webservices5.ATWS atws, int iContractID)
        {
            // Load runs inside the lock, so a second caller for the same id waits and then gets
            // the cached Entry instead of querying again.
            lock (_ATContracts)
            {
                Entry oContract;
                if (!_ATContracts.TryGetValue(iContractID, out oContract))
                {
                    oContract = Load(atws, iContractID);
                    _ATContracts.Add(iContractID, oContract);
                }
                return oContract;
            }
        }

        private static Entry Load(net.autotask.webservices5.ATWS atws, int iContractID)
        {
            Entry oContract = new Entry();
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("<queryxml version=\"1.0\">");
            sbQuery.Append("<entity>Contract</entity>");
            sbQuery.Append("<query><field>id<expression op=\"equals\">" + iContractID.ToString() + "</expression></field></query>");
            sbQuery.Append("</queryxml>");
            net.autotask.webservices5.ATWSResponse atwr = atws.query(sbQuery.ToString());
            // On a failed query or no rows, ContractID stays 0, ContractName null and ContractType
            // 0.
            if (atwr.ReturnCode >= 0 && atwr.EntityResults != null && atwr.EntityResults.Length > 0)
            {
                net.autotask.webservices5.Contract atwsContract = (net.autotask.webservices5.Contract)atwr.EntityResults[0];
                oContract.ContractID = atwsContract.id;
                oContract.ContractName = atwsContract.ContractName == null ? string.Empty : (string)atwsContract.ContractName;
                // A missing type becomes 0, which is none of the ContractType values.
                oContract.ContractType = atwsContract.ContractType == null ? 0 : (int)atwsContract.ContractType;
            }
            return oContract;
        }

        #endregion
    }
}
