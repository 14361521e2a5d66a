// Stand-in for the Sage Vault ACH transaction service: starts SageHost on the address in the settings.
using System;
using System.Configuration;
using System.Threading;

namespace SageVault
{
    static class Program
    {
        static void Main()
        {
            var s = ConfigurationManager.AppSettings;
            using (SageHost host = new SageHost(s["ListenURL"], s["MerchantID"], s["MerchantKey"]))
            {
                host.Start();
                Console.WriteLine("Sage Vault stand-in listening on " + s["ListenURL"]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
