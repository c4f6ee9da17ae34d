/*
 * Event arguments holding the fetched Manifest in a public readonly field set at construction.
 */
using System;

namespace WindowsInstaller.src.Models
{
    public class FetchManifestSuccessEventArgs : EventArgs
    {
        public readonly Manifest Manifest;

        public FetchManifestSuccessEventArgs(Manifest manifest)
        {
            this.Manifest = manifest;
        }
    }
}
