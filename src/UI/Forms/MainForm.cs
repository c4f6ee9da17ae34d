/*
 * Hosts the borderless installer window and turns the Installer's events into screens, status
 * messages and telemetry. Loading the form starts the installer. Each stage event switches the
 * content panel, through ChangeScreen, either to the shared mainScreen or to a newly created error
 * screen. Retry handlers on the error screens call back into the installer. Download progress is
 * limited to about one update per second and turned into a time-left estimate. Pressing the mouse
 * on the background, the logo or the main screen lets the user drag the window.
 */
using System;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using WindowsInstaller.src.Core.Installer;
using WindowsInstaller.src.Models;
using WindowsInstaller.src.Telemetry;
using WindowsInstaller.src.UI.Screens;

namespace WindowsInstaller.src.UI.Forms
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set by each constructor call, so it refers to the most recently built form.
        /// </summary>
        private static MainForm m_Instance;
        /// <summary>
        /// Null when only the parameterless constructor runs; SetupInstallerEvents and
        /// MainForm_Load both use it, so the form needs the Installer overload.
        /// </summary>
        private readonly Installer m_Installer;
        
        /// <summary>
        /// A window message and hit-test code sent together so Windows treats a click as a press on
        /// the title bar, which lets the borderless form be dragged.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();

        public static MainForm Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// The start time drives the speed estimate and the last-progress time limits how often
        /// updates are shown. MinValue lets the first nonzero report pass the one-second check.
        /// </summary>
        DateTime m_DownloadStartTime = DateTime.MinValue;
        DateTime m_DownloadLastProgress = DateTime.MinValue;

        public MainForm()
        {
            m_Instance = this;
            InitializeComponent();
        }

        /// <summary>
        /// Handlers are attached before the form loads, so events raised after MainForm_Load calls
        /// Execute reach them.
        /// </summary>
        public MainForm(Installer installer) : this()
        {
            m_Installer = installer;
            SetupInstallerEvents();
        }

        /// <summary>
        /// No subscription is removed in this class, so the installer keeps these handlers for as
        /// long as it exists.
        /// </summary>
        private void SetupInstallerEvents()
        {
            m_Installer.NetworkCheckStarted += Installer_NetworkCheckStarted;
            m_Installer.NetworkCheckFailed += Installer_NetworkCheckFailed;

            m_Installer.FetchManifestStarted += Installer_FetchManifestStarted;
            m_Installer.FetchManifestFailed += Installer_FetchManifestFailed;

            m_Installer.DiskSpaceError += Installer_DiskSpaceError;

            m_Installer.MsiDownloadStarted += Installer_MsiDownloadStarted;
            m_Installer.MsiDownloadProgress += Installer_MsiDownloadProgress;
            m_Installer.MsiDownloadSuccess += Installer_MsiDownloadSuccess;
            m_Installer.MsiDownloadFailed += Installer_MsiDownloadFailed;

            m_Installer.MsiInstallStarted += Installer_MsiInstallStarted;
            m_Installer.MsiInstallProgress += Installer_MsiInstallProgress;
            m_Installer.MsiInstallSuccess += Installer_MsiInstallSuccess;
            m_Installer.MsiInstallError += Installer_MsiInstallError;

            m_Installer.ApplicationLaunched += Installer_ApplicationLaunched;
            m_Installer.ApplicationLaunchFailed += Installer_ApplicationLaunchFailed;
        }

        /// <summary>
        /// Each failure handler creates a new screen, which ChangeScreen disposes once another
        /// screen replaces it.
        /// </summary>
        private void Installer_DiskSpaceError(object sender, EventArgs e)
        {
            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_ERROR_DISKSPACE);

            var diskSpaceErrorScreen = new DiskSpaceErrorScreen();
            this.ChangeScreen(diskSpaceErrorScreen);
        }

        private void Installer_ApplicationLaunchFailed(object sender, System.EventArgs e)
        {
            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_APP_LAUNCH_ERROR);

            var generalErrorScreen = new GeneralErrorScreen();
            generalErrorScreen.SetMessage("Failed to launch Project Plan 365!");
            this.ChangeScreen(generalErrorScreen);
        }

        /// <summary>
        /// Sets the finished state at 100% and then closes the window straight after the launch
        /// event.
        /// </summary>
        private void Installer_ApplicationLaunched(object sender, System.EventArgs e)
        {
            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_APP_LAUNCHED);

            this.ChangeScreen(this.mainScreen);
            this.mainScreen.SetMessage("Installation was successfully completed!");

            this.mainScreen.SetProgressType(ProgressTypes.Determinate);
            this.mainScreen.SetProgress(100);

            this.Close();
        }

        private void Installer_MsiInstallError(object sender, MsiInstallErrorEventArgs e)
        {
            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_MSI_ERROR);

            var installFailedScreen = new InstallFailedScreen();
            // The exception is stored on the screen through its Error property.
            installFailedScreen.Error = e.Error;
            this.ChangeScreen(installFailedScreen);
        }

        private void Installer_MsiInstallSuccess(object sender, System.EventArgs e)
        {
            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_MSI_SUCCESS);

            this.ChangeScreen(this.mainScreen);
            this.mainScreen.SetMessage("Launching Project Plan 365...");

            this.mainScreen.SetProgressType(ProgressTypes.Indeterminate);
            this.mainScreen.SetProgress(0);
        }

        /// <summary>
        /// The installer reports no percentage here, so the indeterminate bar set when the install
        /// started stays as it is.
        /// </summary>
        private void Installer_MsiInstallProgress(object sender, System.EventArgs e)
        {

        }

        private void Installer_MsiInstallStarted(object sender, System.EventArgs e)
        {
            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_MSI_START);

            this.ChangeScreen(this.mainScreen);
            this.mainScreen.SetMessage("Installing...");
            this.mainScreen.SetProgressType(ProgressTypes.Indeterminate);
            this.mainScreen.SetProgress(0);
        }

        private void Installer_MsiDownloadFailed(object sender, MsiDownloadFailedEventArgs e)
        {
            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_DL_ERROR);

            var downloadFailedScreen = new DownloadFailedScreen();
            downloadFailedScreen.Error = e.Error;
            // Retry runs the whole Execute flow again, not only the download.
            downloadFailedScreen.Retry += DownloadFailedScreen_Retry;
            this.ChangeScreen(downloadFailedScreen);
        }

        private void DownloadFailedScreen_Retry(object sender, System.EventArgs e)
        {
            this.m_Installer.Execute();
        }

        private void Installer_MsiDownloadSuccess(object sender, System.EventArgs e)
        {
            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_DL_SUCCESS);

            this.ChangeScreen(this.mainScreen);
            this.mainScreen.SetMessage("Preparing installation...");
            this.mainScreen.SetProgressType(ProgressTypes.Indeterminate);
            this.mainScreen.SetProgress(0);
        }

        /// <summary>
        /// Example: 20 s after the download started, 10 MB of 50 MB received at 20%. The speed is
        /// 0.5 MB/s and the remaining 40 MB needs 80 s, which is shown as "Downloading... 1
        /// minute(s)".
        /// </summary>
        private void Installer_MsiDownloadProgress(object sender, DownloadProgressChangedEventArgs args)
        {
            // Reports at zero percent are skipped before any timing is read.
            if (args.ProgressPercentage == 0) return;

            var now = DateTime.Now;
            var secondsSinceLastProgress = (now - m_DownloadLastProgress).TotalSeconds;
            // A report less than one second after the last accepted one is dropped, whatever its
            // percentage.
            if (secondsSinceLastProgress < 1) return;

            m_DownloadLastProgress = now;
            this.mainScreen.SetProgress(args.ProgressPercentage);
            
            // At 100% no estimate is made; the text changes while the bar stays determinate and
            // full.
            if (args.ProgressPercentage == 100)
            {
                this.mainScreen.SetMessage("Preparing installation...");
                return;
            }

            // The average speed since the start of the download, in bytes per second, gives the
            // time left for the remaining bytes.
            double seconds = (now - m_DownloadStartTime).TotalSeconds;
            double speed = args.BytesReceived / seconds;
            var timeLeft = TimeSpan.FromSeconds((args.TotalBytesToReceive - args.BytesReceived) / speed);
            string timeLeftNumber;
            string timeLeftText;

            // Units are chosen from largest to smallest and truncated, so 1 h 59 min shows as "1
            // hour(s)" and 59.9 s as "59 second(s)".
            if (timeLeft.TotalHours >= 1)
            {
                timeLeftNumber = ((int)timeLeft.TotalHours).ToString();
                timeLeftText = "hour";
            }
            else if (timeLeft.TotalMinutes >= 1)
            {
                timeLeftNumber = ((int)timeLeft.TotalMinutes).ToString();
                timeLeftText = "minute";
            }
            else
            {
                // Above 90% with less than one whole second left, the bar turns indeterminate with
                // the preparing text instead of showing "0 second(s)".
                if (args.ProgressPercentage > 90 && (int)timeLeft.TotalSeconds == 0)
                {
                    this.mainScreen.SetMessage("Preparing installation...");
                    this.mainScreen.SetProgressType(ProgressTypes.Indeterminate);
                    this.mainScreen.SetProgress(0);
                    return;
                }


                timeLeftNumber = ((int)timeLeft.TotalSeconds).ToString();
                timeLeftText = "second";
            }

            var downloadMessage = $"Downloading... {timeLeftNumber} {timeLeftText}(s)";
            this.mainScreen.SetMessage(downloadMessage);
        }

        private void Installer_MsiDownloadStarted(object sender, EventArgs e)
        {
            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_DL_START);

            // Reset at every download start, so a retry measures speed again; the last-progress
            // time is not reset.
            m_DownloadStartTime = DateTime.Now;

            this.ChangeScreen(mainScreen);
            this.mainScreen.SetMessage("Downloading...");
            this.mainScreen.SetProgressType(ProgressTypes.Determinate);
            this.mainScreen.SetProgress(0);
        }

        private void Installer_FetchManifestStarted(object sender, EventArgs e)
        {
            // Uses the same "Downloading..." text as the MSI download, but with an indeterminate
            // bar, since this stage raises no progress event.
            this.ChangeScreen(mainScreen);
            this.mainScreen.SetMessage("Downloading...");
            this.mainScreen.SetProgressType(ProgressTypes.Indeterminate);
            this.mainScreen.SetProgress(0);
        }

        private void Installer_FetchManifestFailed(object sender, FetchManifestFailedEventArgs e)
        {
            // The exception in e is not shown; the message is fixed and this screen gets no retry
            // handler.
            var generalErrorScreen = new GeneralErrorScreen();
            generalErrorScreen.SetMessage("Failed to retrieve download information. Please try again later!");
            this.ChangeScreen(generalErrorScreen);
        }

        private void Installer_NetworkCheckStarted(object sender, EventArgs e)
        {
            this.ChangeScreen(mainScreen);
            this.mainScreen.SetMessage("Checking network connection...");
        }

        private void Installer_NetworkCheckFailed(object sender, System.EventArgs e)
        {
            var noInternetScreen = new NoInternetScreen();
            noInternetScreen.Retry += NoInternetScreen_Retry;
            this.ChangeScreen(noInternetScreen);
        }

        private void NoInternetScreen_Retry(object sender, EventArgs e)
        {
            // Repeats only the connectivity check, whereas a download retry runs Execute again.
            m_Installer.CheckNetworkConnectivityAsync();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            var title = System.Windows.Forms.Application.ProductName;
            var question = "Are you sure you want to stop Project Plan 365 installation?";
            // Answering No leaves the installation running; otherwise the force-close event is
            // tracked before the window closes.
            if (System.Windows.Forms.MessageBox.Show(this, question, title, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_FORCE_CLOSE);
            this.Close();
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Sent before Execute, so it goes out even if the first stage fails immediately.
            Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_OPEN);
            this.m_Installer.Execute();
        }

        /// <summary>
        /// Replaces the only child of panelContent. The panel must always hold exactly one control
        /// at index 0: the designer puts mainScreen there, and every swap puts one back.
        /// </summary>
        private void ChangeScreen(Control screenControl)
        {
            if (screenControl == null)
            {
                throw new ArgumentNullException("screenControl");
            }

            var oldControl = this.panelContent.Controls[0];
            // Consecutive stages that reuse mainScreen return here, so only its message and
            // progress change.
            if (screenControl == oldControl)
            {
                // don't replace the same screen
                return;
            }

            // Clear removes the old control from the panel but does not dispose it.
            this.panelContent.Controls.Clear();

            this.panelContent.Controls.Add(screenControl);
            // The layout is copied from the outgoing control, so each new screen fills the same
            // area with the same docking as mainScreen.
            screenControl.Size = oldControl.Size;
            screenControl.Location = oldControl.Location;
            screenControl.Anchor = oldControl.Anchor;
            screenControl.Dock = oldControl.Dock;

            // mainScreen is kept for reuse; any other screen is disposed once replaced and must
            // not be shown again.
            if (oldControl != this.mainScreen)
            {
                oldControl.Dispose();
            }
        }


        /// <summary>
        /// On a left press, releases mouse capture and sends the title-bar press, so Windows starts
        /// dragging the window.
        /// </summary>
        private void panelWrapper_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Capture is released first; otherwise the control that received the press would
                // keep the mouse input instead of the simulated caption press.
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        /// <summary>
        /// The same drag start as the wrapper panel, for presses on the main screen.
        /// </summary>
        private void mainScreen_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        /// <summary>
        /// The same drag start, for presses on the logo at the bottom.
        /// </summary>
        private void pbLogoButtom_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }
    }
}
