using System;

namespace DG.DB
{
    /// <summary>
    /// Gives the calling thread a connection of its own (to the given server and database) until disposed,
    /// then puts back the one it had.
    /// </summary>
    public class ConnectionContext : IDisposable
    {
        private readonly Connection _previous;
        private readonly Connection _own;
        private bool _bDisposed;

        public ConnectionContext(string sServer, string sDatabase, string sUser, string sPassword, string sApplicationName, bool bOpen)
        {
            _previous = Connection.Current;
            _own = new Connection { _server = sServer, _database = sDatabase, _user = sUser, _password = sPassword, _app = sApplicationName };
            Connection.Current = _own;
            if (bOpen) _own.Open(sServer, sDatabase, sUser, sPassword, sApplicationName);
        }

        public ConnectionContext(string sServer, string sDatabase, string sUser, string sPassword, string sApplicationName)
            : this(sServer, sDatabase, sUser, sPassword, sApplicationName, true) { }

        /// <summary>A connection of the thread's own with the current connection's settings.</summary>
        public ConnectionContext()
        {
            _previous = Connection.Current;
            _own = _previous.CloneSettings();
            Connection.Current = _own;
        }

        public void Dispose()
        {
            if (_bDisposed) return;
            _bDisposed = true;
            _own.Close();
            Connection.Current = _previous;
        }
    }
}
