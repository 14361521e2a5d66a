/*
 * Caches roles from the ATWS web service by role ID in a static dictionary and derives an activity
 * code from each role name. GetAutoTaskRole returns the cached role, or creates one, lets Load
 * query the service, then stores and returns it, holding a lock on the dictionary throughout.
 * ClearAllRoles empties the cache.
 */
using System.Collections.Generic;
using System.Text;

using DG.DB.Utils;


using net = eAgent.TaskEngine.net;

namespace AutotaskDataSet
{
    public class CoSCAutoTaskRole
    {
        #region ClassVariables

        private static Dictionary<long, CoSCAutoTaskRole> _ATRoles = new Dictionary<long, CoSCAutoTaskRole>();

        #endregion

        #region Methods

        public static void ClearAllRoles()
        {
            if (_ATRoles.Count > 0)
            {
                lock (_ATRoles) _ATRoles.Clear();
            }
        }

        #endregion

        #region Properties

        public int RoleID;
        public string Name;
        /// <summary>
        /// Text inside the last pair of parentheses in Name, or null when there is no such
        /// non-empty pair.
        /// </summary>
        public string EAActivityCode;

        #endregion

        #region Functions

        public static CoSCAutoTaskRole GetAutoTaskRole(net.autotask.webservices5.ATWS atws, int iRoleID)
        {

            lock (_ATRoles)
            {
                if (_ATRoles.ContainsKey(iRoleID))
                {
                    return _ATRoles[iRoleID];
                }
                else
                {
                    CoSCAutoTaskRole ssdRole = new CoSCAutoTaskRole();
                    ssdRole.Load(atws, iRoleID);
                    _ATRoles.Add(iRoleID, ssdRole);
                    return ssdRole;
                }

            }
        }

        public void Load(net.autotask.webservices5.ATWS atws, int iRoleID)
        {
            net.autotask.webservices5.ATWSResponse atwr = null;
            StringBuilder sbQuery = new StringBuilder();
            int iPos;
            int iPos1;

            sbQuery.Append("<queryxml version=\"1.0\">");
            sbQuery.Append("<entity>Role</entity>");
            sbQuery.Append("<query><field>id<expression op=\"equals\">" + iRoleID.ToString() + "</expression></field></query>");
            sbQuery.Append("</queryxml>");
            atwr = atws.query(sbQuery.ToString());
            if (atwr.ReturnCode >= 0 && atwr.EntityResults.Length > 0)
            {
                net.autotask.webservices5.Role atwsRole = (net.autotask.webservices5.Role)atwr.EntityResults[0];
                this.RoleID = atwsRole.id == 0 ? 0 : (int)atwsRole.id;
                this.Name = atwsRole.Name == null ? string.Empty : (string)atwsRole.Name;
                // Reset first so that reloading an instance whose new name has no code does not
                // keep an old one.
                this.EAActivityCode = null;
                if (Name.Length > 0)
                {
                    // Example: "Engineer (ENG)" gives iPos 10 and iPos1 13, so the code is the 3
                    // characters "ENG"; with no '(' iPos is 0 and the check below fails.
                    iPos = Name.LastIndexOf('(') + 1;
                    iPos1 = Name.LastIndexOf(')');
                    // Also rejects empty parentheses, where iPos equals iPos1, and a ')' that
                    // comes before the last '('.
                    if (iPos > 0 && iPos1 > -1 && iPos1 > iPos)
                    {
                        EAActivityCode = Name.Substring(iPos, iPos1 - iPos);
                    }
                }
            }

        }
        #endregion
    }

}
