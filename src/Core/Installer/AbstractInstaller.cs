/*
 * Deletes the MSI at the shared download location. Installer calls it before starting and after
 * its install step, and SilentInstaller calls it before and after its run.
 */
using WindowsInstaller;
using WindowsInstaller.src.Core.Logging;
using WindowsInstaller.src.Helpers;
using WindowsInstaller.src.Models;
using WindowsInstaller.src.UI.Forms;
using System;
using System.Diagnostics;
using System.IO;
using WindowsInstaller.src.Telemetry;
using WindowsInstaller.src.Models.Exceptions;

namespace WindowsInstaller.src.Core.Installer
{
    public class AbstractInstaller
    {
        public void Cleanup()
        {
            // File.Delete does not throw for a missing file. Other failures, such as a locked
            // file, are logged and swallowed, so cleanup never aborts an install.
            try
            {
                File.Delete(Constants.MsiDownloadLocation);
            }
            catch (Exception exception)
            {
                Log.Instance.Debug("Exception '{0}' while trying to cleanup downloaded MSI at: {1}", exception.GetType(), Constants.MsiDownloadLocation);
            }
        }
    }
}
