using System;
using System.Configuration;

namespace garbeRia
{
    /// <summary>
    /// The program's appSettings, read from its configuration file. (Under Mono, System.Web's
    /// configuration can take over ConfigurationManager.AppSettings once a SOAP client is built, so
    /// the file is read directly.)
    /// </summary>
    internal static class AppSettings
    {
        private static KeyValueConfigurationCollection s_settings;

        internal static string Get(string sKey)
        {
            if (s_settings == null)
            {
                ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
                s_settings = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings;
            }
            KeyValueConfigurationElement e = s_settings[sKey];
            return e == null ? null : e.Value;
        }
    }
}
