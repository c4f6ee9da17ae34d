/*
 * Wraps WebRequest and WebClient for the installers with a reachability probe, a HEAD size lookup,
 * text download and file download, each in a blocking and a callback form. The callback forms of
 * the probe and size lookup run the blocking method in an AsyncTask bound to MainForm.Instance and
 * pass its result to the completion delegate. The text and file forms use WebClient's own
 * asynchronous methods and split the outcome into success and failure delegates. The blocking
 * methods either return a sentinel (false or -1) or throw to the caller.
 */
using WindowsInstaller.src.Core.Logging;
using WindowsInstaller.src.Models;
using WindowsInstaller.src.UI.Forms;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;

namespace WindowsInstaller.src.Core
{
    public static class NetworkProvider
    {
        #region Reach URL

        /// <summary>
        /// Blocking. Returns true only when GetResponse returns; any exception
        /// yields false, including a timeout, a DNS failure or an HTTP error status (which
        /// HttpWebRequest raises as WebException).
        /// </summary>
        public static bool CanReachUrl(string url, int timeoutMs)
        {
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Timeout = timeoutMs;
                request.Method = "GET";

                // Only obtaining the response matters; it is disposed at once and its body is
                // never read.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return true;
                }
            }
            catch (Exception exception)
            {
                Log.Instance.Debug("Exception '{0}' while trying to reach url: {1}", exception.GetType(), url);
                return false;
            }
        }

        public static AsyncTask<bool> CanReachUrlAsync(string url, int timeoutMs, AsyncTask<bool>.WorkItemCompletedDelegate onCompleted)
        {
            // Runs CanReachUrl as a work item; onCompleted receives its bool result.
            AsyncTask<bool> task = new AsyncTask<bool>(MainForm.Instance, new AsyncTask<bool>.WorkItemDelegate(() =>
            {
                return NetworkProvider.CanReachUrl(url, timeoutMs);
            }), onCompleted);

            return task.Start();
        }

        #endregion

        #region File Size

        public static long GetFileSize(string fileUrl)
        {
            try
            {
                // request as HEAD only (fast)
                WebRequest request = WebRequest.Create(fileUrl);
                // HEAD asks for headers only, so the size is known without transferring the file.
                request.Method = "HEAD";
                using (WebResponse response = request.GetResponse())
                {
                    long contentLength = -1;
                    // A missing or non-numeric Content-Length fails TryParse and falls through to
                    // -1, as does any exception. Installer's disk check skips sizes of 0 or less.
                    if (Int64.TryParse(response.Headers.Get("Content-Length"), out contentLength))
                        return contentLength;
                }
            }
            catch (Exception exception)
            {
                Log.Instance.Debug("Exception '{0}' while trying to get file size: {1}", exception.GetType(), fileUrl);
            }
            return -1;
        }

        public static AsyncTask<long> GetFileSizeAsync(string fileUrl, AsyncTask<long>.WorkItemCompletedDelegate onCompleted)
        {
            AsyncTask<long> task = new AsyncTask<long>(MainForm.Instance, new AsyncTask<long>.WorkItemDelegate(() =>
            {
                return NetworkProvider.GetFileSize(fileUrl);
            }), onCompleted);
            return task.Start();
        }

        #endregion

        #region Download Text

        public static string DownloadText(string url)
        {
            // Blocking; the WebClient is disposed on return, and any network or URI error
            // propagates to the caller.
            using (WebClient webClient = new WebClient())
            {
                Uri uri = new Uri(url);
                return webClient.DownloadString(uri);
            }
        }

        public delegate void DownloadTextCompletedDelegate(string text);
        public delegate void DownloadFailedDelegate(Exception exception);

        public static void DownloadTextAsync(string url, DownloadTextCompletedDelegate onCompleted, DownloadFailedDelegate onError)
        {
            WebClient webClient = new WebClient();
            Uri uri = new Uri(url);

            // The handler is attached before the download starts. args.Result is read only when
            // Error is null, because reading it after an error throws.
            webClient.DownloadStringCompleted += (object sender, DownloadStringCompletedEventArgs args) =>
            {
                if (args.Error != null)
                {
                    if (onError != null)
                        onError(args.Error);
                }
                else
                {
                    onCompleted(args.Result);
                }
            };
            // Returns immediately. A malformed url makes new Uri above throw synchronously instead
            // of reaching onError.
            webClient.DownloadStringAsync(uri);
        }

        #endregion

        #region Download File   

        public delegate void DownloadFileCompletedDelegate();

        public static void DownloadFile(string fileUrl, string downloadLocation, DownloadProgressChangedEventHandler onProgress)
        {
            try
            {
                // Argument checks sit inside the try, so invalid input is logged like a network
                // failure before being rethrown.
                if (string.IsNullOrEmpty(fileUrl))
                    throw new ArgumentNullException("fileUrl");
                if (string.IsNullOrEmpty(downloadLocation))
                    throw new ArgumentNullException("downloadLocation");

                using (WebClient webClient = new WebClient())
                {
                    Uri uri = new Uri(fileUrl);

                    // onProgress may be null, as SilentInstaller passes it.
                    webClient.DownloadProgressChanged += (object sender, DownloadProgressChangedEventArgs args) =>
                    {
                        if (onProgress != null)
                            onProgress(sender, args);
                    };

                    // Blocking
                    webClient.DownloadFile(uri, downloadLocation);
                }
            }
            catch (Exception exception)
            {
                Log.Instance.Debug("Exception '{0}' while trying to download file from {1} to {2}", exception.GetType(), fileUrl, downloadLocation);
                // throw; keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        public static void DownloadFileAsync(string fileUrl, string downloadLocation, DownloadFileCompletedDelegate onCompleted, DownloadProgressChangedEventHandler onProgress, DownloadFailedDelegate onFailed)
        {
            try
            {
                if (string.IsNullOrEmpty(fileUrl))
                    throw new ArgumentNullException("fileUrl");
                if (string.IsNullOrEmpty(downloadLocation))
                    throw new ArgumentNullException("downloadLocation");

                WebClient webClient = new WebClient();
                Uri uri = new Uri(fileUrl);

                webClient.DownloadProgressChanged += (object sender, DownloadProgressChangedEventArgs args) =>
                {
                    if (onProgress != null)
                        onProgress(sender, args);
                };

                // Completion reports exactly one outcome, onFailed with the transfer error or
                // onCompleted. File contents are not checked here; Installer does that by hash.
                webClient.DownloadFileCompleted += (object sender, AsyncCompletedEventArgs args) =>
                {
                    if (args.Error != null)
                    {
                        if (onFailed != null)
                            onFailed(args.Error);
                    }
                    else
                    {
                        if (onCompleted != null)
                            onCompleted();
                    }
                };
                webClient.DownloadFileAsync(uri, downloadLocation);
            }
            catch (Exception exception)
            {
                Log.Instance.Debug("Exception '{0}' while trying to download file from {1} to {2}", exception.GetType(), fileUrl, downloadLocation);
                // Setup failures, such as an empty argument or a malformed URL, go to onFailed
                // instead of being thrown, so callers handle every error in one place.
                if (onFailed != null)
                    onFailed(exception);
            }
        }

        #endregion
    }
}
