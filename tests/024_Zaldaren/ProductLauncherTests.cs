using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Autofac;
using Xunit;
using Zaldaren.Model;

namespace Zaldaren.Tests.Foundation
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class ProductLauncherTests
    {
        private readonly ProductContainerFixture fixture;

        public ProductLauncherTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The 360 app's launch menu starts a Studio product on its channel: the program that the
        // system finds under the product's app path name ("Presenter360Beta") is started.
        [Fact]
        public void AnInstalledProductsProgramIsStartedByItsAppPathName()
        {
            var folder = Path.Combine(Path.GetTempPath(), "zaldaren-launch-" + Guid.NewGuid().ToString("N"));
            var marker = Path.Combine(folder, "started");
            var path = Environment.GetEnvironmentVariable("PATH");
            Directory.CreateDirectory(folder);
            try
            {
                // The installed program: a script that leaves a mark and ends.
                var program = Path.Combine(folder, "Presenter360Beta");
                File.WriteAllText(program, "#!/bin/sh\necho started > '" + marker + "'\n");
                using (var chmod = Process.Start(new ProcessStartInfo("chmod", "+x '" + program + "'") { UseShellExecute = false }))
                {
                    chmod.WaitForExit();
                }
                Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);

                Assert.True(fixture.Container.Resolve<IProductLauncher>().Launch(Product.Presenter, "Beta", Architecture.X86));
                Assert.True(SpinWait.SpinUntil(() => File.Exists(marker), 60000));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(folder, true);
            }
        }
    }
}
