/*
 * Shows a message supplied by the caller in one centred label, which has no text until SetMessage
 * is called.
 */
using System.Windows.Forms;

namespace WindowsInstaller.src.UI.Screens
{
    public partial class GeneralErrorScreen : UserControl
    {
        public GeneralErrorScreen()
        {
            InitializeComponent();
        }

        public void SetMessage(string message)
        {
            this.labelMessage.Text = message;
        }
    }
}
