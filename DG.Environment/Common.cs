using System;
using System.IO;
using System.Reflection;

namespace DG.Environment
{
    /// <summary>
    /// The program's environment: who is logged on, to which company, through which server, and
    /// what the running program is. The values live in a storage container (ISimpleDictionary) so
    /// that a host can give each session or thread its own set; by default there is one set for the
    /// whole process.
    /// </summary>
    public static class Common
    {
        #region Constants

        /// <summary>The SQL login the programs run their work under.</summary>
        public const string DEFAULTSQLEXECUSERNAME = "coexecutive";

        /// <summary>The SQL login for read-only work (reports).</summary>
        public const string DEFAULTSQLREADUSERNAME = "coreadonly";

        private const string DEFAULT_SYSTEM_DATABASE = "CoSystem";
        private const int DEFAULT_ENC_TYPE = 1;

        #endregion

        #region Storage

        private static ISimpleDictionary _dctStorage;

        /// <summary>
        /// Makes dct the store of every value of Common from now on; bInitialize fills it with the
        /// starting values first.
        /// </summary>
        public static void SetStorageContainer(ISimpleDictionary dct, bool bInitialize)
        {
            if (bInitialize)
                InitializeDict(dct);
            _dctStorage = dct;
        }

        /// <summary>
        /// A new, empty store.
        /// </summary>
        public static ISimpleDictionary CreateValDict()
        {
            return new SimpleDictionary();
        }

        /// <summary>
        /// Puts the starting value of each setting that has none yet into dct.
        /// </summary>
        public static void InitializeDict(ISimpleDictionary dct)
        {
            SetDefault(dct, "SystemDatabaseName", DEFAULT_SYSTEM_DATABASE);
            SetDefault(dct, "CurrentEncType", DEFAULT_ENC_TYPE);
            SetDefault(dct, "SqlUserName", DEFAULTSQLEXECUSERNAME);
            SetDefault(dct, "SqlReadUserName", DEFAULTSQLREADUSERNAME);
        }

        private static void SetDefault(ISimpleDictionary dct, string sKey, object oValue)
        {
            if (!dct.ContainsKey(sKey) || dct[sKey] == null)
                dct[sKey] = oValue;
        }

        private static ISimpleDictionary Storage
        {
            get
            {
                if (_dctStorage == null)
                {
                    ISimpleDictionary dct = CreateValDict();
                    InitializeDict(dct);
                    _dctStorage = dct;
                }
                return _dctStorage;
            }
        }

        /// <summary>The stored value of sKey, or null.</summary>
        public static object Value(string sKey)
        {
            ISimpleDictionary dct = Storage;
            return dct.ContainsKey(sKey) ? dct[sKey] : null;
        }

        /// <summary>Stores oValue under sKey.</summary>
        public static void Value(string sKey, object oValue)
        {
            Storage[sKey] = oValue;
        }

        private static string GetString(string sKey)
        {
            object o = Value(sKey);
            return o == null ? string.Empty : o.ToString();
        }

        private static int GetInt(string sKey)
        {
            object o = Value(sKey);
            return o == null ? 0 : Convert.ToInt32(o);
        }

        #endregion

        #region User and company

        public static string AppUserName { get { return GetString("AppUserName"); } set { Value("AppUserName", value); } }
        public static string AppPassword { get { return GetString("AppPassword"); } set { Value("AppPassword", value); } }
        public static string AppFullUserName { get { return GetString("AppFullUserName"); } set { Value("AppFullUserName", value); } }

        /// <summary>The company's key (its name in CoSystem's company list).</summary>
        public static string Company { get { return GetString("Company"); } set { Value("Company", value); } }
        public static string CompanyName { get { return GetString("CompanyName"); } set { Value("CompanyName", value); } }
        public static string CompanyDatabase { get { return GetString("CompanyDatabase"); } set { Value("CompanyDatabase", value); } }
        public static int CompanyDatabaseTypeID { get { return GetInt("CompanyDatabaseTypeID"); } set { Value("CompanyDatabaseTypeID", value); } }
        public static string CompanyDatabaseType { get { return GetString("CompanyDatabaseType"); } set { Value("CompanyDatabaseType", value); } }

        public static string DBVersionString { get { return GetString("DBVersionString"); } set { Value("DBVersionString", value); } }
        public static string DBVersionScriptMinor { get { return GetString("DBVersionScriptMinor"); } set { Value("DBVersionScriptMinor", value); } }

        #endregion

        #region Server

        public static string SqlServerName { get { return GetString("SqlServerName"); } set { Value("SqlServerName", value); } }
        public static string SqlUserName { get { return GetString("SqlUserName"); } set { Value("SqlUserName", value); } }
        /// <summary>The SQL password as the server hands it out (encrypted with SimpleCrypt).</summary>
        public static string SqlPassword { get { return GetString("SqlPassword"); } set { Value("SqlPassword", value); } }
        public static string SqlReadUserName { get { return GetString("SqlReadUserName"); } set { Value("SqlReadUserName", value); } }
        public static string SqlReadPassword { get { return GetString("SqlReadPassword"); } set { Value("SqlReadPassword", value); } }
        public static string SystemDatabaseName { get { return GetString("SystemDatabaseName"); } set { Value("SystemDatabaseName", value); } }

        /// <summary>The SimpleCrypt type used for passwords (0 plain bytes, otherwise base-64).</summary>
        public static int CurrentEncType { get { return GetInt("CurrentEncType"); } set { Value("CurrentEncType", value); } }

        /// <summary>The application server (host name) and its port.</summary>
        public static string JalviVio { get { return GetString("JalviVio"); } set { Value("JalviVio", value); } }
        public static int JalviVioPort { get { return GetInt("JalviVioPort"); } set { Value("JalviVioPort", value); } }
        public static int LeaseID { get { return GetInt("LeaseID"); } set { Value("LeaseID", value); } }
        public static int ApplicationID { get { return GetInt("ApplicationID"); } set { Value("ApplicationID", value); } }

        #endregion

        #region The running program

        private static Assembly ExecutingAssembly
        {
            get { return Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly(); }
        }

        /// <summary>The name of the running program (its assembly name).</summary>
        public static string ExecutingAppName
        {
            get
            {
                string s = GetString("ExecutingAppName");
                return s.Length > 0 ? s : ExecutingAssembly.GetName().Name;
            }
            set { Value("ExecutingAppName", value); }
        }

        /// <summary>The folder the running program was started from, without a closing separator.</summary>
        public static string ExecutingAppPath
        {
            get
            {
                string s = GetString("ExecutingAppPath");
                if (s.Length > 0)
                    return s;
                return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            }
            set { Value("ExecutingAppPath", value); }
        }

        public static Version ExecutingAppVersion
        {
            get { return ExecutingAssembly.GetName().Version; }
        }

        /// <summary>The version with its first iParts parts ("4.2" for 2, "4.2.0.17" for 4).</summary>
        public static string ExecutingAppVersionString(int iParts)
        {
            return ExecutingAppVersion.ToString(Math.Max(1, Math.Min(4, iParts)));
        }

        /// <summary>
        /// How the program names itself to the application server: its name and version, the last
        /// part being the database update revision it is synchronised with.
        /// </summary>
        public static string ExecutingAppClientRef(int iSyncRevision)
        {
            Version v = ExecutingAppVersion;
            return ExecutingAppName + " " + v.Major + "." + v.Minor + "." + v.Build + "." + iSyncRevision;
        }

        /// <summary>The client reference at logon, before any database revision is known.</summary>
        public static string ExecutingAppINITClientRef()
        {
            return ExecutingAppClientRef(0);
        }

        public static int ExecutingProcessBitness
        {
            get { return IntPtr.Size * 8; }
        }

        /// <summary>Whether the user runs the program with administrator rights.</summary>
        public static bool IsOSAdministrator
        {
            get
            {
                try
                {
                    if (System.Environment.OSVersion.Platform == PlatformID.Unix)
                        return System.Environment.UserName == "root";
                    var principal = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent());
                    return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>When the assembly was linked (the time stamp in its PE header).</summary>
        public static DateTime GetLinkerTimestamp(Assembly assembly)
        {
            const int PE_HEADER_OFFSET = 60;
            const int LINKER_TIMESTAMP_OFFSET = 8;
            try
            {
                byte[] buffer = new byte[2048];
                using (var stream = new FileStream(assembly.Location, FileMode.Open, FileAccess.Read))
                    stream.Read(buffer, 0, buffer.Length);
                int iHeader = BitConverter.ToInt32(buffer, PE_HEADER_OFFSET);
                int iSeconds = BitConverter.ToInt32(buffer, iHeader + LINKER_TIMESTAMP_OFFSET);
                DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(iSeconds);
                // Deterministic builds put a hash here rather than a time; use the file's time then.
                if (dt > DateTime.UtcNow.AddDays(1))
                    return File.GetLastWriteTime(assembly.Location);
                return dt.ToLocalTime();
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
        }

        #endregion
    }
}
