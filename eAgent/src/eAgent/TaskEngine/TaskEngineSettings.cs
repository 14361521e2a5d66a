/*
 * Keeps the program's appSettings in one Configuration object, opened on first use and then
 * reused. Get falls back to ConfigurationManager.AppSettings for keys that object lacks. Set
 * changes only that in-memory copy until Save writes it to the file.
 */
using System.Configuration;

namespace eAgent.TaskEngine
{
    /// <summary>The engine's settings: the appSettings of its program's configuration file; Set and Save write them back.</summary>
    internal class TaskEngineSettings : ISettingsProvider
    {
        private Configuration _config;

        private Configuration Config
        {
            get
            {
                // Caching matters: Set and Save must act on the same object, or Save would write a
                // freshly opened copy without the changes.
                if (_config == null) _config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                return _config;
            }
        }

        public string Get(string name)
        {
            KeyValueConfigurationElement el = Config.AppSettings.Settings[name];
            // A key missing from the opened file yields the ConfigurationManager value, which is
            // null when that has none either.
            return el == null ? ConfigurationManager.AppSettings[name] : el.Value;
        }

        public void Set(string name, string value)
        {
            if (Config.AppSettings.Settings[name] == null) Config.AppSettings.Settings.Add(name, value);
            else Config.AppSettings.Settings[name].Value = value;
        }

        public void Save()
        {
            // Modified mode writes only the settings that changed.
            Config.Save(ConfigurationSaveMode.Modified);
        }
    }
}
