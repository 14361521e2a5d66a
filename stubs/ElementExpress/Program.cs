// Stand-in for the Worldpay Element Express hosts: starts ElementHost on the address in the settings.
using System;
using System.Configuration;
using System.Threading;

namespace ElementExpress
{
    static class Program
    {
        static void Main()
        {
            var s = ConfigurationManager.AppSettings;
            using (ElementHost host = new ElementHost(s["ListenURL"], s["AccountID"], s["AccountToken"], s["AcceptorID"]))
            {
                host.Start();
                Console.WriteLine("Element Express stand-in listening on " + s["ListenURL"]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
