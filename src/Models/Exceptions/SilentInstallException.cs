/*
 * An exception type that carries only a message, which it passes straight to Exception.
 */
using System;

namespace WindowsInstaller.src.Models.Exceptions
{
    public class SilentInstallException : Exception
    {
        public SilentInstallException(string message) : base(message) { }
    }
}
