using System;
using System.Security.Cryptography;
using System.Text;

namespace DG.DB.Utils
{
    /// <summary>
    /// Protected values (user passwords) kept as salted hashes in ProtectedData, and the failed tests of them in
    /// ProtectedDataFailures (Name, FailedName, FailDate, EnabledAfter): after MaxFailures failed tests within
    /// LockMinutes a name is locked until EnabledAfter.
    /// </summary>
    public class DGProtectedData
    {
        public const int MaxFailures = 3;
        public const int LockMinutes = 15;

        private static readonly DGProtectedData s_instance = new DGProtectedData();
        public static DGProtectedData Instance { get { return s_instance; } }

        /// <summary>The context a test is made in (the program's name).</summary>
        public class Context
        {
            public string Application = "";
        }

        public static Context ParseContext(string sApplication) { return new Context { Application = sApplication ?? "" }; }

        /// <summary>The stored value of a name; null when none is stored.</summary>
        public DGProtectedDataValue Get(DGProtectedDataValue.enmCategory eCategory, string sName)
        {
            var sql = new SQLString("SELECT Salt, Hash FROM ProtectedData WHERE Category = [@Category] AND Name = [@Name]");
            sql.addInt("@Category", (int)eCategory);
            sql.addString("@Name", sName ?? "");
            Results rs;
            DGProtectedDataValue v = null;
            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                v = new DGProtectedDataValue { Category = eCategory, Name = sName ?? "", Salt = rs.FieldValueString("Salt"), Hash = rs.FieldValueString("Hash") };
            Connection.CloseResults(rs);
            return v;
        }

        /// <summary>Stores a name's value (a new random salt and its hash), replacing the one stored.</summary>
        public void Set(DGProtectedDataValue.enmCategory eCategory, string sName, string sValue)
        {
            byte[] b = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(b);
            string sSalt = BitConverter.ToString(b).Replace("-", "").ToLowerInvariant();
            Set(eCategory, sName, new DGProtectedDataValue { Salt = sSalt, Hash = HashOf(sSalt, sValue) });
        }

        /// <summary>Stores a name's salt and hash as they are (a value taken over from another database).</summary>
        public void Set(DGProtectedDataValue.enmCategory eCategory, string sName, DGProtectedDataValue v)
        {
            var del = new SQLString("DELETE FROM ProtectedData WHERE Category = [@Category] AND Name = [@Name]");
            del.addInt("@Category", (int)eCategory);
            del.addString("@Name", sName ?? "");
            Connection.Execute(del);
            var ins = new SQLStatement("ProtectedData");
            ins.addInt("Category", (int)eCategory);
            ins.addString("Name", sName ?? "");
            ins.addString("Salt", v.Salt);
            ins.addString("Hash", v.Hash);
            Connection.ExecuteStatement(ins, SQLStatement.StatementType.Insert, false);
        }

        /// <summary>The hash stored for a value: hex SHA-256 of the salt followed by the value (UTF-8).</summary>
        public static string HashOf(string sSalt, string sValue)
        {
            using (var sha = SHA256.Create())
            {
                byte[] b = sha.ComputeHash(Encoding.UTF8.GetBytes((sSalt ?? "") + (sValue ?? "")));
                return BitConverter.ToString(b).Replace("-", "").ToLowerInvariant();
            }
        }

        /// <summary>
        /// True when sValue matches the stored value and the name is not locked. A failed test is recorded; the
        /// MaxFailures-th failure within LockMinutes locks the name.
        /// </summary>
        public bool TestValue(Context ctx, string sName, DGProtectedDataValue stored, string sValue)
        {
            sName = sName ?? "";
            var locked = new SQLString("SELECT COUNT(*) FROM ProtectedDataFailures WHERE Name = [@Name] AND EnabledAfter > GETDATE()");
            locked.addString("@Name", sName);
            if (Connection.GetSingleDBValueInt(locked) > 0) return false;

            if (stored != null && string.Equals(HashOf(stored.Salt, sValue), stored.Hash, StringComparison.OrdinalIgnoreCase))
                return true;

            var recent = new SQLString("SELECT COUNT(*) FROM ProtectedDataFailures WHERE Name = [@Name] AND FailDate > DATEADD(minute, -" + LockMinutes + ", GETDATE())");
            recent.addString("@Name", sName);
            bool bLock = Connection.GetSingleDBValueInt(recent) + 1 >= MaxFailures;
            var ins = new SQLStatement("ProtectedDataFailures");
            ins.addString("Name", sName);
            ins.addString("FailedName", sName);
            ins.addPreparedString("FailDate", "GETDATE()");
            ins.addPreparedString("EnabledAfter", bLock ? "DATEADD(minute, " + LockMinutes + ", GETDATE())" : "GETDATE()");
            Connection.ExecuteStatement(ins, SQLStatement.StatementType.Insert, false);
            return false;
        }
    }
}
