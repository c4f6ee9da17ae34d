/*
 * An exception type with no message or data, so callers can tell it apart only by its type.
 */
using System;

namespace WindowsInstaller.src.Models.Exceptions
{
    public class DiskSpaceException : Exception
    {
        public DiskSpaceException() : base()
        {
        }
    }
}
