// Stand-in for FAXCOMEXLib.FaxServer / FaxServerClass of the Windows Fax Service COM library.
// The "fax server" here is an outbox folder: appSetting "FaxServerOutbox", or <temp>/FaxServer/Outbox.
// Only the members the code calls are present.
using System;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;

namespace FAXCOMEXLib
{
    public interface FaxServer
    {
        void Connect(string bstrServerName);
        void Disconnect();
    }

    public class FaxServerClass : FaxServer
    {
        internal string OutboxPath { get; private set; }

        /// <summary>"" connects to the local server; another name gets its own outbox subfolder.</summary>
        public void Connect(string bstrServerName)
        {
            string sRoot = ConfigurationManager.AppSettings["FaxServerOutbox"];
            if (string.IsNullOrEmpty(sRoot)) sRoot = Path.Combine(Path.GetTempPath(), "FaxServer", "Outbox");
            if (!string.IsNullOrEmpty(bstrServerName)) sRoot = Path.Combine(sRoot, bstrServerName);
            Directory.CreateDirectory(sRoot);
            OutboxPath = sRoot;
        }

        public void Disconnect()
        {
            if (OutboxPath == null) throw new COMException("The fax server is not connected.", unchecked((int)0x80070102));
            OutboxPath = null;
        }
    }
}
