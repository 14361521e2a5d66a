/*
 * Holds one logon profile's settings as public fields, and IsFilledOut reports whether enough of
 * them are set.
 */
using DG.Utils;

namespace DG.Utils.UI.Logon
{
    public class clsLogonProfile : ICoCollectable
    {
        public int BranchID;
        public int JalviVioPort;
        public bool ShowOnlyLoggedInBranch;
        public int ForcedLeaseID;

        /// <summary>
        /// Returns true only when Company, JalviVio, SQLServer and ProfileName are non-empty and
        /// JalviVioPort is positive.
        /// </summary>
        public bool IsFilledOut()
        {
            bool IsFilledOut = false;
            if (this.Company.Length > 0 && this.JalviVio.Length > 0 && this.JalviVioPort > 0 && this.SQLServer.Length > 0 && this.ProfileName.Length > 0)
            {
                // A BranchID above 1 also needs a Branch name: BranchID 2 with an empty Branch
                // gives false, while BranchID 0 or 1 skips this check.
                if (BranchID > 1)
                {
                    if (Branch.Length > 0) IsFilledOut = true;
                }
                else
                {
                    IsFilledOut = true;
                }
            }
            return IsFilledOut;
        }
        public string Company = string.Empty;
        public string Branch = string.Empty;
        public string SQLServer = string.Empty;
        public string JalviVio = string.Empty;
        public string ProfileName = string.Empty;
        public string CurrentUser = string.Empty;
        public string CurrentUserPwd = string.Empty;
        public int CurrentApplicationID = -1;
    }
}
