/*
 * An exception type with no message or data; only its type identifies it.
 */
using System;

namespace WindowsInstaller.src.Models.Exceptions
{
    public class InvalidMsiHashException : Exception
    {
        public InvalidMsiHashException() : base()
        {
        }
    }
}
