using Xunit;
using Zaldaren.Text;

namespace Zaldaren.Tests.Text
{
    public class EmojiHelperTests
    {
        // A family: man, ZWJ, woman, ZWJ, girl.
        private const string Family = "\U0001F468\u200D\U0001F469\u200D\U0001F467";

        [Fact]
        public void ZwjSequenceIsFoundAndRemovedLeavingTheRestOfTheText()
        {
            var text = "Hi " + Family + " and \U0001F44D!";

            Assert.True(EmojiHelper.ContainsZwjEmojiSequence(text));
            Assert.Equal("Hi  and \U0001F44D!", EmojiHelper.RemoveZwjEmojiSequences(text));
        }

        [Fact]
        public void SequenceWrittenAsHtmlEntitiesIsFoundAndRemoved()
        {
            var html = "<p>x&#x1F468;&#x200D;&#128105;y</p>";

            Assert.True(EmojiHelper.ContainsZwjEmojiSequence(html));
            Assert.Equal("<p>xy</p>", EmojiHelper.RemoveZwjEmojiSequences(html));
        }

        [Fact]
        public void JoinerWithoutEmojiOnBothSidesIsNoSequenceAndTheTextIsKept()
        {
            var text = "a\u200Db \U0001F468 &#65;";

            Assert.False(EmojiHelper.ContainsZwjEmojiSequence(text));
            Assert.Same(text, EmojiHelper.RemoveZwjEmojiSequences(text));
        }

        [Fact]
        public void CjkKanaAndHangulJoinedByAJoinerAreNoSequenceAndTheTextIsKept()
        {
            var text = "\u6F22\u200D\u5B57 \u304B\u200D\u30AB \uD55C\u200D\uAE00";

            Assert.False(EmojiHelper.ContainsZwjEmojiSequence(text));
            Assert.Same(text, EmojiHelper.RemoveZwjEmojiSequences(text));
        }
    }
}
