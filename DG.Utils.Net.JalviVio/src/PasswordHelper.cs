using System;
using System.Collections.Generic;
using System.Linq;
using DG.Common.Utils.Encryption;

namespace DG.Utils.Net.JalviVio
{
    /// <summary>
    /// The SQL passwords of each SQL server this application server serves (set by ChangeSQLPWDS), kept encrypted as they
    /// were handed over (the key the clients decrypt them with) in the server's settings; the servers with a stored password
    /// are the servers it serves.
    /// </summary>
    public static class PasswordHelper
    {
        private const string EXEC = "sqlexecpwd:", READ = "sqlreadpwd:";

        public static List<string> getSqlServerList()
        {
            using (var settings = SharedResources.getUserSettingsManager())
                return settings.Object.Keys.Where(k => k.StartsWith(EXEC)).Select(k => k.Substring(EXEC.Length)).ToList();
        }

        public static string getSqlExecPwd(string sServer) { return Get(EXEC + sServer); }
        public static string getSqlReadPwd(string sServer) { return Get(READ + sServer); }
        public static void setSqlExecPwd(string sServer, string sEncPwd) { Set(EXEC + sServer, sEncPwd); }
        public static void setSqlReadPwd(string sServer, string sEncPwd) { Set(READ + sServer, sEncPwd); }

        /// <summary>The plain password of a stored (encrypted) one; the key is the one the clients decrypt it with.</summary>
        public static string ProcessPwd(string sEncPwd)
        {
            return Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType, sEncPwd, Legacy.UnMangle("ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ."), false);
        }

        private static string Get(string sKey)
        {
            using (var settings = SharedResources.getUserSettingsManager())
                return settings.Object.GetValue(sKey) ?? "";
        }

        private static void Set(string sKey, string sValue)
        {
            using (var settings = SharedResources.getUserSettingsManager())
            {
                settings.Object.SetValue(sKey, sValue);
                settings.Object.Store();
            }
        }
    }
}
