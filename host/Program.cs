// The program's start: applies the command-line settings (see HostSettings), builds the first scene and runs the
// player on the engine stand-in, one typed command a line on standard input (click, type, key, wait, screen, quit),
// each answered on standard output; log lines go to standard error. End of input quits too.
using System;
using Host;
using UnityEngine;

HostSettings settings;
try { settings = HostSettings.Parse(args); }
catch (ArgumentException e)
{
    Console.Error.WriteLine(e.Message);
    return 2;
}
if (settings.ServePort != null)
{
    var server = new GameServer.Server();
    server.Start(settings.ServePort.Value);
    try
    {
        foreach (string activity in settings.Activities)
        {
            var parts = activity.Split('=');
            server.State.StartActivity(parts[0], parts.Length > 1 ? double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 0);
        }
    }
    catch (ArgumentException e)
    {
        Console.Error.WriteLine(e.Message);
        return 2;
    }
    settings.DistrictListUri ??= "http://127.0.0.1:" + server.Port + GameServer.Server.DistrictListPath;
    settings.ServerUri ??= server.WebSocketUrl;
}
GameHost.Apply(settings);
GameHost.Start();
Player.Step(1);
Console.Out.WriteLine("ready");
Console.Out.Flush();
Commands.Run(Console.In, Console.Out);
Application.Quit();
return 0;
