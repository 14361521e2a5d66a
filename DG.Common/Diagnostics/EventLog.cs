using System;
using System.Diagnostics;

namespace DG.Common.Diagnostics
{
    /// <summary>
    /// The program's log: each entry goes to the trace listeners and, on Windows, to the system
    /// event log under the program's name.
    /// </summary>
    public static class EventLog
    {
        private const string LOG_NAME = "Application";

        public static void Error(string sMessage)
        {
            Write(sMessage, EventLogEntryType.Error);
        }

        public static void Warning(string sMessage)
        {
            Write(sMessage, EventLogEntryType.Warning);
        }

        public static void Information(string sMessage)
        {
            Write(sMessage, EventLogEntryType.Information);
        }

        private static void Write(string sMessage, EventLogEntryType enmType)
        {
            string sSource = DG.Environment.Common.ExecutingAppName;
            Trace.WriteLine(DateTime.Now.ToString("s") + " " + enmType + " " + sSource + ": " + sMessage);
            if (System.Environment.OSVersion.Platform == PlatformID.Unix)
                return;
            try
            {
                if (!System.Diagnostics.EventLog.SourceExists(sSource))
                    System.Diagnostics.EventLog.CreateEventSource(sSource, LOG_NAME);
                System.Diagnostics.EventLog.WriteEntry(sSource, sMessage, enmType);
            }
            catch (Exception)
            {
                // Without rights to the event log the trace line is the record.
            }
        }
    }
}
