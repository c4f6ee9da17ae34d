/*
 * Reports the free space available to the current user on the drive that holds a given path.
 */
using System.IO;

namespace WindowsInstaller.src.Helpers
{
    public static class DiskInfoHelper
    {
        public static long GetAvailableFreeSpace(string path)
        {
            DriveInfo driveInfo = new DriveInfo(Directory.GetDirectoryRoot(path));
            return driveInfo.AvailableFreeSpace;
        }
    }
}
