/*
 * An immutable event name and timestamp, written by hand as a small JSON object.
 */
namespace WindowsInstaller.src.Models
{
    public sealed class TrackedEventData
    {
        public readonly string Name;
        public readonly long Timestamp;

        public TrackedEventData(string name, long timestamp)
        {
            this.Name = name;
            this.Timestamp = timestamp;
        }

        public string ToJson()
        {
            // For example, Name X with Timestamp 5 gives {"Name": "X","Timestamp": 5}; the name is
            // inserted as it stands.
            return "{\"Name\": \"" + this.Name + "\"," +
                   "\"Timestamp\": " + this.Timestamp + "}";
        }
    }
}
