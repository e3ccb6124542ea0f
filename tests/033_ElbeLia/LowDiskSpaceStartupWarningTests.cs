using System.Collections.Generic;
using System.Windows.Forms;
using Autofac;
using ElbeLia.Internal;
using Serilog;
using Xunit;
using Zaldaren.Model;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms.Configuration;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

namespace Zaldaren.Tests.AuthoringStart
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class LowDiskSpaceStartupWarningTests
    {
        private readonly ProductContainerFixture fixture;

        public LowDiskSpaceStartupWarningTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void WarnsOnlyWhenTheDataDriveHasLessThanOneGibibyteFree()
        {
            var settings = new FileEnvironmentSettings(fixture.Container.Resolve<IProductInformation>());
            var box = new RecordingMessageBox();
            var asked = new List<string>();
            long? freeSpace = 512L * 1024 * 1024;
            var warning = new LowDiskSpaceStartupWarning(settings, box, Log.Logger, path =>
            {
                asked.Add(path);
                return freeSpace;
            });

            warning.WarnIfLow();
            Assert.Equal(new[] { settings.SharedLocalApplicationData }, asked);
            var shown = Assert.Single(box.Warnings);
            Assert.Contains("512 MB", shown);

            // Exactly 1 GiB free, or a drive whose free space can't be read, warns no more.
            freeSpace = LowDiskSpaceStartupWarning.MinimumFreeSpaceBytes;
            warning.WarnIfLow();
            freeSpace = null;
            warning.WarnIfLow();
            Assert.Single(box.Warnings);
        }

        private sealed class RecordingMessageBox : IMessageBox
        {
            public List<string> Warnings { get; } = new();

            public DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => DialogResult.OK;

            public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => DialogResult.OK;

            public DialogResult ShowWarning(string message, MessageBoxButtons buttons = MessageBoxButtons.OK)
            {
                Warnings.Add(message);
                return DialogResult.OK;
            }
        }
    }
}
