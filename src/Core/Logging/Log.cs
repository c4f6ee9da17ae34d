/*
 * Writes timestamped debug lines to the console through one shared instance. Caller arguments are
 * formatted first, then the line is printed as local time, a bar, and the message.
 */
using System;
using WindowsInstaller.src.Core;

namespace WindowsInstaller.src.Core.Logging
{
    public class Log
    {
        #region Singleton

        /// <summary>
        /// Created during type initialization; the private constructor keeps it the only instance.
        /// </summary>
        private static readonly Log m_Instance = new Log();

        public static Log Instance
        {
            get { return m_Instance; }
        }

        private Log()
        {

        }

        #endregion

        #region Formatting

        private const string LogFormat = "{0} | {1}";
        private const string TimestampFormat = "yyyy-MM-dd HH:mm:ss";

        private string FormatMessage(string format, params object[] arg)
        {
            if (string.IsNullOrEmpty(format))
                throw new ArgumentNullException(format);

            // With no arguments the text is returned as is, so braces in an already formatted
            // message are never parsed.
            if (arg == null || arg.Length == 0)
                return format;

            try
            {
                return string.Format(format, arg);
            }
            catch (Exception exception)
            {
                // A malformed format or too few arguments yields this fallback line instead of
                // throwing out of the logging call.
                return string.Format("Failed to format ({0}): {1}", exception.GetType(), format);
            }
        }

        #endregion

        public void Debug(string format, params object[] arg)
        {
            string message = FormatMessage(format, arg);
            this.Debug(message);
        }

        public void Debug(string message)
        {
            if (string.IsNullOrEmpty(message))
                throw new ArgumentNullException(message);

            string timestamp = DateTime.Now.ToString(Log.TimestampFormat);
            string output = FormatMessage(LogFormat, timestamp, message);
            Console.WriteLine(output);
        }
    }
}
