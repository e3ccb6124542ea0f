using System;
using System.IO;
using Autofac;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class ProjectCommandsTests
    {
        private readonly ProductContainerFixture fixture;

        public ProjectCommandsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // Sending a project by mail (SendItemCommand) lets go of the story's package file while the mail
        // is made (ProjectFile.Release), then reads the file again (ProjectFile.Reload).
        [Fact]
        public void AReleasedStoryPackageLeavesItsFileFreeAndIsReadAgainOnReload()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".story");
            try
            {
                using (var package = ElbeLia.StoryPackage.Create(path))
                {
                    package.AddMainPart().Document = new System.Xml.Linq.XDocument(new System.Xml.Linq.XElement("story"));
                    package.Save();
                }

                using (var opened = ElbeLia.StoryFile.OpenPackage(path))
                {
                    opened.Release();
                    using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                    }
                    opened.Reload();
                    Assert.Equal("story", opened.MainPart.Document.Root.Name.LocalName);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The bulk captions export (its ribbon entry follows the export command) is offered only for a
        // project that holds captioned media; the export's services come from the design module.
        [Fact]
        public void BulkCaptionsExportIsOffOnAProjectWithoutCaptions()
        {
            InProgram(() =>
            {
                var file = new ElbeLia.StoryFile();
                ProjectFile.Current = file;
                Assert.True(file.Create(null));
                var command = (RibbonBulkExportCaptionsCommand)Activator.CreateInstance(typeof(RibbonBulkExportCaptionsCommand), true);
                command.Update();
                Assert.True(command.Visible);
                Assert.False(command.Enabled);
                file.Close();
            });
        }

        private void InProgram(Action action)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    action();
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
