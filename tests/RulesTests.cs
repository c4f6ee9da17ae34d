/*
 * Checks the pieces the installer relies on without a server: parsing the manifest text, the
 * SHA-256 string form, how AsyncTask completes after a failing work item, and how Log formats a
 * line.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using WindowsInstaller.src.Core;
using WindowsInstaller.src.Core.Logging;
using WindowsInstaller.src.Helpers;
using WindowsInstaller.src.Models;
using WindowsInstaller.src.Models.Exceptions;
using Xunit;

namespace WindowsInstaller.Tests
{
    public class RulesTests
    {
        [Fact]
        public void ManifestSplitsIntoUrlAndHash()
        {
            Manifest manifest = Manifest.FromString("http://host/a.msi,abc123");
            Assert.Equal("http://host/a.msi", manifest.MsiUrl);
            Assert.Equal("abc123", manifest.MsiHash);
        }

        /// <summary>
        /// Empty text throws ArgumentNullException rather than the manifest exception, and a second
        /// comma is rejected, so a URL may not contain one.
        /// </summary>
        [Theory]
        [InlineData("", typeof(ArgumentNullException))]
        [InlineData("http://host/a.msi", typeof(InvalidManifestException))]
        [InlineData("http://host/a,b.msi,abc123", typeof(InvalidManifestException))]
        public void BadManifestIsRejected(string text, Type expected)
        {
            Assert.Throws(expected, () => Manifest.FromString(text));
        }

        [Fact]
        public void HashIsLowercaseHexSha256()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "abc");
            // The SHA-256 of the three bytes "abc", written as 64 lowercase hex digits with no
            // separators.
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", HashHelper.GetSha256HashString(path));
            File.Delete(path);
        }

        [Fact]
        public void FailedWorkItemStillCompletes()
        {
            bool? delivered = null;
            // The work throws, yet the completion still runs and receives false; delivered stays
            // null until it does.
            new AsyncTask<bool>(null, () => { throw new WebException("unreachable"); }, result => delivered = result).Start();
            VendorServerFixture.WaitFor(() => delivered.HasValue);
            Assert.False(delivered.Value);
        }

        /// <summary>
        /// With no arguments the format is printed untouched, braces included; a missing argument
        /// index prints the FormatException instead.
        /// </summary>
        [Theory]
        [InlineData("{0} {1}", new object[0], "| {0} {1}")]
        [InlineData("value {1}", new object[] { 1 }, "| Failed to format (System.FormatException): value {1}")]
        public void LogFormatsItsLine(string format, object[] args, string expectedEnd)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Log.Instance.Debug(format, args);
            }
            finally
            {
                Console.SetOut(console);
            }
            // EndsWith is used because the line carries a prefix before "| ".
            Assert.EndsWith(expectedEnd + Environment.NewLine, output.ToString());
        }
    }
}
