using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Game.Tests
{
    /// <summary>
    /// The program as a player runs it: the host in its own process (the engine and the game keep static state),
    /// pointed at the stand-in server of the test, driven by typed commands on its standard input.
    /// </summary>
    public sealed class GameProcess : IDisposable
    {
        readonly Process process;
        readonly StringBuilder log = new StringBuilder();

        public GameProcess(GameServer.Server server, string dataPath, string deviceId = "test-device")
        {
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"),
                "--district-list", "http://127.0.0.1:" + server.Port + GameServer.Server.DistrictListPath,
                "--data-path", dataPath, "--device-id", deviceId })
                info.ArgumentList.Add(arg);
            process = Process.Start(info);
            process.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            process.BeginErrorReadLine();
            string first = process.StandardOutput.ReadLine();
            if (first != "ready")
                throw new InvalidOperationException("the program did not start: " + first + "\n" + Log);
        }

        public string Log { get { lock (log) return log.ToString(); } }

        /// <summary>Types one command and returns what the program answered, up to its "ok" or "error" line.</summary>
        public string Send(string command)
        {
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
            var answer = new StringBuilder();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null)
            {
                answer.AppendLine(line);
                if (line.StartsWith("ok ") || line.StartsWith("error "))
                    return answer.ToString();
            }
            throw new InvalidOperationException("the program ended: " + answer + "\n" + Log);
        }

        public string Screen()
        {
            return Send("screen");
        }

        /// <summary>Lets the program run until the screen shows the text; returns that screen.</summary>
        public string WaitFor(string text, double seconds = 30)
        {
            return WaitUntil(screen => screen.Contains(text), "show '" + text + "'", seconds);
        }

        /// <summary>Lets the program run until the screen no longer shows the text (a spinner, a popup).</summary>
        public string WaitUntilGone(string text, double seconds = 30)
        {
            return WaitUntil(screen => !screen.Contains(text), "lose '" + text + "'", seconds);
        }

        string WaitUntil(Func<string, bool> done, string what, double seconds)
        {
            var clock = Stopwatch.StartNew();
            string screen = Screen();
            while (!done(screen))
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("the screen did not " + what + ":\n" + screen + "\n" + Log);
                Send("wait 0.2");
                screen = Screen();
            }
            return screen;
        }

        /// <summary>Quits as a player does and waits for the program to end.</summary>
        public void Quit()
        {
            process.StandardInput.WriteLine("quit");
            process.StandardInput.Flush();
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill(true);
            process.Dispose();
        }
    }
}
