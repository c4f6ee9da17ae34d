/*
 * Performs the same manifest, download, hash and install sequence as the interactive installer,
 * but synchronously on the calling thread. It has no network probe, disk check or progress events,
 * and it passes caller-supplied arguments to the MSI. Failures surface to the caller as
 * exceptions, mostly SilentInstallException, and telemetry records the download and install
 * milestones.
 */
using WindowsInstaller;
using WindowsInstaller.src.Core.Logging;
using WindowsInstaller.src.Helpers;
using WindowsInstaller.src.Models;
using WindowsInstaller.src.Models.Exceptions;
using WindowsInstaller.src.Telemetry;
using WindowsInstaller.src.UI.Forms;
using System;

namespace WindowsInstaller.src.Core.Installer
{
    public class SilentInstaller : AbstractInstaller
    {
        public void Execute(string args)
        {
            Cleanup();
            Manifest manifest = this.FetchManifest();
            this.FetchMsi(manifest);
            this.RunMsi(args);
            // Reached only when no earlier step threw; after a failure, the MSI stays until the
            // next run's opening Cleanup.
            Cleanup();
        }

        private Manifest FetchManifest()
        {
            // Network and parse errors are both rewrapped, so the caller sees one exception type
            // with the original details in its message.
            try
            {
                // Blocking
                return Manifest.FromString(NetworkProvider.DownloadText(Constants.ServerUrl("https://www.planner-vendor.example/APP_WIN_INSTALLER_LIVE.txt")));
            }
            catch (Exception ex)
            {
                throw new SilentInstallException("Failed to fetch MSI info: " + ex.ToString());
            }
        }

        private void FetchMsi(Manifest manifest)
        {
            // Blocking
            NetworkProvider.DownloadFile(manifest.MsiUrl, Constants.MsiDownloadLocation, null);

            // Errors from DownloadFile propagate unwrapped; only a hash mismatch becomes
            // SilentInstallException.
            string downloadedMsiHash = HashHelper.GetSha256HashString(Constants.MsiDownloadLocation);
            if (downloadedMsiHash != manifest.MsiHash)
                throw new SilentInstallException("The download MSI is invalid (file hash does not match)!");
            else
                Tracking.TrackEvent(TrackedEvents.WIN_SILENT_INSTALL_DL_DONE);
        }

        private void RunMsi(string args)
        {
            IntPtr hwnd = IntPtr.Zero;
            // Show No UI (Silent)
            MsiInterop.MsiSetInternalUI(MsiInstallUILevel.None, ref hwnd);
            // Install MSI
            MsiError result = MsiInterop.MsiInstallProduct(Constants.MsiDownloadLocation, args);
            if (result != MsiError.NoError)
                throw new SilentInstallException("MSI Installation failed with result: " + result.ToString());
            else
                Tracking.TrackEvent(TrackedEvents.WIN_SILENT_INSTALL_MSI_DONE);
        }
    }
}
