/*
 * Shows that the installation failed under a fixed title, with the message of the exception
 * assigned to Error. It has no retry button.
 */
using System;
using System.Windows.Forms;

namespace WindowsInstaller.src.UI.Screens
{
    public partial class InstallFailedScreen : UserControl
    {
        private Exception m_Error;

        /// <summary>
        /// Setting it shows its message under the title.
        /// </summary>
        public Exception Error
        {
            get { return m_Error; }
            set
            {
                m_Error = value;
                // Value must not be null, since its Message is read here.
                this.labelError.Text = value.Message;
            }
        }

        public InstallFailedScreen()
        {
            InitializeComponent();
        }
    }
}
