using System;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using DG.Utils.Net.JalviVio;

namespace DG.Utils.Net
{
    /// <summary>
    /// One connection instance to the application server: its session ("cred"), its seat lease
    /// and the last error the server gave. Seat leases and sub-features are granted by the
    /// server's licence engine only.
    /// </summary>
    public class DGClientConnection
    {
        /// <summary>Error code when the server could not be reached or gave no code.</summary>
        public const int ERROR_NO_CODE = -1;

        private readonly DGServiceSoap _oSvc;
        private readonly int _iApplicationID;
        private readonly string _sClientRef, _sServer, _sSQLServer, _sUser, _sCompany;
        private readonly int _iPort;
        private string _sCred;
        private DGXMLMessage _oLease;
        private int _iMajor, _iMinor;
        private string _sLastError = "";
        private int _iLastErrorCode;

        internal DGClientConnection(int iApplicationID, string sClientRef, string sJalviVio, int iJalviVioPort, string sSQLServer, string sUser, string sCompany)
        {
            _iApplicationID = iApplicationID;
            _sClientRef = sClientRef ?? "";
            _sServer = sJalviVio;
            _iPort = iJalviVioPort;
            _sSQLServer = sSQLServer;
            _sUser = sUser;
            _sCompany = sCompany;
            _oSvc = new DGServiceSoap(sJalviVio, iJalviVioPort);
        }

        #region Session

        /// <summary>Opens a session on the server. bStatusOpen tells whether the server opened its SQL session.</summary>
        public bool Hello(ref bool bStatusOpen)
        {
            bool bInit = false;
            bool bHello;
            if (!Call(() =>
            {
                DGXMLMessage oInit = new DGXMLMessage(_oSvc.Init2(new DGXMLMessage("sqlserver", _sSQLServer).ToStream()));
                _sCred = oInit.GetValue("cred");
                DGXMLMessage oReply = new DGXMLMessage(_oSvc.Hello(new DGXMLMessage("cred", _sCred, "sqlserver", _sSQLServer).ToStream()));
                string s;
                bInit = oReply.TryGetValue("init", out s) && oReply.GetValueBool("init");
                return oReply.GetValue("hello") == "Hello";
            }, out bHello)) return false;
            bStatusOpen = bInit;
            return bHello;
        }

        #endregion

        #region Seat lease

        /// <summary>Asks the server for a seat lease of the application's feature.</summary>
        public bool Connect(int iApplicationID, int iMajorVersion, int iMinorVersion)
        {
            _iMajor = iMajorVersion;
            _iMinor = iMinorVersion;
            DGXMLMessage oReply;
            if (!Lease(svc => svc.ConnectUser(LeaseRequest(iApplicationID).ToStream()), out oReply)) return false;
            _oLease = oReply;
            return true;
        }

        /// <summary>Takes over an existing seat lease.</summary>
        public bool ControlLease(int iApplicationID, int iLeaseID)
        {
            DGXMLMessage oRequest = LeaseRequest(iApplicationID);
            oRequest.AddValue("leaseid", iLeaseID);
            DGXMLMessage oReply;
            if (!Lease(svc => svc.ControlLease(oRequest.ToStream()), out oReply)) return false;
            _oLease = oReply;
            return true;
        }

        /// <summary>Asks the server for a lease of a sub-feature (an extra licensed module).</summary>
        public bool ConnectSubFeature(int iFeature)
        {
            if (_sCred == null)
            {
                bool bOpen = false;
                if (!Hello(ref bOpen)) return false;
            }
            DGXMLMessage oReply;
            return Lease(svc => svc.ConnectUser(LeaseRequest(iFeature).ToStream()), out oReply);
        }

        /// <summary>The SQL passwords the server handed out with the lease.</summary>
        public void GetInfo(ref string sExecPwd, ref string sReadOnlyPwd)
        {
            if (_oLease == null) return;
            string s;
            if (_oLease.TryGetValue("executivepwd", out s)) sExecPwd = s;
            if (_oLease.TryGetValue("readonlypwd", out s)) sReadOnlyPwd = s;
        }

        public int GetLeaseID()
        {
            string s;
            return _oLease != null && _oLease.TryGetValue("LeaseID", out s) ? int.Parse(s) : 0;
        }

        /// <summary>Gives the lease back; the instance is no longer used afterwards.</summary>
        internal void Disconnect()
        {
            if (_oLease == null) return;
            DGXMLMessage oRequest = LeaseRequest(_iApplicationID);
            _oLease = null;
            bool bDone;
            Call(() => new DGXMLMessage(_oSvc.DisconnectUser(oRequest.ToStream())).GetValueBool("retval"), out bDone);
        }

        private DGXMLMessage LeaseRequest(int iFeature)
        {
            DGXMLMessage oRequest = new DGXMLMessage();
            oRequest.AddValue("cred", _sCred ?? "");
            oRequest.AddValue("sqlserver", _sSQLServer);
            oRequest.AddValue("feature", iFeature);
            oRequest.AddValue("user", _sUser);
            oRequest.AddValue("company", _sCompany);
            oRequest.AddValue("clientref", _sClientRef);
            oRequest.AddValue("ipaddress", LocalAddress());
            oRequest.AddValue("processid", Process.GetCurrentProcess().Id);
            oRequest.AddValue("machinename", System.Environment.MachineName);
            oRequest.AddValue("uniqueid", "");
            oRequest.AddValue("major", _iMajor);
            oRequest.AddValue("minor", _iMinor);
            return oRequest;
        }

        private bool Lease(Func<DGServiceSoap, string> fnCall, out DGXMLMessage oReply)
        {
            DGXMLMessage oGot = null;
            bool bOk;
            bool bCalled = Call(() =>
            {
                oGot = new DGXMLMessage(fnCall(_oSvc));
                return oGot.GetValueBool("retval");
            }, out bOk);
            oReply = oGot;
            if (bCalled && !bOk) SetError("The application server refused the lease.", ERROR_NO_CODE);
            return bCalled && bOk;
        }

        #endregion

        #region Client package

        /// <summary>The release the server wants this client to run ("UNKNOWN" when it has no package for it).</summary>
        public string CheckSystemReleaseID(string sRequestor, string sCompanyID, string sVersion)
        {
            string sRelID = null;
            Call(() =>
            {
                sRelID = _oSvc.CheckSystemReleaseID(new DGXMLMessage("cred", _sCred ?? "", "sqlserver", _sSQLServer,
                    "requestor", sRequestor, "companyid", sCompanyID, "version", sVersion).ToStream());
                return true;
            }, out _);
            return sRelID;
        }

        /// <summary>Where the server keeps the installer of a release for a requestor ("" when it has none).</summary>
        public string GetUpdateLocation(string sRequestor, string sReleaseID)
        {
            string sLocation = "";
            Call(() =>
            {
                DGXMLMessage oReply = new DGXMLMessage(_oSvc.GetUpdateLocation(sRequestor, sReleaseID));
                string s;
                if (oReply.TryGetValue("location", out s)) sLocation = s;
                return true;
            }, out _);
            return sLocation;
        }

        #endregion

        #region Errors

        public string GetLastError() { return _sLastError; }

        public int GetLastErrorCode() { return _iLastErrorCode; }

        private void SetError(string sError, int iCode)
        {
            _sLastError = sError;
            _iLastErrorCode = iCode;
        }

        /// <summary>
        /// Runs one exchange with the server. False when the server cannot be reached or answers
        /// with a fault; the reason is kept for GetLastError/GetLastErrorCode.
        /// </summary>
        private bool Call(Func<bool> fnExchange, out bool bResult)
        {
            bResult = false;
            try
            {
                bResult = fnExchange();
                SetError("", 0);
                return true;
            }
            catch (SoapException ex)
            {
                // The server ends a refusal with the engine's code, e.g. "Too many users(-2)".
                string sMsg = ex.Message;
                int iCode = ERROR_NO_CODE;
                Match m = Regex.Match(sMsg, @"\((-?\d+)\)\s*$");
                if (m.Success) iCode = int.Parse(m.Groups[1].Value);
                SetError(sMsg, iCode);
            }
            catch (Exception ex) when (ex is WebException || ex is InvalidOperationException || ex is System.Xml.XmlException || ex is System.IO.IOException)
            {
                SetError("Unable to reach the application server " + _sServer + ":" + _iPort + ". " + ex.Message, ERROR_NO_CODE);
            }
            return false;
        }

        private static string LocalAddress()
        {
            try
            {
                foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) return ip.ToString();
            }
            catch (System.Net.Sockets.SocketException) { }
            return IPAddress.Loopback.ToString();
        }

        #endregion
    }
}
