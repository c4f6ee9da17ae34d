using System.Windows.Forms;

namespace WindowsInstaller.src.UI.Screens
{
    /// <summary>
    /// The step message and progress bar shown while the installation runs.
    /// </summary>
    public partial class MainScreen : UserControl
    {
        public MainScreen()
        {
            InitializeComponent();
        }

        public void SetMessage(string message)
        {
            this.labelMessage.Text = message;
        }

        /// <summary>
        /// Determinate shows a continuous bar; Indeterminate a marquee.
        /// </summary>
        public void SetProgressType(ProgressTypes progressType)
        {
            this.progressBar.Style = progressType == ProgressTypes.Determinate ? ProgressBarStyle.Continuous : ProgressBarStyle.Marquee;
        }

        public void SetProgress(int progress)
        {
            this.progressBar.Value = progress;
        }
    }
}
