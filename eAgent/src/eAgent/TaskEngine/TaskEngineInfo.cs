/*
 * Describes one task engine, built-in or remote, and derives its display host name and description
 * from KeyName and BuiltIn.
 */
using System;
using System.Text.RegularExpressions;

namespace eAgent.TaskEngine
{
    public class TaskEngineInfo
    {
        public bool BuiltIn;
        public string KeyName;
        public string Uri;
        public Version EngineVersion;
        public LinkStatus LinkStatus;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>Name.</value>
        public string HostName
        {
            get
            {
                string host = KeyName;
                // For a remote engine, only a trailing "_r" is cut, so "Main_r" becomes "Main"
                // while a built-in engine keeps "Main_r".
                if (!this.BuiltIn)
                    host = Regex.Replace(host, "_r$", "");

                return host;
            }
        }
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>Description.</value>
        public string Description
        {
            get
            {
                string desc = HostName;
                if(BuiltIn)
                    desc += " (built-in)";
                else
                    desc += " (remote)";

                return desc;
            }
        }
        
        public string Status = "?";


        public string tag = "";

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>hosted item.</returns>
        public TaskEngineInfo Clone()
        {
            // Shallow copy: strings and the Version object are shared with the original.
            return (TaskEngineInfo)this.MemberwiseClone();
        }
    }
}
