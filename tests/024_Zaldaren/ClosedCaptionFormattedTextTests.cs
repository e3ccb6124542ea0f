using System.Linq;
using Xunit;
using Zaldaren.ClosedCaptions;

namespace Zaldaren.Tests.Foundation
{
    public sealed class ClosedCaptionFormattedTextTests
    {
        [Fact]
        public void TextThatLeavesBoldButStaysItalicIsRebuiltWithoutBold()
        {
            var rebuilt = new ClosedCaptionFormattedText("<i><b>a</b>c</i>").CleanedUpText;

            var last = new ClosedCaptionFormattedText(rebuilt).TextRuns.Last();
            Assert.Equal("c", last.Text);
            Assert.DoesNotContain(ClosedCaptionTextFormattingTag.Bold, last.FormattingTags);
        }
    }
}
