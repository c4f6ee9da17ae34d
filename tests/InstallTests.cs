/*
 * Drives the real installer against the local vendor server that VendorServerFixture starts, and
 * before each run Prepare sets up the served files for one outcome. RunInstaller collects the
 * installer's event names until a terminal one fires, and WithWindow shows MainForm the same way
 * Program does. The tests run one at a time, as the fixture's assembly attribute requires, because
 * each Prepare rewrites shared files and settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WindowsInstaller.src.Core.Installer;
using WindowsInstaller.src.UI.Forms;
using Xunit;

namespace WindowsInstaller.Tests
{
    /// <summary>
    /// One VendorServerFixture is shared by every test in this class, and with it one server
    /// process and one folder.
    /// </summary>
    public class InstallTests : IClassFixture<VendorServerFixture>
    {
        private readonly VendorServerFixture m_Server;

        public InstallTests(VendorServerFixture server)
        {
            m_Server = server;
        }

        /// <summary>
        /// Runs the guided install to its last event and returns the events that MainForm acts on.
        /// </summary>
        private List<string> RunInstaller(string outcome)
        {
            // Prepare runs before the Installer is built, so this run sees the outcome's files,
            // server URL and launch path.
            m_Server.Prepare(outcome);
            var events = new List<string>();
            bool ended = false;
            // Terminal events go through end, which also sets ended; the lock guards the list
            // against callbacks arriving on other threads.
            Action<string> end = name => { lock (events) { events.Add(name); ended = true; } };
            var installer = new Installer();
            installer.NetworkCheckFailed += (sender, e) => end("NetworkCheckFailed");
            // The exception's type name lets a theory tell which failure ended the fetch.
            installer.FetchManifestFailed += (sender, e) => end("FetchManifestFailed:" + e.Error.GetType().Name);
            installer.DiskSpaceError += (sender, e) => end("DiskSpaceError");
            installer.MsiDownloadFailed += (sender, e) => end("MsiDownloadFailed:" + e.Error.GetType().Name);
            // Progress and success only append, because the run goes on to the launch after them.
            installer.MsiInstallProgress += (sender, e) => { lock (events) events.Add("MsiInstallProgress"); };
            installer.MsiInstallSuccess += (sender, e) => { lock (events) events.Add("MsiInstallSuccess"); };
            installer.MsiInstallError += (sender, e) => end("MsiInstallError");
            installer.ApplicationLaunched += (sender, e) => end("ApplicationLaunched");
            installer.ApplicationLaunchFailed += (sender, e) => end("ApplicationLaunchFailed");
            installer.Execute();
            // Pumps what an earlier window left queued on this thread, such as a tracking post's completion.
            VendorServerFixture.WaitFor(() => { Application.DoEvents(); return ended; });
            return events;
        }

        [Fact]
        public void GuidedInstallLaunchesTheApplication()
        {
            // Equality demands exactly one progress event, and the marker then shows that the
            // launched script really ran.
            Assert.Equal(new[] { "MsiInstallProgress", "MsiInstallSuccess", "ApplicationLaunched" }, RunInstaller("good"));
            VendorServerFixture.WaitFor(() => File.Exists(m_Server.LaunchMarker));
        }

        [Theory]
        [InlineData("offline", "NetworkCheckFailed")]
        [InlineData("nocomma", "FetchManifestFailed:InvalidManifestException")]
        [InlineData("huge", "DiskSpaceError")]
        [InlineData("badhash", "MsiDownloadFailed:InvalidMsiHashException")]
        [InlineData("unsigned", "MsiInstallError")]
        [InlineData("nolaunch", "ApplicationLaunchFailed")]
        public void GuidedInstallStopsOnItsError(string outcome, string lastEvent)
        {
            // Only the final event is compared, so any progress events before an error do not
            // matter.
            Assert.Equal(lastEvent, RunInstaller(outcome).Last());
        }

        /// <summary>
        /// Shows MainForm over the given outcome, as Program starts it, and runs the check on it.
        /// </summary>
        private void WithWindow(string outcome, Action<MainForm> check)
        {
            m_Server.Prepare(outcome);
            using (var form = new MainForm(new Installer()))
            {
                form.Show();
                check(form);
            }
            // The installers of later tests must not hand their callbacks to this closed form.
            typeof(MainForm).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private void WaitForTracked(string name, long since)
        {
            // Multiline makes ^ and $ match each printed line. Only a post whose tick timestamp is
            // at least since counts, so one left by an earlier test is ignored.
            var posted = new Regex("^{\"Name\": \"" + name + "\",\"Timestamp\": ([0-9]+)}$", RegexOptions.Multiline);
            VendorServerFixture.WaitFor(() => posted.Matches(m_Server.Output).Cast<Match>().Any(match => long.Parse(match.Groups[1].Value) >= since));
        }

        [Theory]
        [InlineData("offline", "NoInternetScreen")]
        [InlineData("badhash", "DownloadFailedScreen")]
        public void WindowShowsTheOutcomesScreen(string outcome, string screen)
        {
            WithWindow(outcome, form =>
            {
                // panelContent holds the current screen as its first child.
                Control content = form.Controls.Find("panelContent", true)[0];
                // DoEvents runs queued window work on each poll, since this thread is otherwise
                // held in the wait loop.
                VendorServerFixture.WaitFor(() => { Application.DoEvents(); return content.Controls[0].GetType().Name == screen; });

                // Retry runs again, to a new instance of the same screen.
                Control shown = content.Controls[0];
                ((Button)shown.Controls.Find("btnRetry", true)[0]).PerformClick();
                // A different reference of the same type proves that a new screen was built.
                VendorServerFixture.WaitFor(() => { Application.DoEvents(); return content.Controls[0] != shown && content.Controls[0].GetType().Name == screen; });

                // A left press on the wrapper starts the drag through user32, whose stand-in it loads.
                Control wrapper = form.Controls.Find("panelWrapper", true)[0];
                // OnMouseDown is protected, so it is reached through reflection.
                MethodInfo press = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.Null(Record.Exception(() => press.Invoke(wrapper, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) })));
                // /proc/self/maps lists the libraries mapped into this process, which ties this
                // check to Linux.
                Assert.Contains("libuser32.so", File.ReadAllText("/proc/self/maps"));

                ((Button)form.Controls.Find("btnMinimize", true)[0]).PerformClick();
                VendorServerFixture.WaitFor(() => { Application.DoEvents(); return form.WindowState == FormWindowState.Minimized; });
            });
        }

        [Theory]
        [InlineData(DialogResult.No)]
        [InlineData(DialogResult.Yes)]
        public void CloseAsksFirst(DialogResult answer)
        {
            // Taken before the window opens, so only a close posted by this test satisfies
            // WaitForTracked.
            long before = DateTime.UtcNow.Ticks;
            WithWindow("offline", form =>
            {
                // A Forms timer ticks on this thread inside the question box's modal loop, which
                // PerformClick enters and waits on.
                using (var timer = new Timer { Interval = 100 })
                {
                    // The question box is a form of its own; answering it ends its modal loop.
                    timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(box => box.GetType().Name == "MessageBoxForm").ToList().ForEach(box => box.DialogResult = answer);
                    timer.Start();
                    ((Button)form.Controls.Find("btnClose", true)[0]).PerformClick();
                }
                // Yes closes and disposes the form; No leaves it open.
                Assert.Equal(answer == DialogResult.Yes, form.IsDisposed);
            });
            // Only an accepted close is expected to post the force-close event.
            if (answer == DialogResult.Yes)
                WaitForTracked("WIN_INSTALL_FORCE_CLOSE", before);
        }

        [Theory]
        [InlineData("good", 0)]
        [InlineData("badhash", 1)]
        public void SilentInstallExitCode(string outcome, int exitCode)
        {
            m_Server.Prepare(outcome);
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WindowsInstaller.exe");
            // The built executable runs under mono in its own process, so its real exit code is
            // seen; ALLUSERS=1 reaches Windows Installer as its command line.
            Process silent = Process.Start(new ProcessStartInfo("mono", $"\"{program}\" /silent ALLUSERS=1") { UseShellExecute = false });
            silent.WaitForExit();
            // badhash ends in an exception, which Main reports as 1.
            Assert.Equal(exitCode, silent.ExitCode);
        }

        [Fact]
        public void TrackedEventsReachTheServer()
        {
            long before = DateTime.UtcNow.Ticks;
            RunInstaller("good");
            // Polls the server's printed output for the success event posted after the run began.
            WaitForTracked("WIN_INSTALL_SUCCESS", before);
        }
    }
}
