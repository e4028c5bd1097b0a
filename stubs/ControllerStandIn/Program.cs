// Starts the controller stand-in (ControllerServer.cs): ControllerStandIn.exe [controlPort [statusPort [videoSeconds]]]
using System;
using System.Threading;

namespace ControllerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            int controlPort = args.Length > 0 ? int.Parse(args[0]) : 40500;
            int statusPort = args.Length > 1 ? int.Parse(args[1]) : 40400;
            int videoSeconds = args.Length > 2 ? int.Parse(args[2]) : 3600;
            ControllerServer server = new ControllerServer(TimeSpan.FromSeconds(videoSeconds));
            server.Start(controlPort, statusPort);
            Console.WriteLine("Controller stand-in: commands on 127.0.0.1:{0}, status on 127.0.0.1:{1}", server.ControlPort, server.StatusPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
