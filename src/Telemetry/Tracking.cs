/*
 * Sends telemetry by posting a JSON body to the tracking endpoint; the body holds the event name
 * and the current UTC tick count. The endpoint is resolved once through Constants.ServerUrl when
 * the class is first used. UploadDataAsync returns without waiting, and any exception thrown while
 * starting it is swallowed, so a failed post does not stop the caller.
 */
using System;
using System.Net;
using System.Text;
using WindowsInstaller.src.Core;
using WindowsInstaller.src.Models;

namespace WindowsInstaller.src.Telemetry
{
    public static class Tracking
    {
        static Uri TrackingEndpoint = new Uri(Constants.ServerUrl(Constants.TrackingEndpoint));

        public static void TrackEvent(TrackedEvents e)
        {
            // The event name sent is the enum member's name, such as WIN_INSTALL_OPEN.
            Post(e.ToString());
        }

        private static void Post(string eventName)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("content-type", "application/json");
                var data = new TrackedEventData(eventName, DateTime.UtcNow.Ticks);
                byte[] request = Encoding.Default.GetBytes(data.ToJson());
                client.UploadDataAsync(TrackingEndpoint, "POST", request);
            }
            catch (Exception) { }
        }
    }
}
