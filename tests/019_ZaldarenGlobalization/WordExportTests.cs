using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autofac;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Globalization.Internal;
using Zaldaren.Globalization.Internal.Word;
using Zaldaren.Globalization.Internal.Xliff;
using Zaldaren.ProjectVisitor;
using Zaldaren.Tests.Foundation;
using Zaldaren.Threading;
using Zaldaren.Translation;
using WordText = DocumentFormat.OpenXml.Wordprocessing.Text;

namespace Zaldaren.Tests.Globalization
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class WordExportTests : IDisposable
    {
        private readonly ProductContainerFixture fixture;
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "word-test-" + Guid.NewGuid().ToString("N") + ".docx");

        public WordExportTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        public void Dispose() => File.Delete(fileName);

        // A slide's text exported to Word through the program's OpenXml exporter, with the design
        // part's translation helper and the in-product content link as the program registers them.
        [Fact]
        public void AProjectsTextIsExportedToWordAndCanBeReadBack()
        {
            var saved = ContainerFactoryBase.Container;
            var savedReporter = Instances.ErrorReporter;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                b.RegisterType<Zaldaren.Design.Internal.TranslationPropertiesHelper>().As<ITranslationPropertiesHelper>().SingleInstance();
                b.RegisterType<ElbeLia.Internal.InProductContent>().As<IInProductContent>().SingleInstance();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                // As at the program's start, the product information is made (Instances.ProductInformation).
                scope.Resolve<Zaldaren.Model.IProductInformation>();
                // The package's validation findings go to the error report service, not here.
                Instances.ErrorReporter = new Reports();
                try
                {
                    var slide = new Node("Slide 1", new Unit("Welcome to the course"), new Unit("Press Next"));

                    var result = OpenXmlWordTranslation.Save("My Course.story", slide, fileName, new Progress(), new Settings(), out long charCount);

                    Assert.True(result.Success, result.LastError);
                    Assert.Equal("Welcome to the course".Length + "Press Next".Length, charCount);
                    using (var document = WordprocessingDocument.Open(fileName, false))
                    {
                        var texts = document.MainDocumentPart.Document.Body.Descendants<WordText>().Select(t => t.Text).ToList();
                        Assert.Contains("My Course.story", texts);
                        Assert.Contains("Slide 1", texts);
                        Assert.Contains(slide.TranslationNodeGuid.ToString(), texts);
                        // Each string stands twice: as its source and as the translation to overwrite.
                        Assert.Equal(2, texts.Count(t => t == "Welcome to the course"));
                        Assert.Equal(2, texts.Count(t => t == "Press Next"));
                    }
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                    Instances.ErrorReporter = savedReporter;
                }
            }
        }

        private sealed class Node : IDisplayedTranslationNode
        {
            private readonly IProjectNode[] children;

            public Node(string header, params IProjectNode[] children)
            {
                TranslationSectionHeader = header;
                this.children = children;
            }

            public string TranslationSectionHeader { get; }
            public Guid TranslationNodeGuid { get; } = Guid.NewGuid();
            public IEnumerable<IProjectNode> GetNodes() => children;
        }

        private sealed class Unit : ITranslationTextUnit, ITranslationNode
        {
            public Unit(string text) => SourceText = text;

            public string Id => SourceText;
            public string SourceText { get; }
            public string SourceDocument => null;
            public Guid TranslationNodeGuid { get; } = Guid.NewGuid();
            public TranslationUnitFormat TranslationUnitFormat => TranslationUnitFormat.None;
            public string TargetText { get; set; }
            public string TargetDocument { get; set; }
            public TranslationUnitLoadResult LoadResult { get; set; }
            public string DisplayName => "Text Box";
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
            public IEnumerable<IProjectNode> GetNodes() => new IProjectNode[0];
            public IList<WordHyperLink> GetWordHyperlinks() => new List<WordHyperLink>();
            public void FixHyperLinks(IList<WordHyperLink> hyperlinks) { }
            public void SetTargetDocumentForLanguage(TranslationArgs args) { }
            public void SetTargetTextForLanguage(TranslationArgs args) { }
            public bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum) => true;
            public string GetLocalizedTextForLanguage(ILanguage language) => null;
            public string GetLocalizedDocumentForLanguage(ILanguage language) => null;
            public void SetSourceCheckSumForAllLanguages() { }
        }

        private sealed class Reports : Zaldaren.Model.IErrorReporter
        {
            public List<Exception> Sent { get; } = new List<Exception>();
            public event EventHandler<Zaldaren.Model.IErrorReport> ErrorInterceptedByTests { add { } remove { } }
            public System.Threading.Tasks.Task SendSilentlyAsync(Exception exception) { Sent.Add(exception); return System.Threading.Tasks.Task.CompletedTask; }
            public System.Threading.Tasks.Task SendReachedUnreachableAsync(string message, int sourceLineNumber = 0, string memberName = "", string sourceFilePath = "") => throw new NotSupportedException();
            public System.Threading.Tasks.Task SendThrottledSilentlyAsync(Exception exception, int sourceLineNumber = 0, string memberName = "", string sourceFilePath = "") => SendSilentlyAsync(exception);
            public System.Threading.Tasks.Task HandleForegroundExceptionAsync(Exception exception) => throw new NotSupportedException();
            public void HandleForegroundException(Exception exception) => throw new NotSupportedException();
            public void Dispose() { }
        }

        // The export dialog's progress and the project's export options.
        private sealed class Progress : ITickableProgress
        {
            public int MajorTickThreshold { get; set; }
            public int MinorTickThreshold { get; set; }
            public bool Cancelled => false;
            public void MinorTick() { }
            public void MajorTick() { }
            public void UpdateProgress(int progressPercentage) { }
            public void SetStatusMessage(string statusMessage) { }
            public void SetProgressType(ProgressType progressType) { }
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
