/*
 * Event arguments holding the download Exception; MainForm passes it to the download-failed
 * screen.
 */
using System;

namespace WindowsInstaller.src.Models
{
    public class MsiDownloadFailedEventArgs : EventArgs
    {
        public readonly Exception Error;

        public MsiDownloadFailedEventArgs(Exception error)
        {
            this.Error = error;
        }
    }
}
