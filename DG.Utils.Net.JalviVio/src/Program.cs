using System;
using System.Threading;

namespace DG.Utils.Net.JalviVio
{
    /// <summary>The application server's start (in place of the Windows service): runs the web application until stopped (Enter or end of input, or SIGTERM).</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            DGServiceAppProxy.OnStartInstance(null);
            Console.WriteLine("JalviVio application server running.");
            var stop = new ManualResetEvent(false);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            if (Array.IndexOf(args, "--wait") < 0)
                new Thread(() => { Console.In.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
            stop.WaitOne();
            DGServiceAppProxy.OnStopInstance(null);
            return 0;
        }
    }
}
