/*
 * Shows a fixed message that disk space is too low, and all of its content comes from
 * InitializeComponent.
 */
using System.Windows.Forms;

namespace WindowsInstaller.src.UI.Screens
{
    public partial class DiskSpaceErrorScreen : UserControl
    {
        public DiskSpaceErrorScreen()
        {
            InitializeComponent();
        }
    }
}
