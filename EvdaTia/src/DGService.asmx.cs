/*
 * Exposes a SOAP web service in which nearly every method takes one serialized XML message, parses
 * it into a DGXMLMessage, and answers with another serialized DGXMLMessage whose "retval" reports
 * the outcome. Most calls follow the same order: restore the caller's session from "cred",
 * optionally point the session at a SQL server with TryInitSQLSession, open a DBConnectionContext,
 * then borrow the shared LMH through getSessionLMH. DBConnectionContext and getSessionLMH both
 * read the session values SQLServer, SQLUser and SQLPwd that InitSQLSession writes, so the session
 * must be initialised first. The methods cover license keys and user leases, company and branch
 * lists, SQL password changes, update packages found in a packages directory, subscription
 * validation through a remote SOAP client, and Task Engine registration. Failures are reported by
 * throwing rather than by returning a false "retval".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Xml;
using eAgent.Controller;
using eAgent.TaskEngine;
using DG.Common.Utils.Encryption;
using DG.DB;
using DG.DB.Utils;
using DG.Environment;
using DG.Exceptions;
using DG.LM;
using DG.Utils.Conversion;
using DG.Utils.Net;
using DG.Utils.Net.JalviVio;
using DG.Utils.Threading;
using EvdaTia.brilavio;
using CoreDB = DG.DB.Utils.CoreDB;
using EventLog = DG.Common.Diagnostics.EventLog;


namespace EvdaTia
{
    /// <summary>
    /// Web service class. The only per-instance state is the subscription encryption helper.
    /// Per-caller state lives in Environment.Session, keyed by the "cred" credential, and
    /// everything else comes from static shared resources such as the LMH manager, the package list
    /// and the task engine list.
    /// </summary>
    [WebService(Namespace = "http://jalvivio.fenrara.com/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class DGService : System.Web.Services.WebService
    {
        /// <summary>
        /// Backing field for the lazily created subscription SOAP client. It is static, so one
        /// client is shared by every instance and request once the dglssvc property has built it.
        /// </summary>
        private static EvdaTia.brilavio.ServiceSoapClient _dglssvc;

        #region Service Feature set

        /// <summary>
        /// Returns the plain-text report from ServerStatusInfo. It takes no message and does not
        /// touch the session, so it can be called before Init.
        /// </summary>
        [WebMethod]
        public string GetServerStatus()
        {
            return ServerStatusInfo();
        }

        /// <summary>
        /// Starts a new session and returns its credential as "cred". Clients must send that value
        /// back as "cred" in later calls so Session.Init can reattach to the same session values.
        /// </summary>
        [WebMethod]
        public string Init()
        {
            string credence = Environment.Session.Init();

            DGXMLMessage reply = new DGXMLMessage();
            reply.AddValue("cred", credence);
            reply.AddValue("retval", true);
            return reply.ToStream();
        }

        /// <summary>
        /// Like Init, but also points the new session at the request's "sqlserver". "init" is true
        /// only when a stored executive password exists for that server, and "enc" echoes the
        /// encrypted password that InitSQLSession stored, if any.
        /// </summary>
        [WebMethod]
        public string Init2(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            string credence = Environment.Session.Init();

            DGXMLMessage reply = new DGXMLMessage();
            reply.AddValue("cred", credence);

            reply.AddValue("init", InitSQLSession(request.GetValue("sqlserver")));
            reply.AddValue("enc", Environment.Session.GetValue("SQLPwdEnc"));
            reply.AddValue("retval", true);
            return reply.ToStream();
        }

        /// <summary>
        /// Reattaches to an existing session. Unlike TryInitSQLSession, this always calls
        /// InitSQLSession with the request's "sqlserver", so the session's SQLServer value is
        /// overwritten even when the request carries an empty one.
        /// </summary>
        [WebMethod]
        public string Hello(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);

            DGXMLMessage reply = new DGXMLMessage();

            Environment.Session.Init(request.GetValue("cred"));
            reply.AddValue("init", InitSQLSession(request.GetValue("sqlserver")));
            reply.AddValue("hello", "Hello");
            reply.AddValue("retval", true);
            return reply.ToStream();
        }

        /// <summary>
        /// Reads or writes arbitrary session values. With "Keys" (a comma list), each listed key
        /// whose value is present in the request is stored and the rest are skipped: Keys="A,B"
        /// with only A=1 sets A and leaves B unchanged, and no "Value" is returned. With a single
        /// "Key", a supplied "Value" is stored, otherwise the stored value is read, and "Value" is
        /// echoed in either case.
        /// </summary>
        [WebMethod]
        public string SessionVal(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);

            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            // Changes the SQL session values only when the request carries a non-empty
            // "sqlserver". Otherwise the values left by an earlier call in this session stay in
            // force.
            TryInitSQLSession(request);

            string sKeys;
            string sVal = "";
            if (request.TryGetValue("Keys", out sKeys))
            {
                foreach (string sKey in sKeys.Split(','))
                {
                    if (request.TryGetValue(sKey, out sVal))
                    {
                        Environment.Session.SetValue(sKey, sVal);
                    }
                }
            }
            else
            {
                string sKey = request.GetValue("Key");

                if (request.TryGetValue("Value", out sVal))
                {
                    Environment.Session.SetValue(sKey, sVal);
                }
                else
                {
                    sVal = Environment.Session.GetValue(sKey);
                }

                reply.AddValue("Value", sVal);
            }

            reply.AddValue("retval", true);
            return reply.ToStream();
        }

        #endregion

        #region Server Control Functions

        /// <summary>
        /// Reports the server identity from the shared LMH. The connection context comes from the
        /// session's SQL values, and the LMH is borrowed and configured from the same values. Both
        /// are released when their using blocks end, which returns the LMH to the shared manager.
        /// </summary>
        [WebMethod]
        public string ServerIdent(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    reply.AddValue("serverident", lmh.Object.GetServerIdent());
                    reply.AddValue("retval", true);
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Returns the company value held by the LMH, using the same connection-then-LMH pattern as
        /// ServerIdent.
        /// </summary>
        [WebMethod]
        public string Company(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    reply.AddValue("company", lmh.Object.GetCompany());
                    reply.AddValue("retval", true);
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Returns the key string that the LMH reads from its storage, as "licensekey".
        /// </summary>
        [WebMethod]
        public string KeyString(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    reply.AddValue("licensekey", lmh.Object.LoadKeyStringFromStorage());
                    reply.AddValue("retval", true);
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// The client version must be set before LoadKey so that, when "validateclientversion" is
        /// true, loading can check it. GetAdditionalKeyInfo reads back the "retval" added just
        /// before it, so expiry and feature fields appear only when the key loaded. Enum.Parse
        /// throws on a feature name it does not recognise.
        /// </summary>
        [WebMethod]
        public string KeyDataGet(string sMsg)
        {
            //key data related methods use retval in a way that refers to
            //whether the key was validly loaded.
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    lmh.Object.SetClientVersion(request.GetValueInt("clientmajor"), request.GetValueInt("clientminor"));
                    reply.AddValue("retval", lmh.Object.LoadKey(request.GetValueBool("validateclientversion")));

                    GetAdditionalKeyInfo((Features)Enum.Parse(typeof(Features), request.GetValue("feature")), reply, lmh.Object);
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Checks a key supplied in the request ("licensekey") without saving it. "retval" reports
        /// whether that key loaded, and the extra key information is added only when it did.
        /// </summary>
        [WebMethod]
        public string KeyDataFromStringGet(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    string key = request.GetValue("licensekey");

                    lmh.Object.SetClientVersion(request.GetValueInt("clientmajor"), request.GetValueInt("clientminor"));
                    try
                    {
                        var keyLoaded = lmh.Object.LoadKey(request.GetValueBool("validateclientversion"), key);
                        
                        reply.AddValue("retval", keyLoaded);
                        if(keyLoaded)
                            GetAdditionalKeyInfo((Features)Enum.Parse(typeof(Features), request.GetValue("feature")), reply, lmh.Object);

                    }
                    finally
                    {
                        // Runs even when loading or the info lookup throws. It loads the key again
                        // without the request's string before the LMH goes back to the shared
                        // manager.
                        lmh.Object.LoadKey(false);
                    }
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Feature counts are read from the LMH before LoadKey runs in this method, so they reflect
        /// the state the LMH had when it was handed out. "retval" then reports whether the stored
        /// key loads.
        /// </summary>
        [WebMethod]
        public string KeyFeatureDataGet(string sMsg)
        {
            //key related methods use retval in a way that refers to any number of things by command
            //context. Return value is sometimes about key validity, sometimes even just success.
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);
            Features feature = (Features)Enum.Parse(typeof(Features), request.GetValue("feature"));

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    GetAdditionalFeatureInfo(feature, reply, lmh.Object);
                    reply.AddValue("retval", lmh.Object.LoadKey(false));
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Builds a flat list of every licensed feature. Each feature with a positive license count
        /// adds six fields, each followed by "^": id, product name, license count, current users,
        /// license type number and feature data. For example, feature 3 named X with 10 licenses, 2
        /// users, type 1 and data d yields "3^X^10^2^1^d^". A null feature data adds nothing
        /// between its carets.
        /// </summary>
        [WebMethod]
        public string GetProductLicenses(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    string r = "";
                    int licenseCount = 0;
                    string productName = "";
                    LicenseTypes license = (LicenseTypes)0;
                    string sFeatureData = null;

                    // The key is loaded so that the counts reflect the stored key, and the
                    // iterator is reset so NextFeature starts from the first feature. The loop
                    // stops at the first value of zero or below.
                    lmh.Object.LoadKey(false);
                    lmh.Object.ResetFeatureIterator();

                    int iFeature = (int)lmh.Object.NextFeature();

                    while (iFeature > 0)
                    {
                        licenseCount = lmh.Object.GetNumberOfUserLicense((Features)iFeature);
                        license = lmh.Object.GetLicenseType((Features)iFeature);
                        sFeatureData = lmh.Object.GetFeatureData((Features)iFeature);

                        // Features with no user licenses are still queried but left out of the
                        // list, and the product-name lookup (a database query) runs only for
                        // included features.
                        if (licenseCount > 0)
                        {
                            productName = GetProductName(iFeature);
                            r += (iFeature.ToString() + "^" + productName + "^" + licenseCount.ToString() +
                                "^" + lmh.Object.GetCurrentUsers((Features)iFeature).ToString() + "^" + ((int)license).ToString() + "^" + sFeatureData + "^");
                        }

                        iFeature = (int)lmh.Object.NextFeature();
                    }

                    reply.AddValue("list", r);
                    reply.AddValue("retval", true);
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Saves the request's "key" through the LMH. A rejected key raises InformationalException,
        /// so "retval" is only ever sent as true.
        /// </summary>
        [WebMethod]
        public string KeyInstall(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    string key = request.GetValue("key");

                    if (lmh.Object.SaveKey(key))
                    {
                        reply.AddValue("retval", true);
                    }
                    else
                    {
                        throw new InformationalException("Invalid key.");
                    }
                }
            }
            return reply.ToStream();
        }

        /// <summary>
        /// Returns the current user count for the named feature. Enum.Parse throws on an unknown
        /// feature name.
        /// </summary>
        [WebMethod]
        public string NumberOfCurrentUsers(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    reply.AddValue("numberofcurrentusers", lmh.Object.GetCurrentUsers((Features)Enum.Parse(typeof(Features), request.GetValue("feature"))));
                    reply.AddValue("retval", true);
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Issues a license lease to a connecting client. The key is loaded with version
        /// validation, features are rejected as needed, the lease is issued under a unique id, and
        /// the reply is filled with the company database name, warning day counts, lease
        /// identifiers, key information and the server's SQL passwords. Any failure to load the key
        /// or issue the lease is thrown, with the reason and index code in the message.
        /// </summary>
        [WebMethod]
        public string ConnectUser(string sMsg)
        {
            string reason = null;
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            // load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    lmh.Object.SetClientVersion(request.GetValueInt("major"), request.GetValueInt("minor"));

                    string sSQLSvr = Environment.Session.GetValue("SQLServer");

                    string sFeature = request.GetValue("feature");
                    string sUser = request.GetValue("user");
                    string sIPAddress = request.GetValue("ipaddress");
                    string sCompanyID = request.GetValue("company");
                    string sClientRef = "";
                    request.TryGetValue("clientref", out sClientRef);

                    Features enFeature = (Features)Enum.Parse(typeof(Features), sFeature);
                    // Starts at -1; IssueLease writes the real session hash through the ref
                    // argument, and it is returned as "sessionhash".
                    int iHash = -1;

                    // Unlike HeartBeat and ControlLease, this path validates versions, so it
                    // depends on SetClientVersion having run above.
                    if (lmh.Object.LoadKey(true)) //true to validate versions
                    {
                        string sFeatureData = lmh.Object.GetFeatureData(enFeature);
                        if (!string.IsNullOrEmpty(sFeatureData))
                        {
                            reply.AddValue("featuredata", sFeatureData);
                            // Once feature data is present the reply is marked encrypted. The
                            // success path sets this again because passwords are added there.
                            reply.IsEncrypted = true;
                        }
                        //reject features as needed from features list
                        lmh.Object.RejectExAndSubFeatures(enFeature);
                        // IssueLease writes an index or error code here. The failure branch checks
                        // for -2 and appends the code to the exception text, so a rejected request
                        // reads "reason(-2)".
                        int idx = 0;
                        var unid = request.GetValue("uniqueid");
                        if (string.IsNullOrEmpty(unid))
                        {
                            // A client that sends no "uniqueid" gets one derived from license
                            // type, process id, user and machine name. HeartBeat, ControlLease and
                            // DisconnectUser derive it the same way, so the client must send the
                            // same fields each time to match its own lease.
                            unid = GetUniqueID(lmh.Object.GetLicenseType(enFeature), request.GetValue("processid"), sUser, request.GetValue("machinename"));
                        }
                        if (lmh.Object.IssueLease(unid, sUser, sIPAddress, sClientRef, enFeature, sCompanyID, ref iHash, ref reason, ref idx))
                        {
                            using (new DBConnectionContext())
                            {
                                try
                                {
                                    string sCompanyDBName = sCompanyID;
                                    // Replaces the company ID with its database name. If the
                                    // lookup fails with anything other than
                                    // InvalidVersionException, the ID itself is returned as
                                    // "companydb".
                                    RestrictClientRef(ref sCompanyDBName, enFeature, sClientRef);
                                    reply.AddValue("companydb", sCompanyDBName);

                                    // Both warnings are day counts, and 0 means no warning. Each
                                    // helper logs its own errors and returns 0 instead of failing
                                    // the connection.
                                    reply.AddValue("UserWarnBackupDays", GetBackupAgeWarning(sUser, sCompanyDBName));
                                    reply.AddValue("UserWarnLicenseDays", GetKeyExipirationWarning(lmh, sUser, sCompanyDBName));
                                }
                                catch (InvalidVersionException ivex)
                                {
                                    //free the lease if thrown
                                    lmh.Object.FreeLease(unid, sUser, enFeature);
                                    throw ivex;
                                }
                            }

                            reply.AddValue("retval", true);
                            reply.AddValue("sessionhash", iHash);
                            reply.AddValue("LeaseID", lmh.Object.LeaseID());

                            GetAdditionalKeyInfo(enFeature, reply, lmh.Object);

                            // Passwords are looked up for the SQL server recorded in the session,
                            // and the reply is marked encrypted because of them.
                            reply.AddValue("executivepwd", PasswordHelper.getSqlExecPwd(sSQLSvr));
                            reply.AddValue("readonlypwd", PasswordHelper.getSqlReadPwd(sSQLSvr));
                            reply.IsEncrypted = true;
                        }
                        else
                        {
                            // Code -2 is labelled too many users. The feature's session list for
                            // this IP address and user is added to the reply before the exception
                            // is thrown.
                            if (idx == -2) //ERROR_TOO_MANY_USERS
                            {
                                reply.AddValue("sessionlist", lmh.Object.GetSessionList(((Features)Enum.Parse(typeof(Features), sFeature)), sIPAddress, sUser));
                            }

                            throw new Exception(reason + "(" + idx + ")");
                        }
                    }
                    else
                    {
                        throw new Exception("Invalid license key");
                    }
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Takes over an existing lease by the numeric "leaseid" (int.Parse throws on non-numeric
        /// text). The key is loaded without version validation. The company database comes from
        /// GetCompanyDB directly, so a failed lookup propagates instead of falling back to the
        /// company ID as ConnectUser does.
        /// </summary>
        [WebMethod]
        public string ControlLease(string sMsg)
        {
            var request = new DGXMLMessage(sMsg);
            var reply = new DGXMLMessage();

            // load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    string sFeature = request.GetValue("feature");
                    string sCompanyID = request.GetValue("company");
                    string sSQLSvr = Environment.Session.GetValue("SQLServer");
                    int iHash = 0;
                    int LeaseID = int.Parse(request.GetValue("leaseid"));

                    Features enFeature = (Features)Enum.Parse(typeof(Features), sFeature);

                    lmh.Object.LoadKey(false);
                    var unid = request.GetValue("uniqueid");
                    if (string.IsNullOrEmpty(unid))
                    {
                        unid = GetUniqueID(lmh.Object.GetLicenseType(enFeature), request.GetValue("processid"),
                                                                request.GetValue("user"), request.GetValue("machinename"));
                    }

                    // A refused takeover is reported as an exception, never as "retval" false.
                    if (lmh.Object.ControlLease(LeaseID, unid, sCompanyID, enFeature, ref iHash))
                    {
                        reply.AddValue("retval", true);
                        reply.AddValue("sessionhash", iHash);
                        reply.AddValue("LeaseID", lmh.Object.LeaseID());

                        GetAdditionalKeyInfo(enFeature, reply, lmh.Object);

                        reply.AddValue("executivepwd", PasswordHelper.getSqlExecPwd(sSQLSvr));
                        reply.AddValue("readonlypwd", PasswordHelper.getSqlReadPwd(sSQLSvr));

                        string sCompanyDBName = GetCompanyDB(sCompanyID);
                        reply.AddValue("companydb", sCompanyDBName);

                        reply.IsEncrypted = true;
                    }
                    else
                    {
                        throw new Exception("Unable to take control of the lease at this time.");
                    }
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Keeps a lease alive. "retval" is added before the check, but a failed update throws, so
        /// the reply only goes out on success.
        /// </summary>
        [WebMethod]
        public string HeartBeat(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    string sFeature = request.GetValue("feature");
                    string sUser = request.GetValue("user");
                    string sIPAddress = request.GetValue("ipaddress");

                    Features enFeature = (Features)Enum.Parse(typeof(Features), sFeature);

                    lmh.Object.LoadKey(false);

                    var unid = request.GetValue("uniqueid");
                    if (string.IsNullOrEmpty(unid))
                    {
                        unid = GetUniqueID(lmh.Object.GetLicenseType(enFeature), request.GetValue("processid"), sUser, request.GetValue("machinename"));
                    }

                    reply.AddValue("retval", true);
                    // A feature of "0" short-circuits the OR, so UpdateLease is skipped and the
                    // call always succeeds. Any other feature fails when UpdateLease returns
                    // false, which is reported as administrative termination.
                    if ((sFeature == "0" || lmh.Object.UpdateLease(unid, sUser, enFeature, sIPAddress)) == false)
                    {
                        throw new Exception("User session was administratively terminated.");
                    }
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Passes the request's numeric level and feature (int.Parse throws on non-numeric text),
        /// target name and password straight to the LMH's TerminateLease. Any refusal has to
        /// surface as an exception from that call.
        /// </summary>
        [WebMethod]
        public string TerminateLease(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    int iTermLevel = int.Parse(request.GetValue("level"));
                    string sVictim = request.GetValue("victim");
                    string sCompletePwd = request.GetValue("password");
                    int iFeature = int.Parse(request.GetValue("feature"));

                    lmh.Object.LoadKey(false, "");

                    lmh.Object.TerminateLease(iTermLevel, sVictim, sCompletePwd, iFeature);
                    reply.AddValue("retval", true);
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Frees the caller's lease, identified the same way ConnectUser identified it, and throws
        /// when the LMH reports it could not free it.
        /// </summary>
        [WebMethod]
        public string DisconnectUser(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    string sUser = request.GetValue("user");
                    string sFeature = request.GetValue("feature");
                    Features enFeature = (Features)Enum.Parse(typeof(Features), sFeature);
                    lmh.Object.LoadKey(false);

                    var unid = request.GetValue("uniqueid");
                    if (string.IsNullOrEmpty(unid))
                    {
                        unid = GetUniqueID(lmh.Object.GetLicenseType(enFeature), request.GetValue("processid"), sUser, request.GetValue("machinename"));
                    }

                    if (lmh.Object.FreeLease(unid, sUser, enFeature))
                    {
                        reply.AddValue("retval", true);
                    }
                    else
                    {
                        throw new Exception("Unable to disconnect user.");
                    }
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Lists every company as its ID followed by two flag digits and "[^]": the first digit is
        /// 1 when the company database's UseBranches value is "1", the second when FilterBranchData
        /// is "1". For example, "ACME" with branches on and filtering off gives "ACME10[^]".
        /// </summary>
        [WebMethod]
        public string CompanyList(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                SQLString sqs = new SQLString();
                string sList = "";

                sqs.Append("SELECT CompanyID, DBName FROM CoSystem.dbo.CoCompanies");

                Results rs;

                if (Connection.ExecuteSQLStringWithRs(sqs, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        try
                        {
                            // The same SQLString is reset and reused for each per-company query
                            // while the outer result set stays open.
                            sqs.Reset();
                            sqs.Append("SELECT Value FROM [@DBName]..CoRegValues v WHERE Name Like 'UseBranches'");
                            // The company's DBName is substituted as the database part of the
                            // bracketed name, so each query reads that company's own CoRegValues.
                            sqs.addPreparedString("@DBName", rs.FieldValue("DBName").ToString());
                            string branches = Connection.GetSingleDBValueString(sqs.getSQLString());

                            sList += rs.FieldValue("CompanyID");

                            if (branches == "1")
                                sList += "1";
                            else
                                sList += "0";

                            // If only the filter lookup fails, the entry still ends with "0[^]".
                            // If the UseBranches lookup fails, the outer catch skips the company,
                            // because its ID has not been appended yet.
                            try
                            {
                                sqs.Reset();
                                sqs.Append("SELECT Value FROM [@DBName]..CoRegValues v WHERE Name Like 'FilterBranchData'");
                                sqs.addPreparedString("@DBName", rs.FieldValue("DBName").ToString());
                                string filter = Connection.GetSingleDBValueString(sqs.getSQLString());

                                if (filter == "1")
                                    sList += "1[^]";
                                else
                                    sList += "0[^]";
                            }
                            catch
                            {
                                sList += "0[^]";
                            }
                        }
                        catch { }

                        // Stays outside the try blocks, so one failing company never stops the
                        // loop from advancing.
                        rs.MoveNext();
                    }
                }

                // Called whether or not the query succeeded.
                Connection.CloseResults(rs);

                reply.AddValue("list", sList);
                reply.AddValue("retval", true);
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Resolves the company's database name from its ID, then lists that database's branches
        /// ordered by name, excluding rows whose BranchNumber is '&lt;Split&gt;'. Each entry is
        /// "Name:ID[^]", for example "Main:5[^]".
        /// </summary>
        [WebMethod]
        public string BranchList(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                string sCompanyID = request.GetValue("company");
                string sUser = request.GetValue("user");

                SQLString s = new SQLString();
                Results r;
                string list = "";

                s.Append("SELECT c.DBName FROM CoCompanies c WHERE c.CompanyID = [@CompanyID]");
                s.addString("@CompanyID", sCompanyID);
                string sDBName = Connection.GetSingleDBValueString(s.getSQLString());

                s.Reset();
                s.Append("SELECT b.BranchName, b.BranchID FROM [@DBName]..GLBranches b WHERE b.BranchNumber <> '<Split>' ORDER BY b.BranchName");
                s.addPreparedString("@DBName", sDBName);
                if (Connection.ExecuteSQLStringWithRs(s, out r))
                {
                    while (r.HasMoreRecords())
                    {
                        list += r.FieldValue("BranchName") + ":" + r.FieldValue("BranchID").ToString() + "[^]";
                        r.MoveNext();
                    }
                }

                Connection.CloseResults(r);

                reply.AddValue("list", list);
                reply.AddValue("retval", true);
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Returns the LMH's current time as "sqlservertime".
        /// </summary>
        [WebMethod]
        public string SQLServerTime(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    reply.AddValue("sqlservertime", lmh.Object.CurrentTime());
                    reply.AddValue("retval", true);
                }
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Stores new SQL passwords for the server already recorded in the session. It does not
        /// call TryInitSQLSession, so an earlier call must have set SQLServer, or the method throws
        /// "Session not active". Empty or missing passwords are left unchanged.
        /// </summary>
        [WebMethod]
        public string ChangeSQLPWDS(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));

            string sExecPwd = request.GetValue("executivepwd");  // Raw - but ecrypt before storing.
            string sReadPwd = request.GetValue("readonlypwd");   // Raw - but encrypt before storing.

            string SQLSvr = Environment.Session.GetValue("SQLServer");
            if (string.IsNullOrEmpty(SQLSvr))
            {
                throw new GeneralException("Session not active.");
            }

            var success = false;

            try
            {
                if (sExecPwd != null && sExecPwd.Length > 0)
                {
                    // The new executive password is stored first, so InitSQLSession below reads it
                    // back and refreshes the session's SQLPwd and SQLPwdEnc before connections are
                    // prepared with the processed password.
                    PasswordHelper.setSqlExecPwd(SQLSvr, sExecPwd);

                    //legacy operation uses session context.
                    InitSQLSession(SQLSvr);

                    //final new passord delivered for prepping.
                    Connection.PrepConnections(SQLSvr, "CoSystem", DG.Environment.Common.SqlUserName,
                                               PasswordHelper.ProcessPwd(sExecPwd), "JalviVio");
                }

                if (sReadPwd != null && sReadPwd.Length > 0)
                {
                    // The read-only password is only stored. No session values or connections
                    // change for it.
                    PasswordHelper.setSqlReadPwd(SQLSvr, sReadPwd);
                }

                success = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                throw e;
            }

            reply.AddValue("retval", success);
            return reply.ToStream();
        }

        /// <summary>
        /// Stores the request's "port" as the "listenport" user setting and saves the settings.
        /// int.Parse throws on non-numeric text, and the value is written back from the parsed
        /// number, so "0080" is stored as "80".
        /// </summary>
        [WebMethod]
        public string SetPort(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            DGXMLMessage reply = new DGXMLMessage();

            //load session variables
            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            using (var userSettings = SharedResources.getUserSettingsManager())
            {
                int port = int.Parse(request.GetValue("port"));
                userSettings.Object.SetValue("listenport", port.ToString());
                userSettings.Object.Store();
                reply.AddValue("retval", true);
            }

            return reply.ToStream();
        }

        /// <summary>
        /// Records the request's "tracemsg" and "ipaddress" as one row in the system database's
        /// TraceMessages table. Returns nothing.
        /// </summary>
        [WebMethod]
        public void TraceMessage(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);

            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            sMsg = sMsg.Replace("'", "''");

            var instmt = new SQLStatement("CoSystem..TraceMessages");
            instmt.addString("Value", request.GetValue("tracemsg"));
            instmt.addString("IPAddress", request.GetValue("ipaddress"));

            using (new DBConnectionContext())
            {
                Connection.ExecuteStatement(instmt);
            }
        }

        /// <summary>
        /// Sends a fixed test message using the SMTP settings stored as system registry values,
        /// with the backup address as CC. Returns nothing, so any failure reaches the caller as a
        /// SOAP fault.
        /// </summary>
        [WebMethod]
        public void TestEmail(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);

            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            string testBody = "This is a test email sent from the e-automate JalviVio service by request.";

            using (new DBConnectionContext())
            {
                string SMTPServer = (string)CoreDB.Methods.GetCoSystemRegValue("SMTPServer", "");
                // The port falls back to 25 when no SMTPPort value is stored, and int.Parse throws
                // if the stored text is not a number.
                int SMTPPort = int.Parse(CoreDB.Methods.GetCoSystemRegValue("SMTPPort", "25").ToString());
                string SenderAddress = (string)CoreDB.Methods.GetCoSystemRegValue("SenderAddress", "");
                string CCAddress = (string)CoreDB.Methods.GetCoSystemRegValue("BackupAddress", "");
                string SMTPUsername = (string)CoreDB.Methods.GetCoSystemRegValue("SMTPUsername", "");
                string SMTPPassword = Legacy.SimpleCrypt(1, (string)CoreDB.Methods.GetCoSystemRegValue("SMTPPassword", ""), Legacy.UnMangle("ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ."), false);
                // SPA and SSL are on only when the stored text is exactly "1", and authentication
                // is used when either a user name or a password is set.
                bool SMTPUseSPA = CoreDB.Methods.GetCoSystemRegValue("SMTPUseSPA", "0").ToString() == "1";
                bool SMTPUseSSL = CoreDB.Methods.GetCoSystemRegValue("SMTPUseSSL", "0").ToString() == "1";
                bool SMTPUseAuth = !String.IsNullOrEmpty(SMTPUsername) || !String.IsNullOrEmpty(SMTPPassword);

                DG.Utils.Emailer myEmailer = new DG.Utils.Emailer();
                try
                {
                    myEmailer.SetConnectionInfo(SMTPServer, SMTPPort, SMTPUseSSL,
                        SMTPUseAuth, SMTPUsername, SMTPPassword, SMTPUseSPA);

                    myEmailer.SendMessage(SenderAddress, "e-automate test email", testBody, CCAddress);
                }
                finally
                {
                    // Disposes the emailer even when connecting or sending throws.
                    myEmailer.Dispose(); myEmailer = null;
                }
            }
        }

        #endregion

        #region AppVersion Dispatch Methods

        /// <summary>
        /// Decides which release a client should be on. For any requestor other than "eadmin" it
        /// rejects clients whose major.minor is newer than the company database version, then
        /// returns the database's ReleaseID only if an installer for this requestor exists in that
        /// release's package. Otherwise it returns "UNKNOWN". For "eadmin" it returns
        /// SystemReleaseIDGet.
        /// </summary>
        [WebMethod]
        public string CheckSystemReleaseID(string sMsg)
        {
            // Determine if the client can proceed with the connection.
            DGXMLMessage request = new DGXMLMessage(sMsg);

            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            string sRequestor = request.GetValue("requestor");

            using (new DBConnectionContext())
            {
                if (sRequestor != "eadmin")
                {
                    string sCompanyDB = GetCompanyDB(request.GetValue("companyid"));
                    //evaluate SQL version compatibility with client
                    Version verClient = new Version(request.GetValue("version"));
                    Version verDB = new Version((string)CoreDB.Methods.GetRegValue(sCompanyDB, 0, "System", "Version"));

                    // Only major and minor are compared. Database 10.2 with client 10.3 throws,
                    // while database 11.0 with client 10.9, or 10.3 with 10.3.5, passes.
                    if (verDB.Major < verClient.Major || (verDB.Major == verClient.Major && verDB.Minor < verClient.Minor))
                    {
                        throw new InvalidVersionException("The client application version is significantly newer than the given database version and the connection is not compatible.");
                    }

                    string strRelID = (string)CoreDB.Methods.GetRegValue(sCompanyDB, 0, "System", "ReleaseID");
                    // GetUpdateLocationPath returns an empty path when no package matches. The
                    // mapped result then names no file, so the File.Exists check fails and
                    // "UNKNOWN" is returned.
                    string strRelPath = MapPath(GetUpdateLocationPath(sRequestor, strRelID));
                    Trace.WriteLine("Release update path: " + strRelPath);
                    if (!String.IsNullOrEmpty(strRelPath) && File.Exists(strRelPath))
                        return strRelID; //return it as valid;
                }
                else
                {
                    return SystemReleaseIDGet();
                }
            }

            return "UNKNOWN"; //Anything without a proper update path gets evaluated as out of spec (upgrade).
        }

        /// <summary>
        /// Only "eadmin" may set the release. It marks the named package Installed, which resets
        /// any other Installed package, and then writes ReleaseID to the system registry values.
        /// Any other requestor gets NotSupportedException.
        /// </summary>
        [WebMethod]
        public void SetSystemReleaseID(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);

            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            string sRequestor = request.GetValue("requestor");
            string sRelID = request.GetValue("releaseid");

            if (sRequestor == "eadmin")
            {
                using (new DBConnectionContext())
                {
                    SetUpdateStatus(sRelID, SharedResources.PackageInfo.PackageStatus.Installed);

                    CoreDB.Methods.SetCoSystemRegValue("ReleaseID", sRelID);
                }
            }
            else
            {
                throw new NotSupportedException("It is only supported to set the system version for e-admin.");
            }
        }

        /// <summary>
        /// Looks up the web location and installer arguments for a requestor within one release.
        /// Identifiers without "_" return an empty reply without refreshing, because PackageLoad
        /// always builds release numbers as target_tag.
        /// </summary>
        [WebMethod]
        public string GetUpdateLocation(string sRequestor, string ReleaseIdentifier)
        {
            var reply = new DGXMLMessage();

            if (!String.IsNullOrEmpty(ReleaseIdentifier) && ReleaseIdentifier.Contains("_"))
            {
                PackageListRefresh();
                using (var appRef = QueuedResourceManager<List<SharedResources.PackageInfo>>.Create(SharedResources.AppVersionList))
                {
                    foreach (SharedResources.PackageInfo bld in appRef.Object)
                        if (bld.ReleaseNumber == ReleaseIdentifier)
                            foreach (SharedResources.PackageInfo.Application app in bld.AppliesList)
                                if (app.Name == sRequestor)
                                {
                                    reply.AddValue("location", bld.Location + "/" + app.Installer);
                                    //NB: no need to break them, in case the client needs specific override available installers
                                    reply.AddValue("args", app.Args);
                                }
                }
            }

            return reply.ToStream();
        }

        [WebMethod]
        public string GetUpdateLocationPath(string sRequestor, string ReleaseIdentifier)
        {
            return GetUpdateLocationPathMethod(sRequestor, ReleaseIdentifier);
        }

        /// <summary>
        /// Static form used by CheckSystemReleaseID. It returns the first matching
        /// "location/installer" web path, or an empty string when the identifier lacks "_" or
        /// nothing matches.
        /// </summary>
        public static string GetUpdateLocationPathMethod(string sRequestor, string ReleaseIdentifier)
        {
            if (!String.IsNullOrEmpty(ReleaseIdentifier) && ReleaseIdentifier.Contains("_"))
            {
                PackageListRefresh();

                using (var appRef = QueuedResourceManager<List<SharedResources.PackageInfo>>.Create(SharedResources.AppVersionList))
                {
                    foreach (SharedResources.PackageInfo bld in appRef.Object)
                        if (bld.ReleaseNumber == ReleaseIdentifier)
                            foreach (SharedResources.PackageInfo.Application app in bld.AppliesList)
                                if (app.Name == sRequestor)
                                    return bld.Location + "/" + app.Installer;
                }
            }

            return "";
        }

        #endregion

        #region Subscription Integration

        /// <summary>
        /// Encrypts outgoing and decrypts incoming subscription payloads in ValidateSubscription.
        /// It is an instance field, so each service instance builds its own helper.
        /// </summary>
        private RijndaelHelper _subenc = new RijndaelHelper("subscription");

        /// <summary>
        /// Creates the shared SOAP client on first use from the "SubscriptionServiceUrl" app
        /// setting and keeps it for every later call. Open, send and receive timeouts are each one
        /// second, so a slow endpoint fails quickly.
        /// </summary>
        private static brilavio.ServiceSoapClient dglssvc
        {
            get
            {
                if (_dglssvc == null)
                {
                    var endpoint = new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["SubscriptionServiceUrl"]);
                    var svcObj = new BasicHttpBinding { OpenTimeout = new TimeSpan(0, 0, 1), SendTimeout = new TimeSpan(0, 0, 1), ReceiveTimeout = new TimeSpan(0, 0, 1) };

                    _dglssvc = new ServiceSoapClient(svcObj, endpoint);
                }

                return _dglssvc;
            }
        }

        /// <summary>
        /// Wraps the caller's data in a ValidateRequest element, encrypts it, sends it to the
        /// subscription service and returns the decrypted answer as "responsedata". The key is
        /// loaded first so the customer number comes from it.
        /// </summary>
        [WebMethod]
        public string ValidateSubscription(string sMsg)
        {
            /*
             * This method is used by the 'EA' function fSubValidate.
             * 'feature', 'version', and 'requestdata' are all expected to be serialized
             * XML node contents.
             */
            DGXMLMessage request = new DGXMLMessage(sMsg);
            var reply = new DGXMLMessage();

            Environment.Session.Init(request.GetValue("cred"));
            TryInitSQLSession(request);

            reply.IsEncrypted = true;   // requestdata, responsedata and possibly lmiresponsedata are enveloped in encryption.

            using (new DBConnectionContext())
            {
                using (var lmh = getSessionLMH())
                {
                    StringBuilder sb = new StringBuilder();
                    XmlTextWriter xw = new XmlTextWriter(new StringWriter(sb));

                    lmh.Object.LoadKey(false, "");

                    xw.WriteStartElement("ValidateRequest");

                    xw.WriteElementString("Timestamp", DateTime.Now.ToString());

                    xw.WriteElementString("CustomerNumber", lmh.Object.GetCompany());
                    xw.WriteElementString("ApplicationID", request.GetValue("feature"));
                    xw.WriteElementString("ApplicationVersion", request.GetValue("version"));

                    // WriteElementString writes the value as element text, so any markup inside
                    // "requestdata" is escaped rather than nested as child elements.
                    xw.WriteElementString("Data", request.GetValue("requestdata"));

                    xw.WriteEndElement();   // ValidateRequest

                    var enelement = _subenc.Encrypt(sb.ToString());

                    String result = dglssvc.Validate(enelement);

                    result = _subenc.Decrypt(result);

                    reply.AddValue("responsedata", result);
                    reply.AddValue("retval", true);
                }
            }

            return reply.ToStream();
        }

        #endregion

        #region TaskEngine Register\Unregister

        /// <summary>
        /// Registers a Task Engine by "KeyName" while holding the shared engine dictionary through
        /// its resource manager, so the whole lookup and update happens under that manager. Unknown
        /// names get a new entry that starts Unregistered.
        /// </summary>
        [WebMethod]
        public string TaskEngineConnect(string sMsg)
        {
            /*
             * This method is used by the Task Engine to register it's availability and
             * capability information with the connected system.
             */
            DGXMLMessage request = new DGXMLMessage(sMsg);
            var reply = new DGXMLMessage();

            using (var mgrTaskEngineList = QueuedResourceManager<Dictionary<string, TaskEngineInfo>>.Create(SharedResources.TaskEngineList))
            {
                String sKeyName = request.GetValue("KeyName");

                TaskEngineInfo tei;

                if (mgrTaskEngineList.Object.ContainsKey(sKeyName))
                    tei = mgrTaskEngineList.Object[sKeyName];
                else
                {
                    tei = new TaskEngineInfo();
                    mgrTaskEngineList.Object.Add(sKeyName,tei);
                    tei.KeyName = sKeyName;
                    tei.LinkStatus = LinkStatus.Unregistered;
                }

                // XmlConvert.ToBoolean accepts "true", "false", "1" or "0" and throws otherwise.
                // An unparsable "EngineVersion" becomes the empty Version, 0.0.
                tei.BuiltIn = XmlConvert.ToBoolean(request.GetValue("BuiltIn"));
                tei.Uri = request.GetValue("Uri");

                Version verEngine;
                tei.EngineVersion = Version.TryParse(request.GetValue("EngineVersion"), out verEngine) ? verEngine : new Version();

                // Any engine not yet Registered is moved to Ready, logged and announced by nudging
                // the controller task. An engine already Ready is logged and nudged again on each
                // connect.
                if (tei.LinkStatus != LinkStatus.Registered)
                {
                    tei.Status = "?";
                    tei.LinkStatus = LinkStatus.Ready;
                    EventLog.Information(String.Format("Task Engine '{0}', version {1} has registered with JalviVio.", sKeyName, tei.EngineVersion));

                    CScheduler.Instance.NudgeTask(typeof(eAgent.Controller.CeAgentControllerCore));
                }
            }

            reply.AddValue("retval", true);
            return reply.ToStream();
        }

        /// <summary>
        /// Marks the engine's entry Unregistered before removing it, so code still holding that
        /// TaskEngineInfo sees the change. Dictionary.Remove on a missing key does nothing, and the
        /// unregistration is logged either way.
        /// </summary>
        [WebMethod]
        public string TaskEngineDisconnect(string sMsg)
        {
            DGXMLMessage request = new DGXMLMessage(sMsg);
            var reply = new DGXMLMessage();

            String sKeyName;
            using (var mgrTaskEngineList = QueuedResourceManager<Dictionary<string, TaskEngineInfo>>.Create(SharedResources.TaskEngineList))
            {
                sKeyName = request.GetValue("KeyName");

                if (mgrTaskEngineList.Object.ContainsKey(sKeyName))
                    mgrTaskEngineList.Object[sKeyName].LinkStatus = LinkStatus.Unregistered;

                mgrTaskEngineList.Object.Remove(sKeyName);
            }

            reply.AddValue("retval", true);
            EventLog.Information(String.Format("Task Engine '{0}' has unregistered with JalviVio.", sKeyName));
            return reply.ToStream();
        }

        #endregion

        #region Status Method
        /// <summary>
        /// Tries to create the packages directory under the application path through
        /// Tools.SubDirectoryTryCreate and reports whether it succeeded.
        /// </summary>
        public static bool PackagesDirectoryTryCreate()
        {
            return Tools.SubDirectoryTryCreate("/packages", true);
        }

        /// <summary>
        /// Builds the multi-line status text: version and bitness, machine, OS, runtime, cultures,
        /// times, the process account, the state of the packages directory, and which configured
        /// SQL servers can be reached. Errors are written into the text instead of being thrown.
        /// </summary>
        public static string ServerStatusInfo()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.AppendLine(" v" + Common.ExecutingAppVersionString(4) + (Common.ExecutingProcessBitness == 64 ? " (64bit)" : " (32bit)"));
                sb.AppendLine("Machine Name: " + System.Environment.MachineName);
                sb.AppendLine("OS Version: " + System.Environment.OSVersion);
                sb.AppendLine("CLR Version: " + System.Environment.Version);
                sb.AppendLine("Culture: " + System.Globalization.CultureInfo.CurrentCulture.Name);
                sb.AppendLine("UICulture: " + System.Globalization.CultureInfo.CurrentUICulture.Name);
                sb.AppendLine("Current Time: " + DateTime.Now.ToString());
                sb.AppendLine("Current Time RFC8601: " + DG.Utils.Conversion.General.DateToStringRFC8601(DateTime.Now));

                WindowsIdentity WinID = System.Security.Principal.WindowsIdentity.GetCurrent();
                WindowsPrincipal WinPrincipal = new System.Security.Principal.WindowsPrincipal(WinID);

                string sUserName = WinPrincipal.Identity.Name;
                sb.AppendLine("Executing under user account: " + sUserName);

                string strPath = PackagesPDir;

                try
                {
                    // A missing directory is created when possible, and the second Exists check
                    // then reports on the new directory.
                    if (!Directory.Exists(strPath) && PackagesDirectoryTryCreate())
                        sb.AppendLine("Created packages directory.");
                    
                    if (Directory.Exists(strPath))
                    {
                        sb.AppendLine("Packages directory Exists (OK). ");

                        DirectoryInfo di = new DirectoryInfo(strPath);
                        // Attributes are listed only when the directory is not hidden.
                        if (!di.Attributes.HasFlag(FileAttributes.Hidden))
                            sb.AppendLine("Packages directory attributes: " + di.Attributes.ToString());

                        // A failed read/write check throws into the catch below, which appends it
                        // as a packages path error.
                        if (DG.Utils.Directory.AccessCheckReadWrite(strPath))
                            sb.AppendLine("Required filesystem access verified (OK).");
                        else
                            throw new Exception("Required filesystem access could not be verified.");
                    }
                    else
                    {
                        sb.AppendLine("Error:  Packages directory does not exist.  This directory is required, and the current process user must have read/write access to it.  By default the directory carries the hidden attribute.");
                        sb.AppendLine(String.Format("Please create {0} and ensure that {1} has access", strPath, sUserName));
                    }
                }
                catch (Exception pe)
                {
                    sb.AppendLine(String.Format("Error accessing packages path ({0}): {1}", strPath, pe.Message));
                }
                //Check cross-server validation.
                var svrs = PasswordHelper.getSqlServerList();
                var failccess = new List<String>();

                if (svrs == null || svrs.Count == 0)
                    sb.AppendLine("No sql server relationships found.");
                else
                {

                    // Each configured server is tried with its stored executive password under the
                    // default executive user name, not the session's user. A failed open, a thrown
                    // error and a password lookup error are each recorded with a reason.
                    foreach (var svr in svrs)
                    {
                        try
                        {
                            string pwd = PasswordHelper.ProcessPwd(PasswordHelper.getSqlExecPwd(svr));
                            try
                            {
                                if (!Connection.OpenConnection(svr, Common.SystemDatabaseName, Common.DEFAULTSQLEXECUSERNAME, pwd, Common.ExecutingAppName))
                                    failccess.Add(svr + " (connection failed)");
                            }
                            catch
                            {
                                    failccess.Add(svr + " (connection failed)");
                            }
                            finally
                            {
                                    // Closes the connection after every attempt, whether it
                                    // succeeded or not.
                                    Connection.CloseConnection();
                            }
                        }
                        catch (Exception e)
                        {
                            failccess.Add(svr + " (" + e.Message + ")");
                        }
                    }

                    var sbcfg = new StringBuilder();
                    if (failccess.Count > 0)
                    {
                        sbcfg.AppendLine("Servers not accessible:");
                        foreach (var s in failccess)
                        {
                            // Strips the reason back to the server name (text before the first
                            // space) so failed servers are dropped from the list. With A and B
                            // configured and B failing, the output is "Configured servers: A"
                            // followed by " --->B (connection failed)".
                            svrs.Remove(s.Substring(0, s.IndexOf(' ')));
                            sbcfg.AppendLine(" --->" + s);
                        }
                    }

                    sb.AppendLine("Configured servers: " + String.Join(",", svrs.ToArray()));
                    sb.Append(sbcfg);   // Only if there is anything.
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                sb.AppendLine("Error occurred verifying system status: " + e.Message);
            }
            
            return sb.ToString();
        }
        /// <summary>
        /// Maps a web path to a physical path after stripping leading slashes. When there is no
        /// current HTTP request, the first call throws, and the path is combined with the hosting
        /// environment's physical root instead, so static helpers work outside a request.
        /// </summary>
        public static string MapPath(string sWebPath)
        {
            try
            {
                return HttpContext.Current.Server.MapPath(sWebPath.TrimStart(new char[] {'/', '\\'}));
            }
            catch
            {
                //requires System.Web.Hosting library - assembly.
                return System.IO.Path.GetFullPath(System.IO.Path.Combine(System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath, sWebPath.TrimStart(new char[] { '/', '\\' })));
            }
        }

        /// <summary>
        /// Leaves the session untouched and returns false when the message has no "sqlserver" or it
        /// is empty.
        /// </summary>
        public static bool TryInitSQLSession(DGXMLMessage msg)
        {
            string sqlsvr;
            if (msg.TryGetValue("sqlserver", out sqlsvr) && !string.IsNullOrEmpty(sqlsvr))
                return InitSQLSession(sqlsvr);
            return false;
        }

        /// <summary>
        /// Always records the server and the configured SQL user name in the session. The encrypted
        /// and processed passwords are set only when a stored executive password exists for that
        /// server, and the return value says whether one did; otherwise any SQLPwd from earlier
        /// stays.
        /// </summary>
        public static bool InitSQLSession(string svr)
        {
            string sqlusr = DG.Environment.Common.SqlUserName;
            string regpwd = PasswordHelper.getSqlExecPwd(svr);

            Environment.Session.SetValue("SQLServer", svr);
            Environment.Session.SetValue("SQLUser", sqlusr);

            if (!string.IsNullOrEmpty(regpwd))
            {
                Environment.Session.SetValue("SQLPwdEnc", regpwd);
                Environment.Session.SetValue("SQLPwd", PasswordHelper.ProcessPwd(regpwd));
                return true;
            }

            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Looks up the product name for a feature id in CoFeatures. If the query fails, it falls
        /// back to the enum description, then to the enum's name. An undefined value such as 999
        /// ends up as "999".
        /// </summary>
        private string GetProductName(int iFeature)
        {
            string productName = "";

            SQLString s = new SQLString();
            s.Append("SELECT ProductName FROM CoFeatures c WHERE c.FeatureID = [@FeatureID]");
            s.addInt("@FeatureID", iFeature);

            Results r;
            if (Connection.ExecuteSQLStringWithRs(s, out r))
            {
                productName = r.FieldValueString("ProductName");
            }
            else
            {
                try
                {
                    productName = DG.Common.Utils.Enum.GetDescription((Features)iFeature);
                }
                catch { } //do nothing - we need to fall over in case it's not a enum feature

                if (string.IsNullOrEmpty(productName)) //in this case, fall back to the string name of the enum
                    productName = ((Features)iFeature).ToString();
            }

            Connection.CloseResults(r);
            r = null;

            return productName;
        }

        /// <summary>
        /// Returns how many days remain before the key expires when the user should be warned,
        /// otherwise 0. The check is skipped when SkipLoginKeyCheck is 1 or the key never expires.
        /// Any error is logged and leaves the count at 0.
        /// </summary>
        internal static int GetKeyExipirationWarning(QueuedResourceManager<LMH> lmh, string sUser, string sCompanyDBName)
        {
            int iDays = 0;

            try
            {
                if (1 == (int)CoreDB.Methods.GetCoSystemRegValue("SkipLoginKeyCheck", 0)) return 0;

                if (!lmh.Object.Expires()) return 0;

                // The cast truncates toward zero, so 20.9 days left counts as 20, and an expired
                // key gives zero or a negative count.
                int iTotalDays = (int)lmh.Object.ExpDate().Subtract(DateTime.Now).TotalDays;

                int iIgnoreDaysAdmin = (int)CoreDB.Methods.GetCoSystemRegValue("AdminLoginKeyCheckIgnoreDays", 30);
                int iIgnoreDaysStaff = (int)CoreDB.Methods.GetCoSystemRegValue("EveryoneLoginKeyCheckIgnoreDays", 7);

                // With the defaults of 30 and 7, 20 days left warns only members of the Admins
                // group, 5 days warns everyone, and 40 days warns no one.
                if (iTotalDays <= iIgnoreDaysAdmin && iTotalDays > iIgnoreDaysStaff)
                {
                    SQLString s = new SQLString();

                    s.Append(
    @"
IF EXISTS ( SELECT * 
    FROM [@DBName]..CoUsers u 
    LEFT JOIN [@DBName]..CoUserGroups ug ON u.UserID = ug.UserID 
    WHERE u.UserID = [@UserID] AND ug.GroupID = 'Admins' )
SELECT CAST(1 AS BIT) ELSE SELECT CAST(0 AS BIT) ");
                    s.addPreparedString("@DBName", Basic.PrepareStringSQL(sCompanyDBName));
                    s.addString("@UserID", sUser);

                    if (Connection.GetSingleDBValueBool(s.getSQLString()))
                        iDays = iTotalDays;
                }
                else if (iTotalDays <= iIgnoreDaysStaff)
                {
                    iDays = iTotalDays;
                }
            }
            catch (Exception e)
            {
                EventLog.Error(e.Message);
            }

            return iDays;
        }

        /// <summary>
        /// Returns the backup age in days when the user should be warned about it, otherwise 0. The
        /// check is skipped when DoLoginBackupCheck is 0. Only databases of type "Live" are
        /// checked, and errors are logged and leave 0.
        /// </summary>
        internal static int GetBackupAgeWarning(string sUser, string sCompanyDBName)
        {
            int iDays = 0;

            try
            {
                if (0 == (int)CoreDB.Methods.GetCoSystemRegValue("DoLoginBackupCheck", 1)) return 0;

                SQLString s = new SQLString();
                // The age is days since the newest full ('D') or differential ('I') backup. A
                // database with no such backup counts days since it was created.
                s.Append(@"
SELECT typ.DBType, (CASE WHEN MIN(DATEDIFF(day, bk.backup_finish_date, getdate())) IS NULL THEN DATEDIFF(day, sysdb.crdate, getdate()) ELSE MIN(DATEDIFF(day, bk.backup_finish_date, getdate())) END) [BackupAgeDays] 
FROM CoSystem..CoCompanies cmp 
    INNER JOIN CoSystem..CoDBTypes typ ON typ.DBTypeID = cmp.DBTypeID 
    LEFT JOIN MSDB..Backupset bk ON bk.database_name = cmp.DBName AND bk.type IN ('D', 'I') 
    INNER JOIN Master..Sysdatabases sysdb ON sysdb.Name = cmp.DBName 
WHERE cmp.DBName = [@DBName] 
GROUP BY cmp.DBName, typ.DBType, sysdb.crdate ");

                s.addString("@DBName", sCompanyDBName);
                Results rs;
                if (Connection.ExecuteSQLStringWithRs(s, out rs))
                {
                    if (rs.FieldValueString("DBType") == "Live")
                    {
                        int iTotalDays = rs.FieldValueInt("BackupAgeDays");

                        int iIgnoreDaysAdmin = (int)CoreDB.Methods.GetCoSystemRegValue("AdminLoginBackupIgnoreDays", 3);
                        int iIgnoreDaysStaff = (int)CoreDB.Methods.GetCoSystemRegValue("EveryoneLoginBackupIgnoreDays", 5);

                        // With the defaults of 3 and 5, a 4-day-old backup warns only Admins, a
                        // 6-day-old one warns everyone, and 2 days warns no one.
                        if (iTotalDays > iIgnoreDaysAdmin && iTotalDays <= iIgnoreDaysStaff)
                        {
                            s.Reset();
                            s.Append(@"
IF EXISTS ( SELECT * 
            FROM [@DBName]..CoUsers u 
            LEFT JOIN [@DBName]..CoUserGroups ug ON u.UserID = ug.UserID 
            WHERE u.UserID = [@UserID] AND ug.GroupID = 'Admins' )
    SELECT CAST(1 AS BIT) ELSE SELECT CAST(0 AS BIT) ");
                            s.addPreparedString("@DBName", Basic.PrepareStringSQL(sCompanyDBName));
                            s.addString("@UserID", sUser);

                            if (Connection.GetSingleDBValueBool(s.getSQLString()))
                                iDays = iTotalDays;
                        }
                        else if (iTotalDays > iIgnoreDaysAdmin && iTotalDays > iIgnoreDaysStaff)
                        {
                            iDays = iTotalDays;
                        }
                    }
                }
                Connection.CloseResults(rs);
            }
            catch (Exception e)
            {
                EventLog.Error(e.Message);
            }

            return iDays;
        }

        /// <summary>
        /// Writes the given status into the install.status file of the matching release. When the
        /// status is Installed, every other build currently marked Installed is rewritten as
        /// Installable, so only the named release stays Installed in both memory and on disk.
        /// </summary>
        internal static void SetUpdateStatus(string sReleaseNumber, SharedResources.PackageInfo.PackageStatus enStatus)
        {
            PackageListRefresh();
            using (var appRef = QueuedResourceManager<List<SharedResources.PackageInfo>>.Create(SharedResources.AppVersionList))
            {
                foreach (SharedResources.PackageInfo bld in appRef.Object)
                {
                    if (bld.ReleaseNumber == sReleaseNumber)
                    {
                        string spath = bld.FilePath + "/install.status";
                        if (File.Exists(spath))
                            File.Delete(spath);
                        bld.enmStatus = enStatus;
                        File.WriteAllText(spath, bld.enmStatus.ToString());
                    }
                    else if (enStatus == SharedResources.PackageInfo.PackageStatus.Installed && bld.enmStatus == SharedResources.PackageInfo.PackageStatus.Installed)
                    {
                        //Make sure the env state is updated to reflect only the intended updated build.
                        string spath = bld.FilePath + "/install.status";
                        if (File.Exists(spath))
                            File.Delete(spath);
                        bld.enmStatus = SharedResources.PackageInfo.PackageStatus.Installable;
                        File.WriteAllText(spath, bld.enmStatus.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Reads the status file of the first matching release that has one. Without a file, or
        /// when reading or parsing fails, it returns Installable.
        /// </summary>
        internal static SharedResources.PackageInfo.PackageStatus GetUpdateStatus(string sReleaseNumber)
        {
            SharedResources.PackageInfo.PackageStatus status = SharedResources.PackageInfo.PackageStatus.Installable;

            try
            {
                PackageListRefresh();
                using (var appRef = QueuedResourceManager<List<SharedResources.PackageInfo>>.Create(SharedResources.AppVersionList))
                {
                    foreach (SharedResources.PackageInfo bld in appRef.Object)
                        if (bld.ReleaseNumber == sReleaseNumber)
                        {
                            string sPath = bld.FilePath + "/install.status";
                            if (File.Exists(sPath))
                            {
                                // The file text is parsed without trimming, so stray whitespace or
                                // a newline makes Enum.Parse throw, and the catch leaves
                                // Installable.
                                status = (SharedResources.PackageInfo.PackageStatus)Enum.Parse(typeof(SharedResources.PackageInfo.PackageStatus), File.ReadAllText(sPath)); //line sensitive
                                break;
                            }
                        }
                }
            }
            catch { }
            return status;
        }

        /// <summary>
        /// Returns the release number of the first package whose status file reads Installed, in
        /// the refresh order of descending folder name, or "UNKNOWN" when none does. Unlike
        /// GetUpdateStatus there is no catch, so unreadable or unparsable status text throws.
        /// </summary>
        internal static string GetInstalledPackage()
        {
            PackageListRefresh();
            using (var appRef = QueuedResourceManager<List<SharedResources.PackageInfo>>.Create(SharedResources.AppVersionList))
            {
                foreach (SharedResources.PackageInfo bld in appRef.Object)
                {
                    string sPath = bld.FilePath + "/install.status";
                    if (File.Exists(sPath) &&
                        (SharedResources.PackageInfo.PackageStatus)Enum.Parse(typeof(SharedResources.PackageInfo.PackageStatus), File.ReadAllText(sPath)) == SharedResources.PackageInfo.PackageStatus.Installed)
                        return bld.ReleaseNumber;
                }
            }

            return "UNKNOWN";
        }

        /// <summary>
        /// Returns the system ReleaseID (default "UNKNOWN"). When some package is marked Installed
        /// but its release number differs from that value, it throws InvalidVersionException
        /// instead.
        /// </summary>
        public static string SystemReleaseIDGet()
        {
            string sSystemRelID = (string)CoreDB.Methods.GetCoSystemRegValue("ReleaseID", "UNKNOWN");
            string sInstalledRelID = GetInstalledPackage();

            if (sInstalledRelID != "UNKNOWN" && sInstalledRelID != sSystemRelID)
                throw new InvalidVersionException("The system database on this sql server has a system release version that does not match the installed application server packageversion: " + sInstalledRelID);

            return sSystemRelID;
        }

        /// <summary>
        /// Absolute file-system path of the packages folder under the application directory.
        /// PackageLoad's Location builds the matching web path from the same relative part.
        /// </summary>
        internal static string PackagesPDir
        {
            get
            {
                return System.IO.Path.GetFullPath(Tools.PDIR + "/res/public/packages");
            }
        }

        /// <summary>
        /// Builds a PackageInfo from a package folder's install.manifest. When bVerify is set, each
        /// file listed in install.signatures is checked against its signature first. The manifest's
        /// audience is then checked, and the release number, installers, description, web location
        /// and saved status are filled in. A folder without a manifest throws.
        /// </summary>
        internal static SharedResources.PackageInfo PackageLoad(string folderpath, bool bVerify)
        {
            string strmdpath = folderpath + "\\install.manifest";

            if (File.Exists(strmdpath))
            {
                XmlDocument xdc = new XmlDocument();
                // A null resolver stops the XML loader from fetching external resources named in
                // the document.
                xdc.XmlResolver = null;

                if (bVerify)
                {
                    Trace.WriteLine("Verifying package integrity...");
                    string strsigpath = folderpath + "\\install.signatures";
                    if (!File.Exists(strsigpath))
                        throw new ApplicationException("Invalid package file:  unable to verify source authenticity.");

                    xdc.Load(strsigpath);

                    int iKeyVersion = 1;
                    try
                    {
                        // A missing version attribute makes Value throw, and the catch keeps 1.
                        // Text that is not a number leaves 0, because TryParse always writes its
                        // out argument.
                        int.TryParse(xdc.SelectSingleNode("validation/@version").Value, out iKeyVersion);
                    }
                    catch { }

                    XmlNodeList xmllst_content = xdc.SelectNodes("validation/content");
                    var signature = new PackageBuilder.DigitalSignature(PackageBuilder.Keys.GetSignatureKeyData(iKeyVersion));

                    foreach (XmlNode nodeContent in xmllst_content)
                    {
                        // Every listed file must pass. A single mismatch, a missing file or a
                        // missing attribute rejects the whole package.
                        if (!signature.CheckSignature(File.ReadAllBytes(folderpath + "\\" + nodeContent.Attributes["name"].Value), nodeContent.Attributes["signature"].Value))
                            throw new ApplicationException("Invalid package file:  unable to verify source authenticity.");
                    }
                }

                xdc = new XmlDocument();
                xdc.XmlResolver = null;
                xdc.Load(strmdpath);

                //paranoia
                Trace.WriteLine("Verifying package audience...");
                string sPackageAudience = "";
                try
                {
                    sPackageAudience = xdc.SelectSingleNode("install/audience/@value").Value;
                }
                catch { }
                PackageAudienceCheck(sPackageAudience);

                Trace.WriteLine("Loading package data...");
                XmlNode nodeInstall = xdc.SelectSingleNode("install");
                // Missing install, targetversion or releasetagnumber nodes throw here, and
                // PackageListRefresh skips the folder.
                string sTargetVer = nodeInstall.Attributes["targetversion"].Value;
                string sRelTagNum = nodeInstall.Attributes["releasetagnumber"].Value;

                XmlNodeList xmllst_for = xdc.SelectNodes("install/for");

                SharedResources.PackageInfo nxtbld = new SharedResources.PackageInfo();

                foreach (XmlNode nodeFor in xmllst_for)
                {
                    string sTargetAppFor = nodeFor.Attributes["value"].Value;

                    XmlNode nodeInstaller = nodeFor.SelectSingleNode("installer");
                    string sInstaller = nodeInstaller.Attributes["file"].Value;
                    string sArgs = "";
                    if (nodeInstaller.Attributes["args"] != null)
                        sArgs = nodeInstaller.Attributes["args"].Value;

                    nxtbld.AppliesList.Add(new SharedResources.PackageInfo.Application(sTargetAppFor, sInstaller, sArgs));
                }

                // A target version "5.1" with tag "12" becomes "5.1_12". This underscore is why
                // the lookup methods ignore identifiers without "_".
                nxtbld.ReleaseNumber = sTargetVer + "_" + sRelTagNum;
                nxtbld.Description = xdc.SelectSingleNode("install/description").Attributes["value"].Value;
                nxtbld.Location = "/res/public/packages/" + System.IO.Path.GetFileName(folderpath);
                nxtbld.FilePath = folderpath;
                string strstatepath = nxtbld.FilePath + "/install.status";
                // A status file that does not parse leaves the enum's default value, and a folder
                // with no status file starts as Available.
                if (File.Exists(strstatepath))
                    Enum.TryParse<SharedResources.PackageInfo.PackageStatus>(File.ReadAllText(strstatepath).Trim(), out nxtbld.enmStatus);
                else
                    nxtbld.enmStatus = SharedResources.PackageInfo.PackageStatus.Available;

                return nxtbld;
            }

            throw new ApplicationException("Invalid update package:  unable to load manifest.");
        }

        /// <summary>
        /// An audience containing "Cust" in any case must name, after "=", the same company the LMH
        /// reports. For example, "Cust=12345" passes only for company 12345. Any other audience
        /// must occur in the fixed list from PackageAuthsGet, so "Beta" passes and "Gamma" throws.
        /// </summary>
        private static void PackageAudienceCheck(string sPackageAudience)
        {
            if (sPackageAudience.IndexOf("Cust", StringComparison.InvariantCultureIgnoreCase) > -1)
            {
                string[] s = sPackageAudience.Split(new char[] { '=' });
                string sCust = s[1];

                // We determine the client company name, and then check against the audience parameter
                // to see if the company is eligible to apply the update.
                string sDBCustomerID = "";
                // Borrows the LMH with the current session's SQL values, so the company comes from
                // the server the caller's session points at.
                using (var lmh = getSessionLMH())
                {
                    sDBCustomerID = lmh.Object.GetCompany();
                }

                if (sDBCustomerID != sCust)
                    throw new ApplicationException("Invalid package file:  unable to verify content availability.");
            }
            else if (PackageAuthsGet().IndexOf(sPackageAudience, StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                throw new ApplicationException("Invalid package file:  unable to verify content availability.");
            }

        }

        /// <summary>
        /// Fixed list of audience names that PackageAudienceCheck accepts by case-insensitive
        /// substring search.
        /// </summary>
        private static string PackageAuthsGet()
        {
            return "QA,Alpha,Beta,LA,GA";
        }

        internal static void PackageListRefresh()
        {
            PackageListRefresh(false);
        }

        /// <summary>
        /// Reloads the shared package list from every "*_pkg" folder when forced, when a "reload"
        /// file exists in the packages folder, when more than 4 hours have passed since the last
        /// reload, or when any package folder was written after it. Otherwise the cached list is
        /// kept.
        /// </summary>
        internal static void PackageListRefresh(bool bForce)
        {
            string strPackagesPath = PackagesPDir;

            var pkgDirInfo = new DirectoryInfo(strPackagesPath);

            if (!pkgDirInfo.Exists && PackagesDirectoryTryCreate())
                pkgDirInfo = new DirectoryInfo(strPackagesPath);

            if (pkgDirInfo.Exists)
            {
                var dis = from iter in pkgDirInfo.GetDirectories("*_pkg", SearchOption.TopDirectoryOnly) orderby iter.FullName descending select iter;

                var lastRefresh = SharedResources.AppVersionTime;
                var lastChange = DateTime.MinValue;

                // The "reload" file is only checked, never deleted, so every call reloads for as
                // long as it exists.
                bool bNeedsUpdate = bForce
                                    ||
                                    File.Exists(System.IO.Path.Combine(pkgDirInfo.FullName, "reload"))
                                    ||
                                    (DateTime.Now.Subtract(lastRefresh)).TotalHours > 4;

                // Folder write times are scanned only when no other reason to reload was found,
                // and folders whose times cannot be read are skipped.
                if (!bNeedsUpdate)
                {
                    foreach (var packa in dis)
                    {
                        try
                        {
                            packa.Refresh();
                            if (packa.LastWriteTime != null)
                            {
                                if (packa.LastWriteTime.Subtract(lastChange).TotalMilliseconds > 0)
                                    lastChange = packa.LastWriteTime;
                            }
                        }
                        catch { }
                    }
                }

                if (bNeedsUpdate || lastChange.Subtract(lastRefresh).TotalMilliseconds > 0)
                {
                    // The reload time is stamped before loading, so later calls compare folder
                    // changes against the start of this reload.
                    SharedResources.AppVersionTime = DateTime.Now;

                    /* List locker */
                    using (var packagesList = QueuedResourceManager<List<SharedResources.PackageInfo>>.Create(SharedResources.AppVersionList))
                    {
                        List<SharedResources.PackageInfo> appVersions = packagesList.Object;

                        Trace.WriteLine("Reloading package list.");

                        appVersions.Clear();

                        foreach (var fdir in dis)
                        {
                            try
                            {
                                // Packages load without signature checks here, and any folder that
                                // fails to load is left out of the list. The list keeps descending
                                // folder-name order.
                                appVersions.Add(PackageLoad(fdir.FullName, false));
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Concurrent-user license types key leases by user name. Every other type keys them by
        /// machine and process, so machine "PC1" with process "42" gives "PC1_42".
        /// </summary>
        internal static string GetUniqueID(LicenseTypes licenseType, string sProcessID, string sUser, string sMachineName)
        {
            if (licenseType == LicenseTypes.FloatingConcurrentUser || licenseType == LicenseTypes.NamedConcurrentUser)
                return sUser;

            return sMachineName + "_" + sProcessID;
        }

        /// <summary>
        /// Adds key details only when the reply already says "retval" is true, so callers must add
        /// "retval" first. It runs the LMH's Cleanup, then adds expiry date, expiry flag, license
        /// version and the feature counts.
        /// </summary>
        internal static void GetAdditionalKeyInfo(Features enFeature, DGXMLMessage reply, LMH lmh)
        {
            if (reply.GetValueBool("retval"))
            {
                lmh.Cleanup();

                reply.AddValue("expdate", lmh.ExpDate());
                reply.AddValue("expires", lmh.Expires());
                reply.AddValue("licenseversion", lmh.LicenseVersion());

                GetAdditionalFeatureInfo(enFeature, reply, lmh);
            }
        }

        /// <summary>
        /// Adds the feature's user license count and its license type as a number.
        /// </summary>
        internal static void GetAdditionalFeatureInfo(Features enFeature, DGXMLMessage reply, LMH lmh)
        {
            reply.AddValue("getnumberofuserlicense", lmh.GetNumberOfUserLicense(enFeature));
            reply.AddValue("licensetype", (int)lmh.GetLicenseType(enFeature));
        }

        /// <summary>
        /// Returns the database name registered for a company ID in the system database's company
        /// table.
        /// </summary>
        internal static string GetCompanyDB(string sCompanyID)
        {
            SQLString s = new SQLString();
            s.Append("SELECT DBName FROM CoSystem..CoCompanies cc WHERE CompanyID = [@CompanyID]");
            s.addString("@CompanyID", sCompanyID);

            return Connection.GetSingleDBValueString(s.getSQLString());
        }

        /// <summary>
        /// Replaces the passed company ID with its database name. InvalidVersionException is
        /// reissued, and any other failure leaves the ID unchanged.
        /// </summary>
        internal static void RestrictClientRef(ref string sCompanyID, Features enFeature, string sClientRef)
        {
            try
            {
                sCompanyID = GetCompanyDB(sCompanyID);
            }
            catch (InvalidVersionException ivex)
            {
                throw DG.Exceptions.Utils.ReissuedException(ivex);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Borrows the shared LMH from its queued manager and points it at the session's SQL
        /// server, user and password. The caller owns the returned manager and must dispose it to
        /// release the LMH. If configuration fails, it is disposed here before rethrowing so it is
        /// not held.
        /// </summary>
        public static QueuedResourceManager<LMH> getSessionLMH()
        {
            QueuedResourceManager<LMH> lmh = SharedResources.getLMHManager();

            try
            {
                lmh.Object.SetClientSqlServerInfo(Environment.Session.GetValue("SQLServer"), Environment.Session.GetValue("SQLUser"), Environment.Session.GetValue("SQLPwd"), "JalviVio");
            }
            catch (Exception)
            {
                lmh.Dispose(); //cleanup if we failed
                throw;
            }

            return lmh;
        }

        /// <summary>
        /// Connection context to the system database built from the session's SQL server, user and
        /// password under the fixed application name. It is created in using blocks so it is
        /// disposed when each request's work ends.
        /// </summary>
        private class DBConnectionContext : ConnectionContext
        {
            public DBConnectionContext() : base(Environment.Session.GetValue("SQLServer"), Common.SystemDatabaseName, Environment.Session.GetValue("SQLUser"), Environment.Session.GetValue("SQLPwd"), "JalviVio", true) { }
        }


        #endregion
    }
}
