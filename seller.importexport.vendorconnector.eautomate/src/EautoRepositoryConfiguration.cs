/*
 * Holds the settings the repositories need: a connection string whose embedded password is
 * decrypted on construction, optional external-system credentials, and an export module id.
 * Equality compares every one of these fields.
 */
using System;

namespace seller.importexport.vendorconnector.eautomate
{
    public class EautoRepositoryConfiguration : IEquatable<EautoRepositoryConfiguration>
    {
        public EautoRepositoryConfiguration(string connectionstring, int exportmoduleid) : this(connectionstring, null, exportmoduleid)
        {
        }

        public EautoRepositoryConfiguration(string connectionstring, string eaconnectionstring, int exportmoduleid)
        {
            // Decrypter returns an empty string when the password markers cannot be parsed, so in
            // that case ConnectionString is empty rather than null.
            ConnectionString = Decrypter.DecryptConnectionString(connectionstring);

            if (String.IsNullOrWhiteSpace(eaconnectionstring) == false)
            {
                // Expects company,user,password,version in that order, so "C1,u1,p1,7" gives
                // EautoVersion 7. Fewer than four parts throws IndexOutOfRangeException, extra
                // parts are ignored, and a blank string leaves all four properties null.
                string[] eaElements = eaconnectionstring.Split(new string[] { "," }, StringSplitOptions.None);

                EautoCompany = eaElements[0];
                EautoUser = eaElements[1];
                EautoPassword = eaElements[2];
                EautoVersion = eaElements[3];
            }

            ExportModuleId = exportmoduleid;
        }

        public string ConnectionString { get; }
        public string EautoCompany { get; }
        public string EautoUser { get; }
        public string EautoPassword { get; }
        public string EautoVersion { get; }
        public int ExportModuleId { get; }

        public bool Equals(EautoRepositoryConfiguration other)
        {
            if (other == null) return false;

            if (StringsAreEqual(ConnectionString, other.ConnectionString)
                && StringsAreEqual(EautoCompany, other.EautoCompany)
                && StringsAreEqual(EautoUser, other.EautoUser)
                && StringsAreEqual(EautoPassword, other.EautoPassword)
                && StringsAreEqual(EautoVersion, other.EautoVersion)
                && ExportModuleId.Equals(other.ExportModuleId))
                return true;

            return false;
        }

        bool StringsAreEqual(string a, string b)
        {
            // Two nulls match; otherwise this is ordinal, case-sensitive string equality.
            return (a == null && b == null) || (a != null && a.Equals(b));
        }
    }
}
