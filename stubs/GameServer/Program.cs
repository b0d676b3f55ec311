// The stand-in game server: the console program. Usage: GameServer [PORT] (default 7272; 0 = a free port).
using System;
using System.Globalization;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            var server = new Server();
            server.Start(args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 7272);
            Console.WriteLine("district list: http://127.0.0.1:" + server.Port + Server.DistrictListPath);
            Console.WriteLine("game socket: " + server.WebSocketUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
