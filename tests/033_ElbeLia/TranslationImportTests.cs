using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using DocumentFormat.OpenXml.Packaging;
using ElbeLia.Commands.Localization;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Globalization;
using Zaldaren.Globalization.Internal;
using Zaldaren.Globalization.Internal.Xliff;
using Zaldaren.Globalization.Internal.UI;
using Zaldaren.Globalization.Internal.Word;
using Zaldaren.Tests.Design;
using Zaldaren.Tests.Foundation;
using Zaldaren.Translation;
using WordText = DocumentFormat.OpenXml.Wordprocessing.Text;

namespace Zaldaren.Tests.AuthoringStart
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class TranslationImportTests
    {
        private readonly ProductContainerFixture fixture;

        public TranslationImportTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A story's text exported to Word as the Word export writes it, translated in the document
        // and imported through the localization menu's import command: the story shows the
        // translated text.
        [Fact]
        public void AStoryExportedToWordShowsTheTextChangedInTheDocumentOnceImported()
        {
            var document = Path.Combine(Path.GetTempPath(), "word-import-" + Guid.NewGuid().ToString("N") + ".docx");
            try
            {
                CommandTests.InStory(fixture, (file, window) =>
                {
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    var box = ShapeFactory.Create<Zaldaren.Design.Shapes.TextBox>(slide);
                    box.InternalText = "<Document><Content><Block><Span Text=\"Welcome to the course\" /></Block></Content></Document>";
                    var outer = ContainerFactoryBase.Container;
                    AppDomain.CurrentDomain.FirstChanceException += (o, e) => { File.AppendAllText("/tmp/h70/io.txt", e.Exception.ToString() + "\n----\n"); };
                    using (var progress = new ExportProgressDialog())
                    {
                        var exported = OpenXmlWordTranslation.Save("Course.story", outer.Resolve<ITranslationUnitProvider>().RootNode, document, progress, new Settings(), out _);
                        Assert.True(exported.Success, exported.LastError);
                    }

                    // The translator's edit: the translation column's copy of the text is replaced.
                    using (var word = WordprocessingDocument.Open(document, true))
                    {
                        word.MainDocumentPart.Document.Body.Descendants<WordText>().Last(t => t.Text == "Welcome to the course").Text = "Bienvenue dans le cours";
                    }

                    using (var scope = outer.BeginLifetimeScope(b => b.RegisterInstance(new ChosenFile(document)).As<ITranslationImportDialog>()))
                    {
                        ContainerFactoryBase.UpdateContainerForTests(scope);
                        try
                        {
                            var import = Command.GetCommand<RibbonImportTranslationMenuCommand>();
                            import.Update();
                            Assert.True(import.Enabled);
                            import.Execute(Array.Empty<object>());
                        }
                        finally
                        {
                            ContainerFactoryBase.UpdateContainerForTests(outer);
                        }
                    }

                    Assert.Contains("Bienvenue dans le cours", box.InternalText);
                    Assert.DoesNotContain("Welcome to the course", box.InternalText);
                });
            }
            finally
            {
                File.Delete(document);
            }
        }

        /// <summary>The import dialog with the Word document chosen under the Word filter.</summary>
        private sealed class ChosenFile : ITranslationImportDialog
        {
            public ChosenFile(string fileName) => FileName = fileName;

            public string FileName { get; }

            public TranslationType ChosenTranslationType => TranslationType.Word2Column;

            public DialogResult ShowDialog(string projectTitle = null, IWin32Window parentWindow = null) => DialogResult.OK;

            public void Dispose()
            {
            }
        }

        private sealed class Settings : IGlobalizationExportSettings
        {
            public CultureInfo CurrentPlayerLanguage => new CultureInfo("en-US");
            public XliffVersion DefaultConformanceLevel { get; set; }
            public bool WordIncludeOriginalTextColumn { get; set; }
            public bool WordExportSingleTable { get; set; }
            public string LastXliffTranslationExportFileName { get; set; }
            public string LastWordTranslationExportFileName { get; set; }
            public string LastImportFileName { set { } }
            public TranslationType LastImportTranslationType { set { } }
            public ILanguages Languages => null;
        }
    }
}
