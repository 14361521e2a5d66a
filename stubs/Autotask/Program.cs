// Starts the Autotask web service stand-in (see AutotaskServer.cs); it runs until Enter (or until killed when its
// input is not a terminal).
using System;
using System.Threading;

namespace AutotaskService
{
    static class Program
    {
        static int Main(string[] args)
        {
            int iPort;
            if (args.Length < 2 || !int.TryParse(args[0], out iPort))
            {
                Console.Error.WriteLine("usage: Autotask.exe <port, e.g. 18655> <store.xml>");
                return 1;
            }
            using (AutotaskServer server = new AutotaskServer(iPort, args[1]))
            {
                Console.WriteLine("Autotask stand-in listening on " + server.ServiceUrl + " (store " + args[1] + ")");
                if (Console.IsInputRedirected) Thread.Sleep(Timeout.Infinite); else Console.ReadLine();
            }
            return 0;
        }
    }
}
