using System;
using System.Linq;
using System.Windows.Forms;
using WindowsInstaller.src.Core.Installer;
using WindowsInstaller.src.UI.Forms;

namespace WindowsInstaller
{
    static class Program
    {
        /// <summary>
        /// With no argument the installer window runs. "/silent" installs with no window, passing the
        /// remaining arguments to Windows Installer as its command line; the exit code is 0 on
        /// success and 1 on failure.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "/silent")
            {
                try
                {
                    new SilentInstaller().Execute(string.Join(" ", args.Skip(1)));
                    return 0;
                }
                catch (Exception exception)
                {
                    Console.Error.WriteLine(exception.Message);
                    return 1;
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(new Installer()));
            return 0;
        }
    }
}
