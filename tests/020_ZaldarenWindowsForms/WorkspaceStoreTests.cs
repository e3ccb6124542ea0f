using System;
using System.IO;
using System.Xml.Serialization;
using Xunit;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.WindowsForms
{
    public class WorkspaceStoreTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "s6-workspace-" + Guid.NewGuid().ToString("N"));

        private string FilePath => Path.Combine(folder, "workspace.xml");

        /// <summary>The factory the toolkit registers for IWorkspaceStoreFactory (it is internal).</summary>
        private static IWorkspaceStoreFactory CreateFactory() =>
            (IWorkspaceStoreFactory)Activator.CreateInstance(
                typeof(IWorkspaceStoreFactory).Assembly.GetType("Zaldaren.Windows.Forms.WorkspaceStoreFactory", true));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void LayoutIsSavedAndRestoredFromItsFile()
        {
            var store = (WorkspaceStore)CreateFactory().Create(FilePath);
            store["MainForm.Bounds"] = "10,20,800,600";
            store["SidePanel.Width"] = 240;
            store["Timeline.Visible"] = false;

            Assert.True(store.Save());

            var restored = (WorkspaceStore)CreateFactory().Create(FilePath);
            Assert.NotSame(store, restored);
            Assert.Equal("10,20,800,600", restored["MainForm.Bounds"]);
            Assert.Equal(240, restored["SidePanel.Width"]);
            Assert.Equal(false, restored["Timeline.Visible"]);
            Assert.Equal("none", restored.GetValue("Ribbon.Minimized", "none"));
        }

        [Fact]
        public void OneFactoryHandsOutOneStorePerPath()
        {
            var factory = CreateFactory();

            Assert.Same(factory.Create(FilePath), factory.Create(FilePath));
        }

        [Fact]
        public void UnreadableFileGivesAnEmptyStoreThatSavesOverIt()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(FilePath, "<workspace><settings><setting>broken");

            var store = WorkspaceStore.LoadFromFile(FilePath);
            Assert.Empty(store.Settings);

            store["Key"] = "value";
            Assert.True(store.Save());
            Assert.Equal("value", WorkspaceStore.LoadFromFile(FilePath)["Key"]);
        }

        public class Layout
        {
            public string Bounds = "10,20,800,600";
        }

        [Fact]
        public void WorkspaceWriterKeepsTheTextAfterDroppedNamespaceDeclarations()
        {
            var text = new StringWriter();
            using (var writer = new XmlWorkspaceWriter(text))
                new XmlSerializer(typeof(Layout)).Serialize(writer, new Layout());

            Assert.EndsWith("<Layout><Bounds>10,20,800,600</Bounds></Layout>", text.ToString());
        }
    }
}
