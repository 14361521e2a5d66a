using System;
using System.IO;

namespace DG.Utils
{
    /// <summary>
    /// Folder checks.
    /// </summary>
    public static class Directory
    {
        /// <summary>
        /// Whether the program can create, write, read and delete a file in the folder sPath (a
        /// folder that does not exist gives false).
        /// </summary>
        public static bool AccessCheckReadWrite(string sPath)
        {
            if (string.IsNullOrEmpty(sPath) || !System.IO.Directory.Exists(sPath))
                return false;
            string sFile = System.IO.Path.Combine(sPath, "~access" + Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                File.WriteAllText(sFile, "x");
                bool bRead = File.ReadAllText(sFile) == "x";
                File.Delete(sFile);
                return bRead;
            }
            catch (Exception)
            {
                try { if (File.Exists(sFile)) File.Delete(sFile); } catch (Exception) { }
                return false;
            }
        }
    }
}
