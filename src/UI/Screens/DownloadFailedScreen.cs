/*
 * Shows that the download failed, together with the message of the exception assigned to Error,
 * and raises Retry when the button is clicked.
 */
using System;
using System.Windows.Forms;

namespace WindowsInstaller.src.UI.Screens
{
    public partial class DownloadFailedScreen : UserControl
    {
        private Exception m_Error;

        public event EventHandler Retry;

        /// <summary>
        /// Setting it shows its message under the title.
        /// </summary>
        public Exception Error
        {
            get { return m_Error; }
            set
            {
                m_Error = value;
                // Value must not be null, since its Message is read after the field is stored.
                this.labelError.Text = value.Message;
            }
        }

        public DownloadFailedScreen()
        {
            InitializeComponent();
        }

        private void btnRetry_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing.
            if (this.Retry != null)
                this.Retry(this, EventArgs.Empty);
        }
    }
}
