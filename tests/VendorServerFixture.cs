using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using WindowsInstaller.src.Core;
using WindowsInstaller.src.Helpers;
using WindowsInstaller.src.Telemetry;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsInstaller.Tests
{
    /// <summary>
    /// Runs the vendor server stand-in on a free port over a temporary folder and points the
    /// installer at it; Prepare lays out the folder for one outcome.
    /// </summary>
    public sealed class VendorServerFixture : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "vendor-" + Guid.NewGuid());
        private readonly StringBuilder m_Output = new StringBuilder();
        private readonly Process m_Server;
        private readonly string m_Application;
        public readonly string Url;
        public readonly string LaunchMarker;

        public VendorServerFixture()
        {
            Directory.CreateDirectory(m_Folder);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;

            string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VendorServer.exe");
            m_Server = Process.Start(new ProcessStartInfo("mono", $"\"{server}\" \"{m_Folder}\" {port}") { UseShellExecute = false, RedirectStandardOutput = true });
            m_Server.OutputDataReceived += (sender, e) => { lock (m_Output) m_Output.AppendLine(e.Data); };
            m_Server.BeginOutputReadLine();
            WaitFor(() => Output.Contains("Serving"));

            // The application that a good install launches: it leaves a marker beside itself.
            m_Application = Path.Combine(m_Folder, "application.sh");
            LaunchMarker = m_Application + ".ran";
            File.WriteAllText(m_Application, "#!/bin/sh\ntouch \"$0.ran\"\n");
            Process.Start("chmod", $"+x \"{m_Application}\"").WaitForExit();

            // Tracking reads its endpoint once, so it is fixed to this server before any test
            // changes the setting.
            Environment.SetEnvironmentVariable("INSTALLER_SERVER_URL", Url);
            RuntimeHelpers.RunClassConstructor(typeof(Tracking).TypeHandle);
        }

        public string Output
        {
            get { lock (m_Output) return m_Output.ToString(); }
        }

        /// <summary>
        /// good, offline (no server), nocomma (manifest), badhash, unsigned (package), huge (package
        /// larger than the free disk space), nolaunch (nothing installed to launch).
        /// </summary>
        public void Prepare(string outcome)
        {
            byte[] signature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
            byte[] package = (outcome == "unsigned" ? new byte[8] : signature).Concat(new byte[100000]).ToArray();
            string packagePath = Path.Combine(m_Folder, "package.msi");
            File.WriteAllBytes(packagePath, package);
            string hash = outcome == "badhash" ? new string('0', 64) : HashHelper.GetSha256HashString(packagePath);
            if (outcome == "huge")
                using (FileStream stream = File.OpenWrite(packagePath))
                    stream.SetLength(DiskInfoHelper.GetAvailableFreeSpace(Constants.MsiDownloadLocation) + (1L << 30));
            File.WriteAllText(Path.Combine(m_Folder, "APP_WIN_INSTALLER_LIVE.txt"), Url + "/package.msi" + (outcome == "nocomma" ? "" : "," + hash));

            Environment.SetEnvironmentVariable("INSTALLER_SERVER_URL", outcome == "offline" ? "http://127.0.0.1:1" : Url);
            File.Delete(LaunchMarker);
            Constants.ApplicationExecutablePath = outcome == "nolaunch" ? m_Application + ".missing" : m_Application;
        }

        public static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            m_Server.Kill();
            File.Delete(Constants.MsiDownloadLocation);
            Directory.Delete(m_Folder, true);
        }
    }
}
