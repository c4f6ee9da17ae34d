/*
 * Lists the usage event names. Because each is sent as written, renaming a member changes what the
 * server receives, and the tests match names such as WIN_INSTALL_FORCE_CLOSE as text.
 */
namespace WindowsInstaller.src.Telemetry
{
    /// <summary>
    /// Usage events; Tracking sends each name as it is.
    /// </summary>
    public enum TrackedEvents
    {
        WIN_INSTALL_OPEN,
        WIN_INSTALL_FORCE_CLOSE,
        WIN_INSTALL_ERROR_DISKSPACE,
        WIN_INSTALL_DL_START,
        WIN_INSTALL_DL_SUCCESS,
        WIN_INSTALL_DL_ERROR,
        WIN_INSTALL_MSI_START,
        WIN_INSTALL_MSI_SUCCESS,
        WIN_INSTALL_MSI_ERROR,
        WIN_INSTALL_SUCCESS,
        WIN_INSTALL_APP_LAUNCHED,
        WIN_INSTALL_APP_LAUNCH_ERROR,
        WIN_SILENT_INSTALL_DL_DONE,
        WIN_SILENT_INSTALL_MSI_DONE,
    }
}
