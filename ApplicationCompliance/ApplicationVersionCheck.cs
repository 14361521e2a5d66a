using System;

namespace ApplicationCompliance
{
    /// <summary>
    /// Checks that a client program matches the version of the company database it opened
    /// (registry key Core "Version", read through the open DG.DB connection the connection string names).
    /// </summary>
    public class ApplicationVersionCheck
    {
        public enum AppNames { cCONNEXCE }

        public class Result
        {
            public bool IsCompatible { get; internal set; }
        }

        /// <summary>Compatible when the database's major.minor version equals the program's.</summary>
        public Result CheckCompatibility(AppNames eApp, Version clientVersion, string sConnection)
        {
            Version dbVersion;
            var sDb = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.cCORE, "Version").Trim();
            var ok = Version.TryParse(sDb, out dbVersion)
                     && dbVersion.Major == clientVersion.Major && dbVersion.Minor == clientVersion.Minor;
            return new Result { IsCompatible = ok };
        }
    }
}
