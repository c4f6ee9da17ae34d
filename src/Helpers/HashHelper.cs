/*
 * Computes a file's SHA-256 digest by streaming the file through the hash. It can also return the
 * digest as 64 lowercase hex characters with no separators.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace WindowsInstaller.src.Helpers
{
    public static class HashHelper
    {
        public static byte[] GetSha256Hash(string filePath)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                using (FileStream fileStream = File.OpenRead(filePath))
                {
                    return sha256.ComputeHash(fileStream);
                }
            }
        }

        public static string GetSha256HashString(string filePath)
        {
            // BitConverter gives text such as "AB-01"; removing the dashes and lowercasing turns
            // it into "ab01".
            return BitConverter.ToString(GetSha256Hash(filePath)).Replace("-", "").ToLowerInvariant();
        }
    }
}
