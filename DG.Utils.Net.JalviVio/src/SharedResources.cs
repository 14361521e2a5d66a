/*
 * Holds state that every request shares through static members. The package list, its time and the
 * task engine map are open fields. The licence manager and the server settings are single objects
 * that the get methods wrap in a new QueuedResourceManager on each call. UserSettings loads "add"
 * elements from App_Data/settings.xml into a dictionary, falls back to appSettings for keys it
 * lacks, and writes the whole dictionary back on Store. PasswordHelper and DGServiceApp read and
 * write settings through this wrapper inside using blocks.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using DG.LM;
using DG.Utils.Threading;
using eAgent.TaskEngine;

namespace DG.Utils.Net.JalviVio
{
    /// <summary>State the application server's requests share: update packages, registered task engines, the licence manager and the server's settings.</summary>
    public static class SharedResources
    {
        public static List<PackageInfo> AppVersionList = new List<PackageInfo>();
        public static DateTime AppVersionTime = DateTime.MinValue;
        public static Dictionary<string, TaskEngineInfo> TaskEngineList = new Dictionary<string, TaskEngineInfo>();

        private static readonly LMH _lmh = new LMH();
        private static UserSettings _settings;

        public static QueuedResourceManager<LMH> getLMHManager()
        {
            return QueuedResourceManager<LMH>.Create(_lmh);
        }

        public static QueuedResourceManager<UserSettings> getUserSettingsManager()
        {
            // Created on first use; later calls reuse the same object, so every caller sees the
            // same dictionary.
            if (_settings == null)
                _settings = new UserSettings(Path.Combine(Tools.WORKINGDIR, "settings.xml"));
            return QueuedResourceManager<UserSettings>.Create(_settings);
        }

        /// <summary>Server settings changed at run time (listenport, ...), kept in a file; unset keys come from appSettings.</summary>
        public class UserSettings
        {
            private readonly string _sPath;
            private readonly Dictionary<string, string> _dct = new Dictionary<string, string>();

            public UserSettings(string sPath)
            {
                _sPath = sPath;
                if (File.Exists(sPath))
                {
                    var xdc = new XmlDocument();
                    xdc.Load(sPath);
                    foreach (XmlElement el in xdc.SelectNodes("settings/add"))
                        _dct[el.GetAttribute("key")] = el.GetAttribute("value");
                }
            }

            public string GetValue(string sKey)
            {
                string sVal;
                // A key stored with "" returns "", not the appSettings value; a key set in neither
                // place gives null.
                return _dct.TryGetValue(sKey, out sVal) ? sVal : ConfigurationManager.AppSettings[sKey];
            }

            public void SetValue(string sKey, string sValue) { _dct[sKey] = sValue; }

            /// <summary>
            /// A copy, so callers can iterate while values are being set. It lists only file or
            /// SetValue keys, never appSettings keys.
            /// </summary>
            public IEnumerable<string> Keys { get { return _dct.Keys.ToList(); } }

            /// <summary>
            /// Rewrites the whole file from the dictionary. Values that come only from appSettings
            /// are not written, and SetValue changes are lost until this runs.
            /// </summary>
            public void Store()
            {
                var xdc = new XmlDocument();
                var root = xdc.AppendChild(xdc.CreateElement("settings"));
                foreach (var kv in _dct)
                {
                    var el = xdc.CreateElement("add");
                    el.SetAttribute("key", kv.Key);
                    el.SetAttribute("value", kv.Value);
                    root.AppendChild(el);
                }
                xdc.Save(_sPath);
            }
        }

        /// <summary>An update package found in the packages folder (install.manifest).</summary>
        public class PackageInfo
        {
            public enum PackageStatus { New, Available, Downloaded, Installable, Installing, Installed, Failed }

            public class Application
            {
                public string Name, Installer, Args;
                public Application(string sName, string sInstaller, string sArgs) { Name = sName; Installer = sInstaller; Args = sArgs; }
            }

            public string ReleaseNumber, Description, Location, FilePath, Actions;
            public PackageStatus enmStatus;
            public List<Application> AppliesList = new List<Application>();

            /// <summary>
            /// Names joined with commas, for example "Client, Server"; an empty list gives "".
            /// </summary>
            public string AppliesTo { get { return string.Join(", ", AppliesList.Select(a => a.Name)); } }
            public string Status { get { return enmStatus.ToString(); } }
        }
    }
}
