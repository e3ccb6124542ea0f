using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.ACP.Package;
using Zaldaren.Windows.Forms;

namespace Zaldaren.ACP.Installer.UI
{
    /// <summary>
    /// The community package installer: shows the package named on the command line (a zipped package,
    /// or an extracted package's folder or XML file) and installs it. Written from the calls of
    /// <see cref="InstallPackage"/>.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Zaldaren.Configuration.IDE.DesignMode = false;
            Application.EnableVisualStyles();
            using (new ContainerFactory().Create())
            {
                Application.Run(new InstallPackage(args.Length > 0 ? args[0] : string.Empty));
            }
        }

        /// <summary>
        /// Installs a valid package, asking first (<see cref="ACPInfo.Install"/> not silent); an invalid
        /// one is not installed and its errors are shown, as is a failed install (an extracted folder
        /// has no zip to extract).
        /// </summary>
        public static InstallResult Install(ACPInfo acp)
        {
            if (!acp.IsValid)
            {
                MessageBoxEx.Show(null, string.Join("\r\n", acp.Errors.Cast<string>()), "Invalid Package", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return InstallResult.ErrorGeneric;
            }
            InstallResult result = acp.Install(false);
            if (result >= InstallResult.ErrorGeneric)
                MessageBoxEx.Show(null, "The package was not installed (" + result + ").", "Install Package", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return result;
        }
    }
}
