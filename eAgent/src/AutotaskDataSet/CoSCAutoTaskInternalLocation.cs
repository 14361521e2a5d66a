/*
 * Looks up internal locations on the web service by id and keeps them in a static dictionary
 * shared by all callers, under a lock, until ClearAllLocations. Only TimeHourAdjustment is read.
 * GetAutoTaskInternalLocation creates, loads and caches each location on its first request and
 * returns the cached object afterwards.
 */
using System.Collections.Generic;
using System.Text;

using net = eAgent.TaskEngine.net;

namespace AutotaskDataSet
{
    /// <summary>
    /// Caches the offices of the staff (internal locations) by id, with the hours their times are moved by.
    /// </summary>
    public class CoSCAutoTaskInternalLocation
    {
        #region ClassVariables

        private static Dictionary<long, CoSCAutoTaskInternalLocation> _ATLocations = new Dictionary<long, CoSCAutoTaskInternalLocation>();

        #endregion

        #region Methods

        public static void ClearAllLocations()
        {
            if (_ATLocations.Count > 0)
            {
                lock (_ATLocations) _ATLocations.Clear();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hours as a double. It stays 0 when the service gives no value or the lookup fails.
        /// </summary>
        public double TimeHourAdjustment;

        #endregion

        #region Functions

        /// <summary>The cached location, else read and cached (an id not found is cached with no adjustment).</summary>
        public static CoSCAutoTaskInternalLocation GetAutoTaskInternalLocation(net.autotask.webservices5.ATWS atws, int iLocationID)
        {
            // Load runs inside this lock, so a second caller for the same id waits and then
            // receives the cached object.
            lock (_ATLocations)
            {
                CoSCAutoTaskInternalLocation oLocation;
                if (!_ATLocations.TryGetValue(iLocationID, out oLocation))
                {
                    oLocation = new CoSCAutoTaskInternalLocation();
                    // The location is cached even when Load finds nothing.
                    oLocation.Load(atws, iLocationID);
                    _ATLocations.Add(iLocationID, oLocation);
                }
                return oLocation;
            }
        }

        /// <summary>
        /// Public, like the other loaders. A failed query leaves TimeHourAdjustment unchanged.
        /// </summary>
        public void Load(net.autotask.webservices5.ATWS atws, int iLocationID)
        {
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("<queryxml version=\"1.0\">");
            sbQuery.Append("<entity>InternalLocation</entity>");
            sbQuery.Append("<query><field>id<expression op=\"equals\">" + iLocationID.ToString() + "</expression></field></query>");
            sbQuery.Append("</queryxml>");
            net.autotask.webservices5.ATWSResponse atwr = atws.query(sbQuery.ToString());
            // The result counts only with a non-negative code and at least one entity; only the
            // first entity is read.
            if (atwr.ReturnCode >= 0 && atwr.EntityResults != null && atwr.EntityResults.Length > 0)
            {
                net.autotask.webservices5.InternalLocation atwsLocation = (net.autotask.webservices5.InternalLocation)atwr.EntityResults[0];
                // The boxed value is unboxed as decimal first, since unboxing needs its exact
                // type, and then converted to double.
                this.TimeHourAdjustment = atwsLocation.TimeHourAdjustment == null ? 0.0d : (double)(decimal)atwsLocation.TimeHourAdjustment;
            }
        }

        #endregion
    }
}
