/*
 * Chooses how MainScreen.SetProgressType draws its bar: continuous or marquee.
 */
namespace WindowsInstaller.src.UI.Screens
{
    public enum ProgressTypes
    {
        Determinate,
        Indeterminate,
    }
}
