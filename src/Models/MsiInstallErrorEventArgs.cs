/*
 * Event arguments holding the install Exception; MainForm passes it to the install-failed screen.
 */
using System;

namespace WindowsInstaller.src.Models
{
    public class MsiInstallErrorEventArgs : EventArgs
    {
        public readonly Exception Error;

        public MsiInstallErrorEventArgs(Exception error)
        {
            this.Error = error;
        }
    }
}
