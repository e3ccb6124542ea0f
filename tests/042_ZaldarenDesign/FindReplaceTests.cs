using System.Windows.Forms;
using Xunit;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// The check that find and replace makes on a target's plain text before it opens an editor on
    /// it (a text box's, a slide note's): the user's pattern is taken literally. Replace itself runs in
    /// 084's TextPane.
    /// </summary>
    public sealed class FindReplaceTests
    {
        [Fact]
        public void FindHonoursCaseAndWholeWordTakesThePatternLiterallyAndNeverMatchesEmpty()
        {
            Assert.True(FindReplaceTextHelper.Find("Price: $5 (net)", "$5 (NET)", RichTextBoxFinds.None));
            Assert.False(FindReplaceTextHelper.Find("Price: $5 (net)", "$5 (NET)", RichTextBoxFinds.MatchCase));
            Assert.True(FindReplaceTextHelper.Find("The cat sat", "cat", RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase));
            Assert.False(FindReplaceTextHelper.Find("Concatenate", "cat", RichTextBoxFinds.WholeWord));
            Assert.False(FindReplaceTextHelper.Find("a.c", "a*", RichTextBoxFinds.None));
            Assert.False(FindReplaceTextHelper.Find("", "cat", RichTextBoxFinds.None));
            Assert.False(FindReplaceTextHelper.Find("cat", "", RichTextBoxFinds.None));
        }
    }
}
