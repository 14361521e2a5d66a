using System;
using System.Collections.Generic;

namespace DG.Utils.Net
{
    /// <summary>
    /// The client's link to the application server (JalviVio): one connection instance per
    /// application ID, created at logon and killed when the application lets go of it.
    /// </summary>
    public class DGClient
    {
        private static readonly DGClient _oInstance = new DGClient();
        private readonly Dictionary<int, DGClientConnection> _dctConnections = new Dictionary<int, DGClientConnection>();
        private DGClientConnection _oCurrent;

        public static DGClient Instance { get { return _oInstance; } }

        /// <summary>The connection instance created last and not yet killed.</summary>
        public DGClientConnection Connection
        {
            get
            {
                lock (_dctConnections)
                {
                    if (_oCurrent == null) throw new InvalidOperationException("There is no connection instance to the application server.");
                    return _oCurrent;
                }
            }
        }

        public void CreateConnectionInstance(int iApplicationID, string sClientRef, string sJalviVio, int iJalviVioPort, string sSQLServer, string sUser, string sCompany)
        {
            DGClientConnection oConn = new DGClientConnection(iApplicationID, sClientRef, sJalviVio, iJalviVioPort, sSQLServer, sUser, sCompany);
            lock (_dctConnections)
            {
                DGClientConnection oOld;
                if (_dctConnections.TryGetValue(iApplicationID, out oOld)) oOld.Disconnect();
                _dctConnections[iApplicationID] = oConn;
                _oCurrent = oConn;
            }
        }

        /// <summary>Gives back the instance's lease, if it holds one, and drops the instance.</summary>
        public void KillConnectionInstance(int iApplicationID)
        {
            DGClientConnection oConn;
            lock (_dctConnections)
            {
                if (!_dctConnections.TryGetValue(iApplicationID, out oConn)) return;
                _dctConnections.Remove(iApplicationID);
                if (_oCurrent == oConn)
                {
                    _oCurrent = null;
                    foreach (DGClientConnection oOther in _dctConnections.Values) _oCurrent = oOther;
                }
            }
            oConn.Disconnect();
        }
    }
}
