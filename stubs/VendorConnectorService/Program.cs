// Starts the VendorConnector stand-in (see VendorConnectorServer.cs); it runs until Enter (or until killed when
// its input is not a terminal).
using System;
using System.Threading;

namespace VendorConnectorService
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: VendorConnectorService.exe <prefix, e.g. http://127.0.0.1:18653/> <store.xml>");
                return 1;
            }
            using (new VendorConnectorServer(args[0], args[1]))
            {
                Console.WriteLine("VendorConnector stand-in listening on " + args[0] + " (store " + args[1] + ")");
                if (Console.IsInputRedirected) Thread.Sleep(Timeout.Infinite); else Console.ReadLine();
            }
            return 0;
        }
    }
}
