/*
 * Runs the interactive install as a chain of asynchronous steps: connectivity probe, manifest
 * fetch and parse, disk check against the MSI's reported size, download with SHA-256 verification,
 * install through msi.dll, then launch of the installed application. Each step's completion
 * callback starts the next, so Execute returns at once and progress is visible only through the
 * public events. A failure raises that step's failure event and the chain stops there. The parsed
 * Manifest travels between steps as an argument, and MSIContext feeds msi.dll's UI messages back
 * into this object's install events.
 */
using WindowsInstaller;
using WindowsInstaller.src.Core.Logging;
using WindowsInstaller.src.Helpers;
using WindowsInstaller.src.Models;
using WindowsInstaller.src.Models.Exceptions;
using WindowsInstaller.src.Telemetry;
using WindowsInstaller.src.UI.Forms;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace WindowsInstaller.src.Core.Installer
{
    public class Installer : AbstractInstaller
    {
        public event EventHandler NetworkCheckStarted;
        public event EventHandler NetworkCheckSuccess;
        public event EventHandler NetworkCheckFailed;

        public event EventHandler FetchManifestStarted;
        public event EventHandler<FetchManifestSuccessEventArgs> FetchManifestSuccess;
        public event EventHandler<FetchManifestFailedEventArgs> FetchManifestFailed;

        public event EventHandler DiskSpaceError;

        public event EventHandler MsiDownloadStarted;
        /// <summary>
        /// Subscribers receive the WebClient's own sender and progress args unchanged.
        /// </summary>
        public event DownloadProgressChangedEventHandler MsiDownloadProgress;
        public event EventHandler MsiDownloadSuccess;
        public event EventHandler<MsiDownloadFailedEventArgs> MsiDownloadFailed;

        public event EventHandler MsiInstallStarted;
        /// <summary>
        /// Raised for each Progress message with EventArgs.Empty and the MSIContext as sender, so
        /// it signals activity but carries no percentage.
        /// </summary>
        public event EventHandler MsiInstallProgress;
        public event EventHandler MsiInstallSuccess;
        public event EventHandler<MsiInstallErrorEventArgs> MsiInstallError;
        public event EventHandler ApplicationLaunched, ApplicationLaunchFailed;

        public Installer()
        {
        }

        /// <summary>
        /// Removes any MSI left by an earlier run, then schedules the probe and returns without
        /// waiting; the returned task is not kept.
        /// </summary>
        public void Execute()
        {
            this.Cleanup();
            this.CheckNetworkConnectivityAsync();
        }

        #region Steps

        // STEP 1) Check Internet Connection

        public AsyncTask<bool> CheckNetworkConnectivityAsync()
        {
            if (this.NetworkCheckStarted != null)
                this.NetworkCheckStarted(this, EventArgs.Empty);

            // Only the site root is probed, so success does not prove the manifest exists.
            return NetworkProvider.CanReachUrlAsync(Constants.ServerUrl("https://www.planner-vendor.example"), Constants.NetworkTimeoutMilliseconds,
                new AsyncTask<bool>.WorkItemCompletedDelegate(this.OnNetworkCheckResult));
        }

        private void OnNetworkCheckResult(bool canReachUrl)
        {
            Log.Instance.Debug("Connectivity = {0}", canReachUrl.ToString());
            // A false result ends the chain here; only a reachable server leads to the manifest
            // fetch.
            if (!canReachUrl)
            {
                if (this.NetworkCheckFailed != null)
                    this.NetworkCheckFailed(this, EventArgs.Empty);
            }
            else
            {
                if (this.NetworkCheckSuccess != null)
                    this.NetworkCheckSuccess(this, EventArgs.Empty);

                this.FetchManifestAsync();
            }
        }

        // STEP 2) Fetch MSI Manifest File

        public void FetchManifestAsync()
        {
            if (this.FetchManifestStarted != null)
                this.FetchManifestStarted(this, EventArgs.Empty);
            // Download errors go straight to OnFetchManifestError, while parse errors reach it
            // through the catch in OnFetchManifestResult.
            NetworkProvider.DownloadTextAsync(Constants.ServerUrl("https://www.planner-vendor.example/APP_WIN_INSTALLER_LIVE.txt"),
              new NetworkProvider.DownloadTextCompletedDelegate(this.OnFetchManifestResult),
              new NetworkProvider.DownloadFailedDelegate(this.OnFetchManifestError));
        }

        private void OnFetchManifestResult(string manifestString)
        {
            // The try also covers the success event and scheduling the disk check. An exception
            // from a FetchManifestSuccess subscriber is therefore reported as FetchManifestFailed
            // too.
            try
            {
                Manifest manifest = Manifest.FromString(manifestString);
                if (this.FetchManifestSuccess != null)
                    this.FetchManifestSuccess(this, new FetchManifestSuccessEventArgs(manifest));
                this.CheckDiskRequirementsForDownloadAsync(manifest);
            }
            catch (Exception exception)
            {
                this.OnFetchManifestError(exception);
            }
        }

        private void OnFetchManifestError(Exception error)
        {
            if (this.FetchManifestFailed != null)
                this.FetchManifestFailed(this, new FetchManifestFailedEventArgs(error));
        }

        // STEP 3) Check Disk Space

        private void CheckDiskRequirementsForDownloadAsync(Manifest manifest)
        {
            NetworkProvider.GetFileSizeAsync(manifest.MsiUrl,
                new AsyncTask<long>.WorkItemCompletedDelegate((msiSize) =>
            {
                // msiSize is -1 when the HEAD request fails or lacks a usable Content-Length, and
                // the check is then skipped so the download still runs. For example, a
                // 50,000,000-byte MSI with 40,000,000 reported free raises DiskSpaceError and
                // stops.
                if (msiSize > 0 && DiskInfoHelper.GetAvailableFreeSpace(Constants.MsiDownloadLocation) < msiSize)
                {
                    if (this.DiskSpaceError != null)
                        this.DiskSpaceError(this, EventArgs.Empty);
                    return;
                }
                this.FetchMsiAsync(manifest);
            }));
        }

        // STEP 4) Download MSI

        private void FetchMsiAsync(Manifest manifest)
        {
            if (this.MsiDownloadStarted != null)
                this.MsiDownloadStarted(this, EventArgs.Empty);
            // The completion lambda captures the manifest so the hash check can compare against
            // it.
            NetworkProvider.DownloadFileAsync(manifest.MsiUrl,
              Constants.MsiDownloadLocation, () =>
              { this.OnMsiDownloadCompleted(manifest); },
              new DownloadProgressChangedEventHandler(this.OnMsiDownloadProgress),
                new NetworkProvider.DownloadFailedDelegate(this.OnMsiDownloadFailed));
        }

        private void OnMsiDownloadCompleted(Manifest manifest)
        {
            // != on strings is ordinal and case-sensitive, so the manifest hash text must match
            // HashHelper's output format exactly.
            string downloadedMsiHash = HashHelper.GetSha256HashString(Constants.MsiDownloadLocation);
            if (downloadedMsiHash != manifest.MsiHash)
            {
                // A mismatch is reported through the download-failed event and skips the install.
                // The rejected file stays on disk until the next Cleanup.
                this.OnMsiDownloadFailed(new InvalidMsiHashException());
            }
            else
            {
                if (this.MsiDownloadSuccess != null)
                    this.MsiDownloadSuccess(this, EventArgs.Empty);
                this.RunMsi();
            }
        }

        private void OnMsiDownloadProgress(object sender, DownloadProgressChangedEventArgs args)
        {
            if (this.MsiDownloadProgress != null)
                this.MsiDownloadProgress(sender, args);
        }

        private void OnMsiDownloadFailed(Exception error)
        {
            if (this.MsiDownloadFailed != null)
                this.MsiDownloadFailed(this, new MsiDownloadFailedEventArgs(error));
        }

        // STEP 5) Install MSI

        private void RunMsi()
        {
            // Fire Install Start Event First!
            if (this.MsiInstallStarted != null)
                this.MsiInstallStarted(this, EventArgs.Empty);

            // Stays false unless MsiInstallProduct returns NoError; it alone decides, after the
            // context is torn down, whether success is tracked and the application launched.
            bool result = false;
            IntPtr hwnd = IntPtr.Zero;
            // None = 2, Default = 1, Full = 5, Basic = 3, Reduced = 4, NoChange = 0
            MsiInterop.MsiSetInternalUI((MsiInstallUILevel.SourceResOnly | MsiInstallUILevel.None), ref hwnd);
            // Intercept Progress
            using (MSIContext msiContext = new MSIContext(this))
            {
                // MsiSetExternalUI returns the handler it replaces, and the finally block restores
                // it once the install ends.
                MsiInstallUIHandler oldHandler = MsiInterop.MsiSetExternalUI(msiContext.Handler, MsiInstallLogMode.ExternalUI, IntPtr.Zero);
                try
                {
                    // Install
                    Log.Instance.Debug("MsiInterop.MsiInstallProduct {0}", Constants.MsiDownloadLocation);
                    MsiError ret = MsiInterop.MsiInstallProduct(Constants.MsiDownloadLocation, "");

                    Log.Instance.Debug("MsiInterop.MsiInstallProduct Result: {0}", ret.ToString());
                    result = (ret == MsiError.NoError);
                    if (!result)
                    {
                        // Error 112 raises the same DiskSpaceError event as the pre-download
                        // check. Any other nonzero code becomes an MsiInstallError whose message
                        // holds the code.
                        if (ret == MsiError.DiskFull)
                            throw new DiskSpaceException();
                        else
                            throw new Exception("Installation failed with result: " + ret.ToString());
                    }
                }
                catch (DiskSpaceException)
                {
                    if (this.DiskSpaceError != null)
                        this.DiskSpaceError(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    if (this.MsiInstallError != null)
                        this.MsiInstallError(this, new MsiInstallErrorEventArgs(ex));
                }
                finally
                {
                    // Restores the previous handler with a None filter before the context is
                    // disposed, so msi.dll stops calling into this object.
                    MsiInterop.MsiSetExternalUI(oldHandler, MsiInstallLogMode.None, IntPtr.Zero);
                }
            }

            // Runs whether or not the install succeeded, deleting the MSI before any success event
            // or launch.
            this.Cleanup();

            if (result)
            {
                Tracking.TrackEvent(TrackedEvents.WIN_INSTALL_SUCCESS);
                if (this.MsiInstallSuccess != null)
                    this.MsiInstallSuccess(this, EventArgs.Empty);

                this.LaunchApplication();
            }
        }

        #endregion

        #region Launch Application

        private void LaunchApplication()
        {
            try
            {
                // Candidates are tried in order: configured path, Program Files executable, then
                // the desktop shortcut. If none exists, path stays empty, Process.Start throws,
                // and the catch raises ApplicationLaunchFailed.
                string path = String.Empty;
                if (File.Exists(Constants.ApplicationExecutablePath))
                    path = Constants.ApplicationExecutablePath;
                else if (File.Exists(Constants.ApplicationExecutableProgramFilesPath))
                    path = Constants.ApplicationExecutableProgramFilesPath;
                else if (File.Exists(Constants.ApplicationDesktopLinkPath))
                    path = Constants.ApplicationDesktopLinkPath;

                Process.Start(path);

                if (this.ApplicationLaunched != null)
                    this.ApplicationLaunched(this, EventArgs.Empty);
            }
            catch (Exception)
            {
                if (this.ApplicationLaunchFailed != null)
                    this.ApplicationLaunchFailed(this, EventArgs.Empty);
            }
        }

        #endregion

        #region MSI Context

        public class MSIContext : IDisposable
        {
            private readonly Installer m_Installer;

            /// <summary>
            /// The delegate lives in a property of the context that RunMsi's using block holds to
            /// its end. This keeps the garbage collector from reclaiming it while msi.dll holds its
            /// function pointer.
            /// </summary>
            internal MsiInstallUIHandler Handler
            {
                get;
                private set;
            }

            public MSIContext(Installer installer)
            {
                m_Installer = installer;

                Handler = new MsiInstallUIHandler(OnMsiInteropMessage);
            }

            private int OnMsiInteropMessage(int context, uint messageType, string message)
            {
                // The top byte of messageType is the message kind, so masking with 0xFF000000
                // drops the low bits. For example, 0x0A000010 masks to 0x0A000000, Progress.
                MsiInstallMessage msiMessageType = (MsiInstallMessage)(messageType & 0XFF000000);
                Log.Instance.Debug(string.Format("MSI: {0} {1}", msiMessageType, message));

                try
                {
                    // Returning 1 (IDOK) marks a message handled. Returning 0 leaves it to
                    // msi.dll's internal UI, which RunMsi set to None plus SourceResOnly.
                    switch (msiMessageType)
                    {
                        // Subscribers may see this in addition to the failure RunMsi raises from
                        // MsiInstallProduct's return code.
                        case MsiInstallMessage.FatalExit:
                            if (m_Installer.MsiInstallError != null)
                                m_Installer.MsiInstallError(this, new MsiInstallErrorEventArgs(new Exception(message)));
                            return 1;
                        case MsiInstallMessage.Error:
                            return 0;
                        case MsiInstallMessage.Warning:
                            return 0;
                        case MsiInstallMessage.User:
                            return 1;
                        case MsiInstallMessage.Info:
                            return 1;
                        case MsiInstallMessage.FilesInUse:
                            return 0;
                        case MsiInstallMessage.ResolveSource:
                            return 0;
                        case MsiInstallMessage.OutOfDiskSpace:
                            break;
                        case MsiInstallMessage.ActionStart:
                            return 1;
                        case MsiInstallMessage.ActionData:
                            return 1;
                        case MsiInstallMessage.Progress:
                            if (m_Installer.MsiInstallProgress != null)
                                m_Installer.MsiInstallProgress(this, EventArgs.Empty);
                            return 1;
                        case MsiInstallMessage.CommonData:
                            return 1;
                        case MsiInstallMessage.Initialize:
                            return 1;
                        case MsiInstallMessage.Terminate:
                            return 1;
                        case MsiInstallMessage.ShowDialog:
                            return 1;
                    }
                }
                catch (Exception exception)
                {
                    Log.Instance.Debug("MSI Error: " + exception.ToString());
                    if (m_Installer.MsiInstallError != null)
                        m_Installer.MsiInstallError(this, new MsiInstallErrorEventArgs(exception));
                }

                return 0;
            }

            public void Dispose()
            { }
        }
        #endregion
    }
}
