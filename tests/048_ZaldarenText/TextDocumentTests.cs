using System.Linq;
using Xunit;
using Zaldaren.Text;
using Zaldaren.Text.TextConversion.DocumentStateToHtml;
using Zaldaren.Text.TextConversion.HtmlToDocumentState;
using Zaldaren.Text.Xml;

namespace Zaldaren.Tests.Text
{
    using Document = Zaldaren.Text.Document;
    using Range = Zaldaren.Text.Range;
    using SpanStyle = Zaldaren.Text.SpanStyle;

    public class TextDocumentTests
    {
        private static Document NewDocument(string text, out ChangeStack<ChangeTag> changeStack)
        {
            changeStack = new ChangeStack<ChangeTag>();
            var document = new Document(changeStack, null);
            document.Insert(new InsertionPoint(0, InsertionStyleInheritance.None), new StringContent(text));
            return document;
        }

        private static bool? BoldAt(IDocument document, int index) =>
            document.Content.SpanStyleAt(index).FontIsBold;

        [Fact]
        public void EditsAreUndoneInReverseOrderAndTheDocumentSurvivesXml()
        {
            var document = NewDocument("Hello world", out var changeStack);
            document.Delete(new Range(5, 11));
            document.Insert(new InsertionPoint(5, InsertionStyleInheritance.FromPrevious), new StringContent(" there"));
            document.Apply(new Range(0, 5), new SpanStyle { FontIsBold = true });
            document.Apply(new Range(6, 11), new SpanStyle { FontIsItalic = true });

            changeStack.Undo();
            Assert.Equal("Hello there", document.Text);
            Assert.True(BoldAt(document, 0));

            var loaded = Serializer.LoadDocument(Serializer.SaveDocument(document));

            Assert.Equal("Hello there", loaded.Content.Text);
            Assert.True(BoldAt(loaded, 4));
            Assert.NotEqual(true, BoldAt(loaded, 6));

            changeStack.Undo();
            changeStack.Undo();
            changeStack.Undo();
            Assert.Equal("Hello world", document.Text);
        }

        [Fact]
        public void RedoReappliesAnUndoneDeleteAndANewEditClearsTheRedo()
        {
            var document = NewDocument("abcdef", out var changeStack);
            document.Delete(new Range(1, 3));
            changeStack.Undo();
            Assert.Equal("abcdef", document.Text);

            changeStack.Redo();
            Assert.Equal("adef", document.Text);

            changeStack.Undo();
            document.Apply(new Range(0, 1), new SpanStyle { FontIsItalic = true });
            Assert.False(changeStack.CanRedo);
        }

        [Fact]
        public void ListStyleIsAppliedToADocumentWithoutTheme()
        {
            var document = NewDocument("Item", out _);
            var numbered = new Zaldaren.Text.ListStyle { ListType = Zaldaren.Model.Text.ListType.ListNumberedAsArabic };

            document.Apply(new Range(0, 4), new Zaldaren.Text.BlockStyle { ListStyle = numbered });

            Assert.Equal(Zaldaren.Model.Text.ListType.ListNumberedAsArabic, document.Content.BlockStyleAt(0).ListStyle.ListType);
        }

        [Fact]
        public void LegacyRtfStateLoadsAsNoDocument()
        {
            Assert.Null(Serializer.LoadDocument(@"{\rtf1\ansi Hello}"));
        }

        [Fact]
        public void DocumentBecomesHtmlAndTheHtmlBecomesTheDocumentAgain()
        {
            var document = NewDocument("Plain bold\nSecond", out _);
            document.Apply(new Range(6, 10), new SpanStyle { FontIsBold = true });

            var html = new LineFeedFilteringHtmlGenerator(new DocumentTextHtmlGenerator(null))
                .GenerateHtmlDocument(document).DocumentNode.OuterHtml;
            Assert.Contains("bold", html);

            var htmlDocument = new HtmlAgilityPack.HtmlDocument();
            htmlDocument.LoadHtml(html);
            var blocks = NewlineAdjustingBlockGenerator.BuildWithNewlineBlockTermination(new BlockGenerator())
                .CreateBlocks(htmlDocument.DocumentNode, BlockStyles.DefaultBase);
            var loaded = new Zaldaren.Text.Xml.Document(new Content { blocks = blocks.Select(b => new Block(b)).ToArray() });

            Assert.Equal(document.Text, loaded.Content.Text);
            Assert.True(loaded.Content.SpanStyleAt(7).FontIsBold);
            Assert.NotEqual(true, loaded.Content.SpanStyleAt(2).FontIsBold);
        }

        [Fact]
        public void UnderlineAndStrikeoutSurviveTheHtmlRoundTrip()
        {
            var document = NewDocument("ab", out _);
            document.Apply(new Range(0, 1), new SpanStyle { FontIsUnderline = true, FontIsStrikeout = false });
            document.Apply(new Range(1, 2), new SpanStyle { FontIsUnderline = true, FontIsStrikeout = true });

            var html = new LineFeedFilteringHtmlGenerator(new DocumentTextHtmlGenerator(null))
                .GenerateHtmlDocument(document).DocumentNode.OuterHtml;

            var htmlDocument = new HtmlAgilityPack.HtmlDocument();
            htmlDocument.LoadHtml(html);
            var blocks = NewlineAdjustingBlockGenerator.BuildWithNewlineBlockTermination(new BlockGenerator())
                .CreateBlocks(htmlDocument.DocumentNode, BlockStyles.DefaultBase);
            var loaded = new Zaldaren.Text.Xml.Document(new Content { blocks = blocks.Select(b => new Block(b)).ToArray() });

            Assert.True(loaded.Content.SpanStyleAt(0).FontIsUnderline);
            Assert.True(loaded.Content.SpanStyleAt(1).FontIsUnderline);
            Assert.True(loaded.Content.SpanStyleAt(1).FontIsStrikeout);
        }

        [Fact]
        public void StyledParagraphBecomesPlayerHtmlAndFormattedJson()
        {
            var document = NewDocument("Hi there", out _);
            document.Apply(new Range(3, 8), new SpanStyle { FontIsBold = true, FontFamily = "Arial", FontSize = 20 });

            var html = TextConverter.ContentToFormattedText(document.Content, BlockStyles.DefaultBase, DefaultFontCache.Instance,
                new DefaultColorFactory(), 300, Zaldaren.Model.Text.TextConvertType.Flash, null);
            var json = TextConverter.ContentToFormattedJObject(document.Content, BlockStyles.DefaultBase, DefaultFontCache.Instance,
                new DefaultColorFactory(), null, null);

            Assert.Contains("<b>there</b>", html);
            Assert.Contains("Hi ", html);
            Assert.Contains("there", json.ToString());
        }
    }
}
