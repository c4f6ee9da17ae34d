/*
 * An exception type with no message or data; only its type tells it apart.
 */
using System;

namespace WindowsInstaller.src.Models.Exceptions
{
    public class InvalidManifestException : Exception
    {
        public InvalidManifestException() : base()
        {
        }
    }
}
