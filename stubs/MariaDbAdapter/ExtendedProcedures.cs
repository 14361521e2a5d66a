// Stands in for SQL Server's extended procedures master..xp_fixeddrives and master..xp_dirtree, which MariaDB lacks
// (its procedures cannot list the filesystem): the adapter answers them itself from the filesystem of this machine,
// where the database server runs. The one drive is the root "/"; a path "X:\a\b" given to xp_dirtree is "/a/b".
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace MariaDbAdapter
{
    internal static class ExtendedProcedures
    {
        private static readonly Regex _rxXp = new Regex(@"^\s*exec(?:ute)?\s+\[?master\]?\.(?:\[?dbo\]?)?\.\[?xp_(fixeddrives|dirtree)\]?" +
            @"(?:\s+N?'((?:[^']|'')*)'(?:\s*,\s*(\d+)(?:\s*,\s*(\d+))?)?)?\s*;?\s*$", RegexOptions.IgnoreCase);

        /// <summary>The rows of xp_fixeddrives (drive, MB free) or xp_dirtree path[, depth[, file]] (subdirectory,
        /// depth, file); null when sSQL is not one of these two calls.</summary>
        internal static DbDataReader Answer(string sSQL)
        {
            Match m = _rxXp.Match(sSQL ?? "");
            if (!m.Success) return null;
            var dt = new DataTable();
            if (m.Groups[1].Value.ToLowerInvariant() == "fixeddrives")
            {
                dt.Columns.Add("drive", typeof(string));
                dt.Columns.Add("MB free", typeof(int));
                dt.Rows.Add("/", (int)(new DriveInfo("/").AvailableFreeSpace / (1024 * 1024)));
                return dt.CreateDataReader();
            }
            dt.Columns.Add("subdirectory", typeof(string));
            dt.Columns.Add("depth", typeof(int));
            dt.Columns.Add("file", typeof(int));
            string sPath = m.Groups[2].Value.Replace("''", "'");
            int iColon = sPath.IndexOf(':'), iSlash = sPath.IndexOf('\\');
            if (iColon >= 0 && (iSlash < 0 || iColon < iSlash)) sPath = sPath.Substring(iColon + 1);   // drive part
            sPath = "/" + sPath.Replace('\\', '/').TrimStart('/');
            int iDepth = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;   // 0: every level
            bool bFiles = m.Groups[4].Success && m.Groups[4].Value != "0";
            List(dt, sPath, 1, iDepth, bFiles);
            return dt.CreateDataReader();
        }

        private static void List(DataTable dt, string sDir, int iLevel, int iDepth, bool bFiles)
        {
            string[] dirs, files;
            try { dirs = Directory.GetDirectories(sDir); files = bFiles ? Directory.GetFiles(sDir) : new string[0]; }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { return; }   // as SQL Server: no rows
            var entries = dirs.Select(d => new { Name = Path.GetFileName(d), File = 0 })
                .Concat(files.Select(f => new { Name = Path.GetFileName(f), File = 1 }));
            foreach (var e in entries.OrderBy(e => e.Name, StringComparer.OrdinalIgnoreCase))
            {
                dt.Rows.Add(e.Name, iLevel, e.File);
                if (e.File == 0 && (iDepth == 0 || iLevel < iDepth)) List(dt, Path.Combine(sDir, e.Name), iLevel + 1, iDepth, bFiles);
            }
        }
    }
}
