/*
 * Event arguments holding the Exception of a failed manifest fetch, fixed at construction.
 */
using System;

namespace WindowsInstaller.src.Models
{
    public class FetchManifestFailedEventArgs : EventArgs
    {
        public readonly Exception Error;

        public FetchManifestFailedEventArgs(Exception error)
        {
            this.Error = error;
        }
    }
}
