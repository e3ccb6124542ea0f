using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zaldaren.ACP.Package;
using Zaldaren.ACP.Package.UI;
using Zaldaren.Tests.ACPInstaller;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.ACPPackage
{
    /// <summary>
    /// The package manager dialog lists the installed packages (under the application data folder, here
    /// XDG_CONFIG_HOME) and deletes the checked ones.
    /// </summary>
    public sealed class PackageManagerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "zaldaren-acp-manager-" + Guid.NewGuid().ToString("N"));
        private readonly string savedConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public PackageManagerTests()
        {
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedConfigHome);
            Directory.Delete(folder, true);
        }

        private static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        [Fact]
        public void TheDialogListsTheInstalledPackagesAndDeletesTheCheckedOne()
        {
            foreach (var id in new[] { "pkg-a", "pkg-b" })
            {
                using (var package = new ACPInfo(PackageInstallerTests.WritePackage(Path.Combine(folder, id + ".artpkg"), id, PackageInstallerTests.FullContent)))
                    Assert.Equal(InstallResult.Installed, package.Install(true));
            }

            string[] listed = null;
            Exception error = null;
            // On the run's one Windows Forms thread, as the program shows it from its own: a second
            // thread of Windows Forms beside that one crashes Mono's X11 driver.
            WindowsFormsThread.Context.Send(_ =>
            {
                using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    timer.Tick += (_, _) =>
                    {
                        var manager = Application.OpenForms.OfType<PackageManager>().FirstOrDefault(form => form.Visible);
                        if (manager == null)
                            return;
                        timer.Stop();
                        try
                        {
                            var items = Field<GridList>(manager, "gridList").Items.Cast<ACPInfo>().ToArray();
                            listed = items.Select(item => item.UniqueId).ToArray();
                            items.Single(item => item.UniqueId == "pkg-a").Selected = true;
                            Field<ZaldarenButton>(manager, "btnDelete").PerformClick();
                        }
                        finally
                        {
                            manager.Close();
                        }
                    };
                    timer.Start();
                    try
                    {
                        var promptForDelete = false;
                        PackageManager.Show(PackageProduct.engage, "Interactions", "The installed interactions", "Help", "Get More Interactions...", "http://localhost/", ref promptForDelete);
                    }
                    catch (Exception exception)
                    {
                        error = exception;
                    }
                }
            }, null);
            if (error != null)
                throw new Exception("Showing the package manager failed.", error);

            Assert.Equal(new[] { "pkg-a", "pkg-b" }, listed.OrderBy(id => id));
            Assert.Equal(new[] { "pkg-b" }, Zaldaren.ACP.Package.ACPPackage.GetPackageIDs(PackageProduct.engage));
        }
    }
}
