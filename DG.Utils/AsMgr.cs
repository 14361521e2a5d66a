using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DG.Utils
{
    /// <summary>
    /// Client side assembly manager: resolves assemblies that a domain cannot find by itself from
    /// the folders it was given (Init0) and the application's own folder (Init).
    /// </summary>
    public class AsMgr : MarshalByRefObject
    {
        private readonly List<string> _lstDirs = new List<string>();
        private object _oStartupKey;

        public object StartupKey { get { return _oStartupKey; } }

        /// <summary>Hooks the manager to a domain's assembly resolution.</summary>
        public void Hook(AppDomain oDomain)
        {
            oDomain.AssemblyResolve -= Domain_AssemblyResolve;
            oDomain.AssemblyResolve += Domain_AssemblyResolve;
        }

        /// <summary>Adds a folder to search.</summary>
        public void Init0(string sDir)
        {
            if (string.IsNullOrEmpty(sDir)) return;
            if (File.Exists(sDir)) sDir = Path.GetDirectoryName(sDir);
            lock (_lstDirs)
            {
                if (!_lstDirs.Contains(sDir, StringComparer.OrdinalIgnoreCase)) _lstDirs.Add(sDir);
            }
        }

        /// <summary>Keeps the startup key and searches the application's own folder.</summary>
        public void Init(object sStartupKey)
        {
            _oStartupKey = sStartupKey;
            Init0(AppDomain.CurrentDomain.BaseDirectory);
        }

        private Assembly Domain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string sName = new AssemblyName(args.Name).Name;
            foreach (Assembly oLoaded in AppDomain.CurrentDomain.GetAssemblies())
                if (string.Equals(oLoaded.GetName().Name, sName, StringComparison.OrdinalIgnoreCase)) return oLoaded;

            string[] arrDirs;
            lock (_lstDirs) { arrDirs = _lstDirs.ToArray(); }
            foreach (string sDir in arrDirs)
            {
                foreach (string sExt in new[] { ".dll", ".exe" })
                {
                    string sFile = Path.Combine(sDir, sName + sExt);
                    if (File.Exists(sFile)) return Assembly.LoadFrom(sFile);
                }
            }
            return null;
        }
    }
}
