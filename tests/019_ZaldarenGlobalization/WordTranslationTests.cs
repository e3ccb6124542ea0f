using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;
using Zaldaren.Globalization;
using Zaldaren.Globalization.Internal;
using Zaldaren.Globalization.Internal.Word;
using Zaldaren.Globalization.Internal.Xliff;
using Zaldaren.Configuration;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.ProjectVisitor;
using Zaldaren.Threading;
using Zaldaren.Translation;

namespace Zaldaren.Tests.Globalization
{
    public class WordTranslationTests : IDisposable
    {
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "word-translation-test-" + Guid.NewGuid().ToString("N") + ".docx");

        public void Dispose()
        {
            File.Delete(fileName);
        }

        [Fact]
        public void OpenXmlWordExportIsReadBackWithTheTranslatedEditApplied()
        {
            var welcome = new TextUnit { SourceText = "Welcome" };
            var goodbye = new TextUnit { SourceText = "Goodbye" };
            var root = new Node(welcome, goodbye);
            var settings = new ExportSettings { WordExportSingleTable = true };

            var saved = ContainerFactoryBase.Container;
            var builder = new ContainerBuilder();
            builder.RegisterType<Zaldaren.Design.Internal.TranslationPropertiesHelper>().As<ITranslationPropertiesHelper>();
            using (var container = builder.Build())
            {
                ContainerFactoryBase.UpdateContainerForTests(container);
                try
                {
                    var result = OpenXmlWordTranslation.Save("Course", root, fileName, new Progress(), settings, out long charCount);
                    Assert.True(result.Success, result.LastError);
                    Assert.Equal("Welcome".Length + "Goodbye".Length, charCount);

                    // The translator's edit: the translation column (the last) of each string row.
                    using (var document = WordprocessingDocument.Open(fileName, true))
                    {
                        var rows = document.MainDocumentPart.Document.Body.Descendants<TableRow>()
                            .Where(row => row.Elements<TableCell>().Count() == 4 && row.TableRowProperties?.Elements<TableHeader>().Any() != true)
                            .ToList();
                        Assert.Equal(2, rows.Count);
                        foreach (var text in rows.Select(row => row.Elements<TableCell>().Last()).SelectMany(cell => cell.Descendants<DocumentFormat.OpenXml.Wordprocessing.Text>()))
                        {
                            text.Text = text.Text.Replace("Welcome", "Willkommen").Replace("Goodbye", "Auf Wiedersehen");
                        }
                    }

                    var (failed, loadResult) = OpenXmlWordTranslation.Load("project", root, fileName, new Progress());
                    Assert.Equal(TranslationLoadResult.Ok, loadResult);
                    Assert.Empty(failed);
                    Assert.Equal("Willkommen", welcome.TargetText);
                    Assert.Equal("Auf Wiedersehen", goodbye.TargetText);
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        private sealed class Progress : ITickableProgress
        {
            public bool Cancelled => false;
            public int MajorTickThreshold { get; set; }
            public int MinorTickThreshold { get; set; }
            public void UpdateProgress(int progressPercentage) { }
            public void SetStatusMessage(string statusMessage) { }
            public void SetProgressType(ProgressType progressType) { }
            public void MinorTick() { }
            public void MajorTick() { }
        }

        private sealed class ExportSettings : IGlobalizationExportSettings
        {
            public System.Globalization.CultureInfo CurrentPlayerLanguage => new System.Globalization.CultureInfo("en-US");
            public XliffVersion DefaultConformanceLevel { get; set; }
            public bool WordIncludeOriginalTextColumn { get; set; }
            public bool WordExportSingleTable { get; set; }
            public string LastXliffTranslationExportFileName { get; set; }
            public string LastWordTranslationExportFileName { get; set; }
            public string LastImportFileName { set { } }
            public TranslationType LastImportTranslationType { set { } }
            public ILanguages Languages => null;
        }

        private sealed class Node : ITranslationNode
        {
            private readonly IProjectNode[] children;

            public Node(params IProjectNode[] children)
            {
                this.children = children;
            }

            public Guid TranslationNodeGuid { get; } = Guid.NewGuid();
            public IEnumerable<IProjectNode> GetNodes() => children;
        }

        private sealed class TextUnit : ITranslationTextUnit, ITranslationNode
        {
            public string Id => TranslationNodeGuid.ToString();
            public Guid TranslationNodeGuid { get; } = Guid.NewGuid();
            public IEnumerable<IProjectNode> GetNodes() => new IProjectNode[0];
            public string SourceText { get; set; } = "";
            public string SourceDocument => null;
            public TranslationUnitFormat TranslationUnitFormat => TranslationUnitFormat.None;
            public string TargetText { get; set; }
            public string TargetDocument { get; set; }
            public TranslationUnitLoadResult LoadResult { get; set; }
            public string DisplayName => Id;
            public string FlattenedSourceDocument => SourceText;
            public string SourceCheckSum => null;
            public TranslationMetaData MetaData => null;
            public IEnumerable<string> GroupIds => new string[0];
            public TranslationsPath Path => null;
            public string ParentId => null;
            public bool ShouldBeTranslated => true;
            public string SourceRtf => null;
            public string TargetRtf { set { } }
            public string ParentDisplayName => null;
            public IList<WordHyperLink> GetWordHyperlinks() => new List<WordHyperLink>();
            public void FixHyperLinks(IList<WordHyperLink> hyperlinks) { }
            public void SetTargetDocumentForLanguage(TranslationArgs args) { }
            public void SetTargetTextForLanguage(TranslationArgs args) { }
            public bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum) => true;
            public string GetLocalizedTextForLanguage(ILanguage language) => null;
            public string GetLocalizedDocumentForLanguage(ILanguage language) => null;
            public void SetSourceCheckSumForAllLanguages() { }
        }
    }
}
