// Stand-in for the licence engine DG.LM (LMH, the licence manager of the JalviVio application server).
// The real engine cannot be had here. This one holds no licence key and never takes one: every key load,
// key install, seat lease, lease take-over and sub-feature is refused, so nothing passes a licence check.
using System;

namespace DG.LM
{
    /// <summary>Licensed features (applications and sub-features) are numbers; the engine knows none.</summary>
    public enum Features
    {
        None = 0
    }

    public enum LicenseTypes
    {
        None = 0,
        FloatingConcurrentUser = 1,
        NamedConcurrentUser = 2
    }

    public class LMH
    {
        public const string REFUSAL = "No licence key is installed on this application server.";
        /// <summary>Code the refusals carry ("reason(idx)").</summary>
        public const int ERROR_NO_KEY = -1;

        private string _sSqlServer, _sSqlUser, _sSqlPwd, _sApp;
        private int _iClientMajor, _iClientMinor;

        public void SetClientSqlServerInfo(string sServer, string sUser, string sPwd, string sApp)
        {
            _sSqlServer = sServer; _sSqlUser = sUser; _sSqlPwd = sPwd; _sApp = sApp;
        }

        public void SetClientVersion(int iMajor, int iMinor) { _iClientMajor = iMajor; _iClientMinor = iMinor; }

        #region Key
        public bool LoadKey(bool bValidateClientVersion) { return false; }
        public bool LoadKey(bool bValidateClientVersion, string sKey) { return false; }
        /// <summary>No key is ever accepted.</summary>
        public bool SaveKey(string sKey) { return false; }
        public string LoadKeyStringFromStorage() { return ""; }
        public string GetCompany() { return ""; }
        public string GetServerIdent() { return System.Environment.MachineName; }
        public bool Expires() { return false; }
        public DateTime ExpDate() { return DateTime.MinValue; }
        public int LicenseVersion() { return 0; }
        public void Cleanup() { }
        public DateTime CurrentTime() { return DateTime.Now; }
        #endregion

        #region Features
        public void ResetFeatureIterator() { }
        /// <summary>No key, no features: the iteration ends at once.</summary>
        public Features NextFeature() { return Features.None; }
        public int GetNumberOfUserLicense(Features enFeature) { return 0; }
        public int GetCurrentUsers(Features enFeature) { return 0; }
        public LicenseTypes GetLicenseType(Features enFeature) { return LicenseTypes.None; }
        public string GetFeatureData(Features enFeature) { return null; }
        public void RejectExAndSubFeatures(Features enFeature) { }
        #endregion

        #region Leases
        public bool IssueLease(string sUniqueID, string sUser, string sIPAddress, string sClientRef, Features enFeature, string sCompanyID, ref int iHash, ref string sReason, ref int iIdx)
        {
            sReason = REFUSAL;
            iIdx = ERROR_NO_KEY;
            return false;
        }

        public bool ControlLease(int iLeaseID, string sUniqueID, string sCompanyID, Features enFeature, ref int iHash) { return false; }
        public bool UpdateLease(string sUniqueID, string sUser, Features enFeature, string sIPAddress) { return false; }
        /// <summary>No lease was ever issued, so there is none to free.</summary>
        public bool FreeLease(string sUniqueID, string sUser, Features enFeature) { return false; }
        public void TerminateLease(int iLevel, string sVictim, string sPassword, int iFeature) { }
        public int LeaseID() { return 0; }
        public string GetSessionList(Features enFeature, string sIPAddress, string sUser) { return ""; }
        #endregion
    }
}
