using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DG.Controls.CustomLists;

namespace DG.Utils.UI
{
    /// <summary>
    /// Settings kept per machine and user (window places, list column widths, remembered choices):
    /// named values grouped under a key such as "ListDialogs\SC_QCONTRACTS", stored in an XML file
    /// in the user's local application data folder (the setting "MachineSettingsFile" may name another).
    /// </summary>
    public static class MachineSettings
    {
        private static readonly object _oLock = new object();
        private static Dictionary<string, Dictionary<string, string>> _colKeys;

        public static string FilePath
        {
            get
            {
                string sFile = System.Configuration.ConfigurationManager.AppSettings["MachineSettingsFile"];
                if (string.IsNullOrEmpty(sFile))
                {
                    sFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                        "DG", "MachineSettings.xml");
                }
                return sFile;
            }
        }

        #region Store

        private static Dictionary<string, Dictionary<string, string>> Keys
        {
            get
            {
                if (_colKeys == null)
                {
                    _colKeys = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
                    if (File.Exists(FilePath))
                    {
                        try
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(FilePath);
                            foreach (XmlElement elKey in doc.DocumentElement.SelectNodes("key"))
                            {
                                Dictionary<string, string> colValues = GetKey(elKey.GetAttribute("name"), true);
                                foreach (XmlElement elValue in elKey.SelectNodes("value"))
                                {
                                    colValues[elValue.GetAttribute("name")] = elValue.InnerText;
                                }
                            }
                        }
                        catch (XmlException)
                        {
                            // A damaged file counts as no settings; it is rewritten on the next save.
                        }
                    }
                }
                return _colKeys;
            }
        }

        private static Dictionary<string, string> GetKey(string sKey, bool bCreate)
        {
            Dictionary<string, string> colValues;
            if (!_colKeys.TryGetValue(sKey, out colValues) && bCreate)
            {
                colValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                _colKeys.Add(sKey, colValues);
            }
            return colValues;
        }

        private static void Save()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement elRoot = doc.CreateElement("MachineSettings");
            doc.AppendChild(elRoot);
            foreach (KeyValuePair<string, Dictionary<string, string>> oKey in _colKeys)
            {
                XmlElement elKey = doc.CreateElement("key");
                elKey.SetAttribute("name", oKey.Key);
                foreach (KeyValuePair<string, string> oValue in oKey.Value)
                {
                    XmlElement elValue = doc.CreateElement("value");
                    elValue.SetAttribute("name", oValue.Key);
                    elValue.InnerText = oValue.Value;
                    elKey.AppendChild(elValue);
                }
                elRoot.AppendChild(elKey);
            }
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            doc.Save(FilePath);
        }

        /// <summary>The value stored under key and name, or null.</summary>
        public static string GetValue(string sKey, string sName)
        {
            lock (_oLock)
            {
                Dictionary<string, string> colValues = Keys.ContainsKey(sKey) ? GetKey(sKey, false) : null;
                string sValue;
                return colValues != null && colValues.TryGetValue(sName, out sValue) ? sValue : null;
            }
        }

        /// <summary>Stores values under a key (all at once, one write of the file).</summary>
        public static void SetValues(string sKey, IEnumerable<KeyValuePair<string, string>> colValues)
        {
            lock (_oLock)
            {
                Dictionary<string, Dictionary<string, string>> colKeys = Keys;
                Dictionary<string, string> colKey = GetKey(sKey, true);
                foreach (KeyValuePair<string, string> oValue in colValues)
                {
                    colKey[oValue.Key] = oValue.Value;
                }
                Save();
            }
        }

        #endregion

        #region Property bags

        /// <summary>
        /// Fills the properties from the values stored under the key; properties with nothing stored
        /// keep the value they were given (their default).
        /// </summary>
        public static void ReadSettings(string sKey, AuProperties oProps)
        {
            foreach (string sName in oProps.Names)
            {
                string sValue = GetValue(sKey, sName);
                AuProperty oProp = oProps.Property(sName);
                if (sValue != null)
                {
                    try
                    {
                        oProp.Value = Convert.ChangeType(sValue, oProp.ValueType, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (FormatException)
                    {
                        // A stored value that no longer fits the setting's type leaves the default.
                    }
                }
            }
        }

        /// <summary>Stores every property under the key.</summary>
        public static void WriteSettings(string sKey, AuProperties oProps)
        {
            List<KeyValuePair<string, string>> colValues = new List<KeyValuePair<string, string>>();
            foreach (string sName in oProps.Names)
            {
                object oValue = oProps.Property(sName).Value;
                colValues.Add(new KeyValuePair<string, string>(sName, Convert.ToString(oValue, System.Globalization.CultureInfo.InvariantCulture)));
            }
            SetValues(sKey, colValues);
        }

        #endregion

        #region Windows and lists

        public static void SaveWindowState(string sKey, Form frm)
        {
            Rectangle rect = frm.WindowState == FormWindowState.Normal ? frm.Bounds : frm.RestoreBounds;
            SetValues(sKey, new[]
            {
                new KeyValuePair<string, string>("Left", rect.Left.ToString()),
                new KeyValuePair<string, string>("Top", rect.Top.ToString()),
                new KeyValuePair<string, string>("Width", rect.Width.ToString()),
                new KeyValuePair<string, string>("Height", rect.Height.ToString()),
                new KeyValuePair<string, string>("Maximized", (frm.WindowState == FormWindowState.Maximized).ToString()),
            });
        }

        /// <summary>
        /// Puts the form back where it was saved, if that place is still on a screen. A form not yet
        /// loaded gets its place when it loads, after the form has scaled itself to its font, so the
        /// saved size is not scaled once more.
        /// </summary>
        public static void RestoreWindowState(string sKey, Form frm)
        {
            if (!frm.IsHandleCreated)
            {
                EventHandler fnLoad = null;
                fnLoad = (s, e) =>
                {
                    frm.Load -= fnLoad;
                    ApplyWindowState(sKey, frm);
                };
                frm.Load += fnLoad;
                return;
            }
            ApplyWindowState(sKey, frm);
        }

        private static void ApplyWindowState(string sKey, Form frm)
        {
            int iLeft, iTop, iWidth, iHeight;
            if (int.TryParse(GetValue(sKey, "Left"), out iLeft) && int.TryParse(GetValue(sKey, "Top"), out iTop)
                && int.TryParse(GetValue(sKey, "Width"), out iWidth) && int.TryParse(GetValue(sKey, "Height"), out iHeight))
            {
                Rectangle rect = new Rectangle(iLeft, iTop, iWidth, iHeight);
                if (General.AllScreensSize().IntersectsWith(rect))
                {
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Bounds = rect;
                }
                if (GetValue(sKey, "Maximized") == true.ToString())
                {
                    frm.WindowState = FormWindowState.Maximized;
                }
            }
        }

        /// <summary>Stores the width of each column of the list.</summary>
        public static void SaveListState(string sKey, CustomVList lst)
        {
            List<KeyValuePair<string, string>> colValues = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < lst.Columns.Count; i++)
            {
                colValues.Add(new KeyValuePair<string, string>("Col" + i, lst.Columns[i].Width.ToString()));
            }
            SetValues(sKey, colValues);
        }

        /// <summary>Gives the list's columns the widths stored for them.</summary>
        public static void RestoreListState(string sKey, CustomVList lst)
        {
            for (int i = 0; i < lst.Columns.Count; i++)
            {
                int iWidth;
                if (int.TryParse(GetValue(sKey, "Col" + i), out iWidth) && iWidth > 0)
                {
                    lst.Columns[i].Width = iWidth;
                }
            }
        }

        #endregion
    }
}
