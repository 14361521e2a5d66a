/*
 * Caches time entries from the ATWS web service by entry ID and turns their fields into plain
 * values, using 0 and empty strings for missing numbers and text. GetAutoTaskTimeEntry returns a
 * cached entry, or has Load query the service while a lock on the dictionary is held. Load
 * resolves the entry's resource and role through their own cached lookups. It then shifts the
 * start, end and last-modified times by the resource location's hour adjustment. Entries stay
 * cached, already shifted, until ClearAllTimeEntries runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.DB.Utils;

using net = eAgent.TaskEngine.net;

namespace AutotaskDataSet
{
    public class CoSCAutoTaskTimeEntry
    {
        #region ClassVariables

        private static Dictionary<long, CoSCAutoTaskTimeEntry> _ATTimeEntries = new Dictionary<long, CoSCAutoTaskTimeEntry>();

        #endregion

        #region Methods


        public static void ClearAllTimeEntries()
        {
            if (_ATTimeEntries.Count > 0)
            {
                lock (_ATTimeEntries) _ATTimeEntries.Clear();
            }
        }

        /// <summary>
        /// Number of entries cached since the last clear.
        /// </summary>
        public static int GetTimeEntriesCount()
        {
            return _ATTimeEntries.Count;
        }

        #endregion

        #region Properties


        public DateTime DateWorked;
        public DateTime EndDateTime;
        public double HoursToBill;
        public double HoursWorked;
        public string InternalNotes;
        public DateTime LastModifiedDateTime;
        /// <summary>
        /// Shared object from CoSCAutoTaskResource's cache; its Location decides whether the times
        /// below are shifted.
        /// </summary>
        public CoSCAutoTaskResource Resource;
        public int ResourceID;
        /// <summary>
        /// Null when the entry has no role ID; otherwise set from CoSCAutoTaskRole's cache.
        /// </summary>
        public CoSCAutoTaskRole Role;
        public int RoleID;
        public DateTime StartDateTime;
        public string SummaryNotes;

        #endregion

        #region Functions

        public static CoSCAutoTaskTimeEntry GetAutoTaskTimeEntry(net.autotask.webservices5.ATWS atws, int iTimeEntryID)
        {
            lock (_ATTimeEntries)
            {
                if (_ATTimeEntries.ContainsKey(iTimeEntryID))
                {
                    return _ATTimeEntries[iTimeEntryID];
                }
                else
                {
                    CoSCAutoTaskTimeEntry oATTE = new CoSCAutoTaskTimeEntry();
                    // While this lock is held, Load takes the resource and role cache locks, so
                    // the lock order here is time entries, then resources or roles; an exception
                    // leaves the ID uncached.
                    oATTE.Load(atws, iTimeEntryID);
                    _ATTimeEntries.Add(iTimeEntryID, oATTE);
                    return oATTE;
                }

            }

        }

        public void Load(net.autotask.webservices5.ATWS atws, int iTimeEntryID)
        {
            net.autotask.webservices5.ATWSResponse atwr = null;
            System.Text.StringBuilder sbQuery = new System.Text.StringBuilder();

            sbQuery.Append("<queryxml version=\"1.0\">");
            sbQuery.Append("<entity>TimeEntry</entity>");
            sbQuery.Append("<query><field>id<expression op=\"equals\">" + iTimeEntryID.ToString() + "</expression></field></query>");
            sbQuery.Append("</queryxml>");
            atwr = atws.query(sbQuery.ToString());
            // If the return code is negative or nothing matches, fields keep their type defaults
            // (null strings and references, zero numbers, default dates) instead of the
            // placeholders used below.
            if (atwr.ReturnCode >= 0 && atwr.EntityResults.Length > 0)
            {
                net.autotask.webservices5.TimeEntry atwsTimeEntry = (net.autotask.webservices5.TimeEntry)atwr.EntityResults[0];
                // Missing dates become Basic.DateNull. That placeholder value is never shifted,
                // even if the resource has a location.
                this.DateWorked = atwsTimeEntry.DateWorked == null ? DG.DB.Utils.Basic.DateNull : (DateTime)atwsTimeEntry.DateWorked;
                this.EndDateTime = atwsTimeEntry.EndDateTime == null ? DG.DB.Utils.Basic.DateNull : (DateTime)atwsTimeEntry.EndDateTime;
                this.HoursToBill = atwsTimeEntry.HoursToBill == null ? 0.0d : (double)(decimal)atwsTimeEntry.HoursToBill;
                this.HoursWorked = atwsTimeEntry.HoursWorked == null ? 0.0d : (double)(decimal)atwsTimeEntry.HoursWorked;
                this.InternalNotes = atwsTimeEntry.InternalNotes == null ? string.Empty : (string)atwsTimeEntry.InternalNotes;
                this.LastModifiedDateTime = atwsTimeEntry.LastModifiedDateTime == null ? DG.DB.Utils.Basic.DateNull : (DateTime)atwsTimeEntry.LastModifiedDateTime;
                this.Resource = atwsTimeEntry.ResourceID == null ? null : CoSCAutoTaskResource.GetAutoTaskResource(atws, (int)atwsTimeEntry.ResourceID);
                // Set from the same field as Resource, so ResourceID is 0 whenever Resource is
                // null.
                this.ResourceID = atwsTimeEntry.ResourceID == null ? 0 : (int)atwsTimeEntry.ResourceID;
                this.Role = atwsTimeEntry.RoleID == null ? null : CoSCAutoTaskRole.GetAutoTaskRole(atws, (int)atwsTimeEntry.RoleID);
                this.RoleID = atwsTimeEntry.RoleID == null ? 0 : (int)atwsTimeEntry.RoleID;
                this.StartDateTime = atwsTimeEntry.StartDateTime == null ? DG.DB.Utils.Basic.DateNull : (DateTime)atwsTimeEntry.StartDateTime;
                this.SummaryNotes = atwsTimeEntry.SummaryNotes == null ? string.Empty : (string)atwsTimeEntry.SummaryNotes;
                // No shift happens without a resource, or when the resource's LocationID was 0,
                // because Location is null then.
                if (this.Resource != null && this.Resource.Location != null)
                {
                    // Example: an adjustment of -5 moves a StartDateTime of 14:00 to 09:00; a
                    // fractional value such as 5.5 adds hours and minutes.
                    double hourlyAdjustment = Resource.Location.TimeHourAdjustment;
                    // Only these three times are adjusted; DateWorked keeps the value read from
                    // the service.
                    if (this.EndDateTime != DG.DB.Utils.Basic.DateNull) this.EndDateTime = this.EndDateTime.AddHours(hourlyAdjustment);
                    if (this.LastModifiedDateTime != DG.DB.Utils.Basic.DateNull) this.LastModifiedDateTime = this.LastModifiedDateTime.AddHours(hourlyAdjustment);
                    // Reloading the same instance re-reads the raw values first, so the shift is
                    // applied once per load.
                    if (this.StartDateTime != DG.DB.Utils.Basic.DateNull) this.StartDateTime = this.StartDateTime.AddHours(hourlyAdjustment);
                }
            }
        }
        #endregion

    }




}
