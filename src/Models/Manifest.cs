using System;
using WindowsInstaller.src.Models.Exceptions;

namespace WindowsInstaller.src.Models
{
    // it's going to look like this:
    // http://go.microsoft.com/fwlink/p/?LinkID=216937,9d725720ecb638415a484f8e3241dc2ff1dcff9a20bed14a40be77c382474648
    // first comma-separated value is the download url, second is the msi hash (SHA256)
    public class Manifest
    {
        public string MsiUrl { get; private set; }
        public string MsiHash { get; private set; }

        private Manifest()
        {
        }

        /// <summary>
        /// Throws for null or empty input and for anything other than exactly one comma; the values
        /// are not validated further.
        /// </summary>
        public static Manifest FromString(string manifestString)
        {
            if (string.IsNullOrEmpty(manifestString))
            {
                throw new ArgumentNullException("manifestString");
            }

            // Two values need exactly one comma, so a URL containing a comma is rejected.
            var values = manifestString.Split(new char[] { ',' });

            if (values.Length != 2)
            {
                throw new InvalidManifestException();
            }

            return new Manifest() { MsiUrl = values[0], MsiHash = values[1] };
        }
    }
}
