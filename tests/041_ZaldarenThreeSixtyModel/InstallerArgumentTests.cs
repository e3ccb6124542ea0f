using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;

namespace Zaldaren.Tests.ThreeSixtyModel
{
    public class InstallerArgumentTests
    {
        private static InstallerArgumentResolver Resolver() =>
            new InstallerArgumentResolver(new PathWrapper(), new LogsDirectory(), new InstallLocationResolver());

        [Fact]
        public void QuietInstallOfA360ProductIsEmbeddedAndGetsItsChannelFolder()
        {
            var installLocation = Path.Combine(Path.GetTempPath(), "Zaldaren", "Storyline 360");

            var arguments = Resolver().GetArguments(new Version(3, 2), ProductFamily.Landara, ProductFamily.Storyline,
                ProductChannel.Beta, ProductInstallOperation.Install, ProductInstallMode.Quiet, Architecture.X64, installLocation);

            Assert.NotNull(arguments.EmbeddedArguments);
            Assert.StartsWith("-burn.embedded " + arguments.EmbeddedArguments.PipeName + " ", arguments.Arguments);
            Assert.Contains(" -quiet -l \"", arguments.Arguments);
            Assert.Contains("ProgressServiceEndpoint=" + Endpoints.Bootstrapper.AbsoluteUri, arguments.Arguments);
            Assert.Contains("InstallerServiceFamily=Landara InstallerServiceVersion=3.2", arguments.Arguments);
            var expectedFolder = Path.Combine(Path.GetTempPath(), "Zaldaren", "Storyline 360 Beta", "Storyline") + " x64";
            Assert.EndsWith("InstallFolder=\"" + expectedFolder + "\"", arguments.Arguments);
        }

        [Fact]
        public void AttendedUninstallHasNoEmbeddedPipeNorInstallFolder()
        {
            var arguments = Resolver().GetArguments(new Version(1, 0), ProductFamily.Storyline, ProductFamily.Storyline,
                ProductChannel.Stable, ProductInstallOperation.Uninstall, ProductInstallMode.Passive, Architecture.X86, "C:\\Program Files\\Storyline");

            Assert.Null(arguments.EmbeddedArguments);
            Assert.StartsWith("-uninstall -passive -l \"", arguments.Arguments);
            Assert.DoesNotContain("ProgressServiceEndpoint", arguments.Arguments);
            Assert.DoesNotContain("InstallFolder", arguments.Arguments);
        }

        [Fact]
        public void UnknownValuesAreRejectedBeforeAnyArgumentIsBuilt()
        {
            var exception = Assert.Throws<ArgumentException>(() => Resolver().GetArguments(new Version(1, 0), ProductFamily.Storyline,
                ProductFamily.Storyline, (ProductChannel)42, ProductInstallOperation.Install, ProductInstallMode.Quiet, Architecture.X86));

            Assert.Equal((ProductChannel)42, exception.Data["channel"]);
        }

        [Fact]
        public void The360FamilyInstallsStraightIntoTheLocation()
        {
            var folder = new InstallLocationResolver().GetInstallFolder(Path.Combine("base", "360"), ProductFamily.Landara, ProductChannel.Stable, Architecture.X86);

            Assert.Equal(Path.Combine("base", "360", string.Empty), folder);
        }
    }
}
