using System.Linq;
using ElbeLia.Ai.Writer.TextConversion;
using Xunit;
using Zaldaren.Model.Text;
using Zaldaren.Text.TextConversion.HtmlToDocumentState;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// The AI writer's answer put into the editor: the writer window turns the HTML that AI Connect
    /// streams back into the text editor's paragraphs through its own block generator and style
    /// adjusters. (The window's text pane itself needs WPF's weak events, which the test run lacks.)
    /// </summary>
    public sealed class AiWriterTests
    {
        // A heading keeps its heading style; list items become list paragraphs of the list's kind.
        [Fact]
        public void TheAnswersHeadingsAndListsBecomeStyledParagraphs()
        {
            var html = "<h2>Migration</h2><ol type=\"a\"><li>Geese</li><li>Swallows</li></ol><ul><li>Terns</li></ul><p>They return in spring.</p>";
            var generator = NewlineAdjustingBlockGenerator.BuildWithNewlineBlockTermination(new AiWriterBlockGenerator());

            var blocks = generator.CreateBlocks(HtmlHelper.GetHtmlDocument(html).DocumentNode, new Zaldaren.Text.Xml.BlockStyle())
                .Where(block => block.Text.Trim().Length > 0)
                .ToDictionary(block => block.Text.Trim());

            Assert.Equal(new[] { "Migration", "Geese", "Swallows", "Terns", "They return in spring." }, blocks.Keys.ToArray());
            Assert.Equal("H2", blocks["Migration"].Style.TextStyle?.UniqueKey);
            Assert.Equal(ListType.ListNumberAsLCLetter, blocks["Geese"].Style.ListStyle?.ListType);
            Assert.Equal(ListType.ListNumberAsLCLetter, blocks["Swallows"].Style.ListStyle?.ListType);
            Assert.Equal(ListType.Bullet, blocks["Terns"].Style.ListStyle?.ListType);
            Assert.True(blocks["They return in spring."].Style.ListStyle is null || blocks["They return in spring."].Style.ListStyle.ListType == ListType.None);
        }

        // Each of two paragraphs holding a list has its list lifted out, the text around it kept.
        [Fact]
        public void ListsInsideTwoParagraphsAreEachLiftedOut()
        {
            var blocks = CreateBlocks("<span>Birds<ul><li>Geese</li></ul></span><span>Fish<ul><li>Trout</li></ul></span>");

            Assert.Equal(new[] { "Birds", "Geese", "Fish", "Trout" }, blocks.Keys.ToArray());
            Assert.Equal(ListType.Bullet, blocks["Trout"].Style.ListStyle?.ListType);
        }

        private static System.Collections.Generic.Dictionary<string, Zaldaren.Text.IBlock> CreateBlocks(string html)
        {
            var generator = NewlineAdjustingBlockGenerator.BuildWithNewlineBlockTermination(new AiWriterBlockGenerator());
            return generator.CreateBlocks(HtmlHelper.GetHtmlDocument(html).DocumentNode, new Zaldaren.Text.Xml.BlockStyle())
                .Where(block => block.Text.Trim().Length > 0)
                .ToDictionary(block => block.Text.Trim());
        }
    }
}
