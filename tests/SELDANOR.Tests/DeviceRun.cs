using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using Xunit;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SELDANOR.Tests
{
    /// <summary>
    /// Runs the app as a user does: the server stand-in on a free port, and the device program with
    /// its own HOME, the proxy setting and the commands written to its standard input.
    /// </summary>
    public sealed class DeviceRun : IDisposable
    {
        public static readonly string Root = FindRoot();
        public const string DeviceIdOne = "358240051111110";
        public const string DeviceIdTwo = "358240051111111";

        /// <summary>The phone's locale (LANG): the app shows dates and times in it.</summary>
        public static readonly CultureInfo Culture = CultureInfo.GetCultureInfo("en-US");

        /// <summary>A time of day as the app shows it.</summary>
        public static string Time(int hour, int minute)
        {
            return DateTime.Today.AddHours(hour).AddMinutes(minute).ToString("t", Culture);
        }

        private readonly List<Process> processes = new List<Process>();
        private readonly StringBuilder output = new StringBuilder();
        private Process device;
        public string Home { get; } = Directory.CreateTempSubdirectory("seldanor-home-").FullName;
        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        public string Output { get { lock (output) { return output.ToString(); } } }

        private static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "SELDANOR.slnx")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        private static string Program(string project)
        {
            string configuration = AppContext.BaseDirectory.Contains("Release") ? "Release" : "Debug";
            return Path.Combine(Root, "stubs", project, "bin", configuration, "net10.0", project + ".dll");
        }

        private Process Start(string program, string arguments, Action<ProcessStartInfo> setup)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "exec \"" + program + "\" " + arguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            setup?.Invoke(info);
            Process process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine("[stderr] " + e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            processes.Add(process);
            return process;
        }

        public DeviceRun StartServer()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Start(Program("Server"), "--port " + Port, null);
            WaitFor("listening", 60);
            return this;
        }

        public DeviceRun StartDevice(string deviceId = DeviceIdOne, bool offline = false)
        {
            device = Start(Program("Device"), "--device-id " + deviceId + (offline ? " --offline" : ""), info =>
            {
                info.Environment["HOME"] = Home;
                info.Environment["LANG"] = "en_US.UTF-8";
                info.Environment.Remove("LC_ALL");
                // The app's own URLs on this machine go straight; the licence URL it names goes
                // through the proxy to the server stand-in.
                info.Environment["no_proxy"] = "127.0.0.1,localhost";
                info.Environment.Remove("NO_PROXY");
                if (Port != 0)
                {
                    info.Environment["http_proxy"] = "http://127.0.0.1:" + Port;
                }
            });
            WaitFor("[ready]", 60);
            return this;
        }

        /// <summary>Writes one command and waits until the device has done it.</summary>
        public string Do(string command, int seconds = 30)
        {
            int start = Output.Length;
            device.StandardInput.WriteLine(command);
            WaitFor("[done] " + command, seconds, start);
            return Output.Substring(start);
        }

        public string Screen()
        {
            return Do("screen");
        }

        /// <summary>Looks at the screen until it shows the text (background work may still run).</summary>
        public string ScreenUntil(string text, int seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            string screen = Screen();
            while (!screen.Contains(text) && watch.Elapsed.TotalSeconds < seconds)
            {
                Thread.Sleep(250);
                screen = Screen();
            }
            Assert.Contains(text, screen);
            return screen;
        }

        /// <summary>Logs in as a user does, on the login screen, with this server's URL.</summary>
        public DeviceRun LogIn()
        {
            Do("type editText_primaryUrl_LoginView " + Url);
            Do("tap button_WebserviceConnect_LoginView");
            ScreenUntil("tabs: *Messages");
            return this;
        }

        /// <summary>What the server stand-in holds now.</summary>
        public JsonElement Store()
        {
            using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }))
            {
                return JsonDocument.Parse(client.GetStringAsync(Url + "_store").Result).RootElement.Clone();
            }
        }

        /// <summary>Waits until the output (from position start on) holds the text.</summary>
        public string WaitFor(string text, int seconds, int start = 0)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < seconds)
            {
                string all = Output;
                if (all.IndexOf(text, Math.Min(start, all.Length), StringComparison.Ordinal) >= 0)
                {
                    return all;
                }
                if (processes.Any(p => p.HasExited && p == device) && !text.StartsWith("[exit"))
                {
                    // What the device wrote before it ended may still be in the pipe: read it all once more.
                    device.WaitForExit();
                    all = Output;
                    if (all.IndexOf(text, Math.Min(start, all.Length), StringComparison.Ordinal) >= 0)
                    {
                        return all;
                    }
                    break;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("'" + text + "' not seen. Output:" + Environment.NewLine + Output);
        }

        public void Dispose()
        {
            foreach (Process process in processes)
            {
                try
                {
                    if (!process.HasExited)
                    {
                        process.Kill(true);
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>Starts the server stand-in on another seed file (e.g. a changed copy of seed.json).</summary>
        public DeviceRun StartServer(string data)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Start(Program("Server"), "--port " + Port + " --data \"" + data + "\"", null);
            WaitFor("listening", 60);
            return this;
        }

        /// <summary>Stops the server stand-in (its store is lost); RestartServer starts it again on the same port.</summary>
        public DeviceRun StopServer()
        {
            foreach (Process process in processes.Where(p => p.StartInfo.Arguments.Contains("Server.dll") && !p.HasExited))
            {
                process.Kill(true);
                process.WaitForExit();
            }
            return this;
        }

        public DeviceRun RestartServer()
        {
            int start = Output.Length;
            Start(Program("Server"), "--port " + Port, null);
            WaitFor("listening", 60, start);
            return this;
        }

        /// <summary>Quits the device and starts it again on the same HOME (a restart of the phone).</summary>
        public DeviceRun RestartDevice(string deviceId = DeviceIdOne, bool offline = false)
        {
            if (!device.HasExited)
            {
                device.StandardInput.WriteLine("quit");
                device.WaitForExit(30000);
            }
            int start = Output.Length;
            StartDevice(deviceId, offline);
            WaitFor("[ready]", 60, start);
            return this;
        }

        /// <summary>Lets this run's device use the server of another run (a second device on the same server).</summary>
        public DeviceRun UseServerOf(DeviceRun other)
        {
            Port = other.Port;
            return this;
        }
    }
}
