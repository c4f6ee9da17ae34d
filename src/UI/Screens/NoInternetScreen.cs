/*
 * Shows a fixed message that there is no internet connection, and raises Retry when the button is
 * clicked.
 */
using System;
using System.Windows.Forms;

namespace WindowsInstaller.src.UI.Screens
{
    public partial class NoInternetScreen : UserControl
    {
        public event EventHandler Retry;

        public NoInternetScreen()
        {
            InitializeComponent();
        }

        private void btnRetry_Click(object sender, EventArgs e)
        {
            // With no subscriber the click is ignored.
            if (this.Retry != null)
                this.Retry(this, EventArgs.Empty);
        }
    }
}
