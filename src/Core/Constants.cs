/*
 * Holds the installer's shared settings: page addresses, the manifest and tracking endpoints, the
 * network timeout, and file paths computed once when the class is first used. InstallId is a new
 * Guid for each process run and stays the same for the whole installation. ServerUrl lets an
 * environment variable send vendor requests to another host.
 */
using System;
using System.IO;

namespace WindowsInstaller.src.Core
{
    public static class Constants
    {
        public const string ProjectPlan365MainPage = "https://www.vendor.example";
        public const string ProjectPlan365InstallHelpPage = "https://www.vendor.example/articles/install-project-plan-365-for-windows/";
        public const string ProjectPlan365DownloadOfflinePage = "https://www.vendor.example/thank-you-for-downloading/?p=WindowsMsi";
        public const string ProjectPlan365ContactSupportPage = "https://www.vendor.example/contact-support/";


        // we need some stuff to live throughout the entire installation process
        public static readonly Guid InstallId = Guid.NewGuid();
        /// <summary>
        /// A fixed file name in the temp folder, so every run uses the same download path.
        /// </summary>
        public static string MsiDownloadLocation = Path.Combine(Path.GetTempPath(), "tmp_installer_pp365.msi");
        /// <summary>
        /// The same relative path under the 32-bit Program Files folder; the next field gives the
        /// native one.
        /// </summary>
        public static string ApplicationExecutablePath = Path.Combine(Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%"), @"Velvario\ProjectPlan365\ProjectPlan.exe");
        public static string ApplicationExecutableProgramFilesPath = Path.Combine(Environment.ExpandEnvironmentVariables("%ProgramFiles%"), @"Velvario\ProjectPlan365\ProjectPlan.exe");
        public static string ApplicationDesktopLinkPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Project Plan 365.lnk");

        public const string ManifestUrl = "https://www.vendor.example/PP365_WIN_INSTALLER_LIVE.txt";

        public const string TrackingEndpoint = "https://www.vendor.example/htrack/click";
        public const int NetworkTimeoutMilliseconds = 10000;

        /// <summary>
        /// The vendor's address as written, or, when INSTALLER_SERVER_URL is set (for example
        /// http://127.0.0.1:8365), the same path on that server.
        /// </summary>
        public static string ServerUrl(string vendorUrl)
        {
            string server = Environment.GetEnvironmentVariable("INSTALLER_SERVER_URL");
            if (string.IsNullOrEmpty(server))
                return vendorUrl;
            // For the tracking endpoint, the result is the server value with trailing slashes
            // removed, followed by /htrack/click. Any query string is dropped, because only
            // AbsolutePath is kept.
            return server.TrimEnd('/') + new Uri(vendorUrl).AbsolutePath;
        }
    }
}
