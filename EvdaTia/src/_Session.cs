/*
 * Keeps per-session values in application-wide state rather than in the ASP.NET session. Each
 * value is keyed by its name followed by "~", the client's host address and a GUID credential that
 * is placed in the request's Items. MapASPSession takes the credential from the "cred" request
 * value or from the ASP.NET session and revives it if it is still active; otherwise it creates a
 * new one, then stores it back. A write, or a read that finds a value, records an access time, and
 * Cleanup removes sessions that are marked inactive or have been idle longer than the ASP.NET
 * session timeout. MegaDict offers one dictionary: the web session during a request, otherwise a
 * dictionary per managed thread.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using DG.Environment;
using DG.EA.EARS;
using System.Security.Authentication;
using DG.EA.EARS.Rights;
using System.Globalization;
using DG.Exceptions;

namespace EvdaTia
{
    /// <summary>
    /// Holds the one SessionClass instance shared by all requests; its values live in application
    /// state, and only the Items entry differs from request to request.
    /// </summary>
    public static class Environment
    {
        public static SessionClass Session = new SessionClass();

        /// <summary>
        /// A session object based on the http context
        /// </summary>
        public class SessionClass : ISimpleDictionary
        {
            /// <summary>
            /// Fallback length used when no ASP.NET session is present; each read of SessionLength
            /// that finds a session overwrites it with that session's Timeout.
            /// </summary>
            int _iSessionLengthMinutes = 20;

            /// <summary>
            /// map the session variables from the query string
            /// </summary>
            public void MapASPSession()
            {
                // The HttpRequest indexer searches the query string, form, cookies and server
                // variables, so "cred" can come from any of them.
                string sessionkey = HttpContext.Current.Request["cred"];
                if (string.IsNullOrEmpty(sessionkey) && HttpContext.Current.Session["SessionMap"] != null)
                {
                    sessionkey = HttpContext.Current.Session["SessionMap"].ToString();
                }

                // A credential that fails TryInit, such as an abandoned or expired one, is
                // replaced by a fresh session rather than rejected.
                if (string.IsNullOrEmpty(sessionkey) || !TryInit(sessionkey))
                {
                    sessionkey = Init();
                }

                HttpContext.Current.Session["SessionMap"] = sessionkey;
            }

            /// <summary>
            /// initializes the session but does not verify credential or grant rights
            /// </summary>
            public string Init()
            {
                // Passes create as true, so a new GUID credential is generated, marked active and
                // returned.
                return Init(null, true);
            }

            /// <summary>
            /// initializes the session and throws an exception if credential is not verified
            /// in either mode, the credential is put into the context
            /// </summary>
            public void Init(string cred)
            {
                // Throws InvalidCredentialException when the credential is not active; in that
                // case TryInit has already taken it back out of Items.
                Init(cred, false);
            }

            /// <summary>
            /// Returns false instead of throwing; the caller's string is passed by value, so the
            /// ref in the private overload does not change it.
            /// </summary>
            public bool TryInit(string cred)
            {
                return TryInit(ref cred, false);
            }

            #region Session Functions
            private string Init(string cred, bool create)
            {
                if (!TryInit(ref cred, create))
                    throw new InvalidCredentialException("Credentials are not valid or are no longer active.");

                return cred;
            }

            /// <summary>
            /// The credential goes into Items before any value is touched, because every key is
            /// built from it. With create, SessionActive "1" is written under the new GUID and
            /// Cleanup runs; without it the existing flag is only read. Items must not already hold
            /// "sessionid", since Items.Add throws on a duplicate key.
            /// </summary>
            private bool TryInit(ref string cred, bool create)
            {
                if (create)
                {
                    cred = Guid.NewGuid().ToString();
                    HttpContext.Current.Items.Add("sessionid", cred);
                    SetValue("SessionActive", "1");
                    Cleanup();
                }
                else
                {
                    HttpContext.Current.Items.Add("sessionid", cred);
                }

                // An unknown or abandoned credential has no SessionActive "1" entry, so it is
                // rejected and removed from Items, leaving the request with no credential.
                if (!Session.IsActive)
                {
                    HttpContext.Current.Items.Remove("sessionid");
                    System.Diagnostics.Trace.WriteLine("Invalid credential: " + cred);
                    return false;
                }

                Common.InitializeDict(this);
                return true;
            }

            #endregion

            public bool IsActive
            {
                get
                {
                    if (HttpContext.Current != null &&
                    HttpContext.Current.Items["sessionid"] != null)
                    {
                        //safe because SessionActive is not resettable at the page level, 
                        //it is only set to != 1 via the Abandon() method
                        Object oValObj = _get("SessionActive", false);
                        // The read passes false, so checking whether a session is active never
                        // extends it.
                        return oValObj != null && oValObj.ToString() == "1";
                    }
                    return false;
                }
            }

            /// <summary>
            /// Parses the stored invariant-culture timestamp; with no credential or no stored time
            /// it yields DateTime.MinValue.
            /// </summary>
            DateTime SessionAccess
            {
                get
                {
                    if (HttpContext.Current != null &&
                    HttpContext.Current.Items["sessionid"] != null)
                    {
                        Object oAccess = _get("SessionAccess", false);
                        if (oAccess != null)
                            return DateTime.Parse(oAccess.ToString(), CultureInfo.InvariantCulture);
                    }
                    return DateTime.MinValue;
                }
            }

            public DateTime ExpireTime
            {
                // An inactive session reports the current time, that is, already expired; an
                // active one reports last access plus SessionLength, e.g. 10:00 plus 20 minutes
                // gives 10:20.
                get { if (IsActive) { return SessionAccess.Add(SessionLength); } return DateTime.Now; }
            }

            public void Abandon()
            {
                try
                {
                    // Setting the flag to "0" lets the Cleanup below delete it; a failure here,
                    // such as having no credential in Items, is swallowed so that Cleanup still
                    // runs.
                    SetValue("SessionActive", "0");
                }
                catch (Exception) { }

                Cleanup();
            }

            private TimeSpan SessionLength
            {
                get
                {
                    int iMinutes = _iSessionLengthMinutes;
                    if (HttpContext.Current != null &&
                       HttpContext.Current.Session != null)
                    {
                        // Timeout is in minutes, e.g. a value of 20 gives a 20-minute TimeSpan.
                        iMinutes = HttpContext.Current.Session.Timeout;
                        _iSessionLengthMinutes = iMinutes;
                    }
                    return new TimeSpan(0, iMinutes, 0);
                }
            }

            private void Cleanup()
            {
                List<string> lstDead = new List<string>();
                foreach (String sItem in HttpContext.Current.Application.AllKeys)
                    switch (sItem.Substring(0, Math.Min(13, sItem.Length)))
                    {
                        case "SessionActive":
                            // Only the "0" flag itself is removed here; the session's other values
                            // stay until its access time also ages out.
                            if (HttpContext.Current.Application[sItem].ToString() == "0")
                                lstDead.Add(sItem);

                            break;
                        case "SessionAccess":
                            // An access time older than the session length, e.g. 20 minutes, marks
                            // every key of that session for removal.
                            if (DateTime.Parse(HttpContext.Current.Application[sItem].ToString(), CultureInfo.InvariantCulture).Add(SessionLength) < DateTime.Now)
                                foreach (String sKey in HttpContext.Current.Application.AllKeys)
                                    if (sKey.EndsWith(sItem.Substring(13), StringComparison.Ordinal))
                                        lstDead.Add(sKey);
                            break;
                    }

                // The suffix match above collects every value stored for an expired session,
                // whatever its name, because the address and GUID end each of its keys.
                foreach (String sItem in lstDead)
                    HttpContext.Current.Application.Remove(sItem);
            }

            #region IDictionary
            private String GetSessionKeyFromContext()
            {

                Object oKey = HttpContext.Current.Items["sessionid"];

                // The client address forms part of the key, so the same credential sent from
                // another address finds none of the session's values.
                if (oKey != null)
                    return "~" + HttpContext.Current.Request.UserHostAddress + oKey.ToString();

                // With no credential in Items, every keyed read or write throws; IsActive and
                // ContainsKey check for one first and return false instead.
                throw new AuthenticationException("Current session is expired.");
            }

            /// <summary>
            /// A missing key, or an inactive session, gives an empty string; a value that is
            /// present refreshes the access time through the indexer.
            /// </summary>
            public String GetValue(String sName)
            {
                if (this.ContainsKey(sName))
                    return this[sName].ToString();
                else
                    return "";
            }

            public void SetValue(String sName, String sValue)
            {
                this.Add(sName, sValue);
            }

            private void SetAccessTime(string key)
            {
                HttpContext.Current.Application.Remove("SessionAccess" + key);
                // The time is written in the invariant culture so that the parses in SessionAccess
                // and Cleanup can read it back.
                HttpContext.Current.Application.Add("SessionAccess" + key, DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }

            /// <summary>
            /// Moves an active session's access time forward without changing any value; returns
            /// false when there is no active session.
            /// </summary>
            public bool Update()
            {
                if (this.IsActive)
                {
                    string sKey = GetSessionKeyFromContext();
                    SetAccessTime(sKey);
                    return true;
                }
                return false;
            }

            #region ISimpleDictionary Members

            /// <summary>
            /// Returns every application key, including those of other sessions and any not made by
            /// this class.
            /// </summary>
            public string[] Keys
            {
                get { return HttpContext.Current.Application.AllKeys; }
            }

            #endregion

            #region IDictionary Members

            /// <summary>
            /// Every write also moves the session's access time forward, which keeps Cleanup from
            /// removing the session.
            /// </summary>
            public void Add(string key, object value)
            {

                string sKey = GetSessionKeyFromContext();

                HttpContext.Current.Application.Remove(key + sKey);
                HttpContext.Current.Application.Add(key + sKey, value);
                SetAccessTime(sKey);
            }

            public object this[string key]
            {
                get { return _get(key, true); }
                set { this.Add(key, value); }
            }

            /// <summary>
            /// Only a value that is found refreshes the access time, and only when asked; IsActive
            /// and SessionAccess pass false.
            /// </summary>
            private object _get(string key, bool bUpdateSessionAccess)
            {
                string sKey = GetSessionKeyFromContext();
                object oRetVal = HttpContext.Current.Application[key + sKey];

                if (oRetVal != null & bUpdateSessionAccess)
                    SetAccessTime(sKey);

                return oRetVal;
            }

            public bool ContainsKey(string key)
            {
                if (this.IsActive)
                {
                    string sKey = GetSessionKeyFromContext();
                    return HttpContext.Current.Application[key + sKey] != null;
                }

                return false;
            }

            /// <summary>
            /// Removing a value leaves the access time unchanged.
            /// </summary>
            public bool Remove(string key)
            {
                string sKey = GetSessionKeyFromContext();

                if (HttpContext.Current.Application[key + sKey] != null)
                {
                    HttpContext.Current.Application.Remove(key + sKey);
                    return true;
                }

                return false;
            }
            #endregion



            #endregion IDictionary
        }
    }

    /// <summary>
    /// A session object that wraps a dictionary.  Intended purpose at this or a future time is to create a session that is independent of ASPSessions 
    /// </summary>
    class MegaDict : ISimpleDictionary
    {
        #region ISimpleDictionary Members
        /// <summary>
        /// Keyed by managed thread id; once added, an entry stays for the life of the process.
        /// </summary>
        static Dictionary<int, ISimpleDictionary> _ThreadLocaldctVals = new Dictionary<int, ISimpleDictionary>();

        protected static ISimpleDictionary getDictForThread(int iThreadKey)
        {
            // Inside a request the shared web session is returned and the thread id is ignored.
            if (HttpContext.Current != null) 
                return Environment.Session;

            // Dictionary does not support concurrent writes, so lookups and additions are
            // serialized on it.
            lock (_ThreadLocaldctVals)
            {
                ISimpleDictionary dctThread;
                if (_ThreadLocaldctVals.ContainsKey(iThreadKey))
                {
                    dctThread = _ThreadLocaldctVals[iThreadKey];
                }
                else
                {
                    // A new dictionary is initialized with Common.InitializeDict once, before it
                    // is stored.
                    dctThread = Common.CreateValDict();
                    Common.InitializeDict(dctThread);
                    _ThreadLocaldctVals.Add(iThreadKey, dctThread);
                }

                return dctThread;
            }
        }

        protected ISimpleDictionary _dct
        {
            // Resolved again on every access, so the dictionary returned depends on the calling
            // thread and on whether a request is in progress.
            get { return getDictForThread(System.Threading.Thread.CurrentThread.ManagedThreadId); }
        }

        public string[] Keys
        {
            // Locks on the dictionary object itself; inside requests that is the one shared
            // Session, so they all serialize on it here.
            get { lock (_dct) { return _dct.Keys; } }
        }

        #endregion

        #region IDictionary Members

        public void Add(string key, object value)
        {
            lock (_dct) { _dct.Add(key, value); }
        }

        public object this[string key]
        {
            get { lock (_dct) { return _dct[key]; } }
            set { lock (_dct) { _dct[key] = value; } }
        }

        public bool ContainsKey(string key)
        {
            lock (_dct) { return _dct.ContainsKey(key); } 
        }

        public bool Remove(string key)
        {
            lock (_dct) { return _dct.Remove(key); } 
        }

        #endregion
    }
}
