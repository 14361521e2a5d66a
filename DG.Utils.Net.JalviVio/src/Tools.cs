using System;
using System.IO;
using System.Web.Hosting;

namespace DG.Utils.Net.JalviVio
{
    /// <summary>Where the web application lives: its virtual path, its folder (the site copied into the build output) and its working folder.</summary>
    public static class Tools
    {
        public const string VDIR = "/web";

        /// <summary>The site's physical folder: the hosted application's own path, else "web" beside the program.</summary>
        public static string PDIR
        {
            get
            {
                if (HostingEnvironment.IsHosted)
                    return HostingEnvironment.ApplicationPhysicalPath.TrimEnd('/', '\\');
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web");
            }
        }

        /// <summary>Working folder (settings, upload extraction) inside the site's App_Data.</summary>
        public static string WORKINGDIR
        {
            get
            {
                string sPath = Path.GetFullPath(PDIR + "/App_Data");
                System.IO.Directory.CreateDirectory(sPath);
                return sPath;
            }
        }

        /// <summary>Whether a folder under the site's public resources (res/public) exists (created when asked and missing; false when that fails).</summary>
        public static bool SubDirectoryTryCreate(string sSubDir, bool bCreate)
        {
            string sPath = Path.GetFullPath(PDIR + "/res/public/" + sSubDir.Trim('/', '\\'));
            try
            {
                if (bCreate && !System.IO.Directory.Exists(sPath))
                    System.IO.Directory.CreateDirectory(sPath);
            }
            catch (Exception) { return false; }
            return System.IO.Directory.Exists(sPath);
        }
    }
}
