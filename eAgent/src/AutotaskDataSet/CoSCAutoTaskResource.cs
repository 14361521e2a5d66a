/*
 * Caches resource records from the ATWS web service by resource ID in a static dictionary; once
 * cached, an ID is not queried again until ClearAllResources empties it. GetAutoTaskResource looks
 * up or loads entries under a lock on the dictionary. Load fills email, initials, internal cost
 * and location ID from the first query result, then resolves the location through
 * CoSCAutoTaskInternalLocation's own lookup.
 */
using System.Collections.Generic;
using System.Text;

using DG.DB.Utils;


using net = eAgent.TaskEngine.net;

namespace AutotaskDataSet
{
    public class CoSCAutoTaskResource
    {
        #region ClassVariables

        private static Dictionary<long, CoSCAutoTaskResource> _ATResources = new Dictionary<long, CoSCAutoTaskResource>();

        #endregion

        #region Methods

        public static void ClearAllResources()
        {
            if (_ATResources.Count > 0)
            {
                // Clearing drops only the dictionary entries; objects already handed out, such as
                // a time entry's Resource, keep their values.
                lock (_ATResources) _ATResources.Clear();
            }
        }

        #endregion

        #region Properties

        public string Email;
        public string Initials;
        public double InternalCost;
        public int LocationID;
        /// <summary>
        /// Null when the record has no location ID, because Load maps a missing ID to 0 and skips
        /// the lookup for 0.
        /// </summary>
        public CoSCAutoTaskInternalLocation Location;

        #endregion

        #region Functions

        public static CoSCAutoTaskResource GetAutoTaskResource(net.autotask.webservices5.ATWS atws, int iResourceID)
        {
            lock (_ATResources)
            {
                if (_ATResources.ContainsKey(iResourceID))
                {
                    return _ATResources[iResourceID];
                }
                else
                {
                    CoSCAutoTaskResource oATResource = new CoSCAutoTaskResource();
                    // Load, including its location lookup, runs inside this lock, so a second
                    // thread wanting any resource waits; an exception leaves the ID uncached.
                    oATResource.Load(atws, iResourceID);
                    _ATResources.Add(iResourceID, oATResource);
                    return oATResource;
                }

            }

        }

        public void Load(net.autotask.webservices5.ATWS atws, int iResourceID)
        {
            net.autotask.webservices5.ATWSResponse atwr = null;
            StringBuilder sbQuery = new StringBuilder();

            sbQuery.Append("<queryxml version=\"1.0\">");
            sbQuery.Append("<entity>Resource</entity>");
            sbQuery.Append("<query><field>id<expression op=\"equals\">" + iResourceID.ToString() + "</expression></field></query>");
            sbQuery.Append("</queryxml>");
            atwr = atws.query(sbQuery.ToString());

            // A negative return code or empty result leaves every field at its default: null
            // strings, zero cost and ID, and a null Location.
            if (atwr.ReturnCode >= 0 && atwr.EntityResults.Length > 0)
            {
                net.autotask.webservices5.Resource atwsResource = (net.autotask.webservices5.Resource)atwr.EntityResults[0];
                this.Email = atwsResource.Email == null ? string.Empty : (string)atwsResource.Email;
                this.Initials = atwsResource.Initials == null ? string.Empty : (string)atwsResource.Initials;
                this.InternalCost = atwsResource.InternalCost == null ? 0.0d : (double)(decimal)atwsResource.InternalCost;
                this.LocationID = atwsResource.LocationID == null ? 0 : (int)atwsResource.LocationID;
                this.Location = LocationID == 0 ? null : CoSCAutoTaskInternalLocation.GetAutoTaskInternalLocation(atws, this.LocationID);
            }
        }

        #endregion

    }

}
