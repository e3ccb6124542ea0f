using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Globalization.Internal;
using Zaldaren.Translation;
using XliffBuilder12 = Zaldaren.Globalization.Internal.Xliff.V1_2.XliffBuilder;
using XliffBuilder20 = Zaldaren.Globalization.Internal.Xliff.V2.XliffBuilder;

namespace Zaldaren.Tests.Globalization
{
    public class XliffTests : IDisposable
    {
        private static readonly XNamespace Ns = "urn:oasis:names:tc:xliff:document:1.2";
        private static readonly XNamespace Ns20 = "urn:oasis:names:tc:xliff:document:2.0";
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "xliff-test-" + Guid.NewGuid().ToString("N") + ".xlf");

        public void Dispose()
        {
            File.Delete(fileName);
        }

        [Fact]
        public void Xliff12ExportIsReadBackWithTheTranslatedEditApplied()
        {
            var title = new TextUnit { Id = "title", SourceText = "Welcome", TranslationUnitFormat = TranslationUnitFormat.None };
            var body = new TextUnit
            {
                Id = "body",
                TranslationUnitFormat = TranslationUnitFormat.Document,
                SourceDocument = "<Document><Content><Block><Span Text=\"Hello \"><Style FontIsBold=\"True\" /></Span><Span Text=\"world\" /></Block></Content></Document>"
            };
            var builder = new XliffBuilder12();

            Assert.True(builder.Save(fileName, "Course", new CultureInfo("en-US"), new[] { title, body }, null, out long charCount));
            Assert.Equal("Welcome".Length, charCount);
            Assert.Equal("en-US", builder.GetSourceLanguage(fileName));

            // The translator's edit: each source copied into a target, its text replaced.
            var document = XDocument.Load(fileName);
            document.Root.Element(Ns + "file").SetAttributeValue("target-language", "de-DE");
            foreach (var unit in document.Descendants(Ns + "trans-unit"))
            {
                var target = new XElement(unit.Element(Ns + "source")) { Name = Ns + "target" };
                foreach (var text in target.DescendantNodes().OfType<XText>())
                {
                    text.Value = text.Value.Replace("Welcome", "Willkommen").Replace("Hello ", "Hallo ").Replace("world", "Welt");
                }
                unit.Add(target);
            }
            document.Save(fileName);

            var loader = new Loader();
            var result = builder.ReadAndApply("project", fileName, loader, new[] { title, body });

            Assert.True(result.Applied);
            Assert.Equal("de-DE", result.TargetLanguageCode);
            Assert.Empty(loader.Errors);
            Assert.Equal("Willkommen", title.TargetText);
            var spans = XDocument.Parse(body.TargetDocument).Descendants("Span").ToArray();
            Assert.Equal(new[] { "Hallo ", "Welt" }, spans.Select(s => (string)s.Attribute("Text")));
            Assert.Equal("True", (string)spans[0].Element("Style").Attribute("FontIsBold"));
        }

        [Fact]
        public void Xliff12StyleTagEmptiedByTheTranslatorIsReadBackAsUnformattedText()
        {
            var body = new TextUnit
            {
                Id = "body",
                TranslationUnitFormat = TranslationUnitFormat.Document,
                SourceDocument = "<Document><Content><Block><Span Text=\"Hello \"><Style FontIsBold=\"True\" /></Span><Span Text=\"world\" /></Block></Content></Document>"
            };
            var builder = new XliffBuilder12();
            Assert.True(builder.Save(fileName, "Course", new CultureInfo("en-US"), new[] { body }, null, out _));

            // The translator's tool keeps the span's paired tags but drops the style they carried.
            var document = XDocument.Load(fileName);
            foreach (var unit in document.Descendants(Ns + "trans-unit"))
            {
                var target = new XElement(unit.Element(Ns + "source")) { Name = Ns + "target" };
                foreach (var text in target.Descendants(Ns + "g").SelectMany(g => g.Nodes()).OfType<XText>())
                {
                    text.Value = text.Value.Replace("Hello ", "Hallo ").Replace("world", "Welt");
                }
                target.Descendants(Ns + "bpt").Where(bpt => ((string)bpt.Attribute("id")).StartsWith("span_")).ToList().ForEach(bpt => bpt.RemoveNodes());
                unit.Add(target);
            }
            document.Save(fileName, SaveOptions.DisableFormatting);

            var loader = new Loader();
            var result = builder.ReadAndApply("project", fileName, loader, new[] { body });

            Assert.True(result.Applied);
            Assert.Empty(loader.Errors);
            Assert.Equal(new[] { "Hallo Welt" }, XDocument.Parse(body.TargetDocument).Descendants("Span").Select(s => (string)s.Attribute("Text")));
        }

        [Fact]
        public void Xliff20ExportIsReadBackWithTheTranslatedEditApplied()
        {
            var title = new TextUnit { Id = "title", SourceText = "Welcome", TranslationUnitFormat = TranslationUnitFormat.None };
            var body = new TextUnit
            {
                Id = "body",
                TranslationUnitFormat = TranslationUnitFormat.Document,
                SourceDocument = "<Document><Content><Block><Span Text=\"Hello \"><Style FontIsBold=\"True\" /></Span><Span Text=\"world\" /></Block></Content></Document>"
            };
            var builder = new XliffBuilder20(null);

            Assert.True(builder.Save(fileName, "My Course.story", new CultureInfo("en-US"), new[] { title, body }, null, out long charCount));
            Assert.Equal("Welcome".Length, charCount);
            Assert.Equal("en-US", builder.GetSourceLanguage(fileName));

            // The translator's edit: the target language set, each source copied into a target, its text replaced.
            var document = XDocument.Load(fileName, LoadOptions.PreserveWhitespace);
            Assert.Equal("2.0", (string)document.Root.Attribute("version"));
            document.Root.SetAttributeValue("trgLang", "de-DE");
            foreach (var segment in document.Descendants(Ns20 + "segment"))
            {
                var target = new XElement(segment.Element(Ns20 + "source")) { Name = Ns20 + "target" };
                foreach (var text in target.DescendantNodes().OfType<XText>())
                {
                    text.Value = text.Value.Replace("Welcome", "Willkommen").Replace("Hello ", "Hallo ").Replace("world", "Welt");
                }
                segment.Add(target);
            }
            document.Save(fileName, SaveOptions.DisableFormatting);

            var loader = new Loader();
            var result = builder.ReadAndApply("project", fileName, loader, new[] { title, body });

            Assert.True(result.Applied);
            Assert.Equal("de-DE", result.TargetLanguageCode);
            Assert.Empty(loader.Errors);
            Assert.Equal("Willkommen", title.TargetText);
            var spans = XDocument.Parse(body.TargetDocument).Descendants("Span").ToArray();
            Assert.Equal(new[] { "Hallo ", "Welt" }, spans.Select(s => (string)s.Attribute("Text")));
            Assert.Equal("True", (string)spans[0].Element("Style").Attribute("FontIsBold"));
        }

        [Fact]
        public void MalformedXliffIsReportedByTheImport()
        {
            File.WriteAllText(fileName, "<xliff version=\"1.2\" xmlns=\"urn:oasis:names:tc:xliff:document:1.2\"><file source-language=\"en-US\"><body><trans-unit id=\"a\">");

            Assert.Throws<TranslationException>(() => new XliffBuilder12().ReadAndApply("project", fileName, new Loader(), new ITranslationTextUnit[0]));
        }

        private sealed class Loader : ITranslationLoader
        {
            public List<string> Errors { get; } = new List<string>();

            public void AddError(string value) => Errors.Add(value);
        }

        private sealed class TextUnit : ITranslationTextUnit
        {
            public string Id { get; set; }
            public string SourceText { get; set; } = "";
            public string SourceDocument { get; set; }
            public Guid TranslationNodeGuid { get; } = Guid.NewGuid();
            public TranslationUnitFormat TranslationUnitFormat { get; set; }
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
