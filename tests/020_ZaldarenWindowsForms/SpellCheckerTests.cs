using System;
using System.IO;
using Xunit;
using Zaldaren.Model.Text;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>
    /// The spelling checker of the text editors, over the spelling engine's stand-in, which checks
    /// words with Hunspell's American English dictionary (Debian's hunspell-en-us).
    /// </summary>
    public sealed class SpellCheckerTests
    {
        [Fact]
        public void AMisspelledWordIsFoundWithSuggestionsAndAnAutoCorrectionReplacesIt()
        {
            int start = 0, end = 0;
            string replacement = null;
            Assert.False(SpellChecker.CheckString("The quick brwn fox", ref start, ref end, ref replacement, out SpellCheckResult result));
            Assert.Equal(SpellCheckResult.MisspelledWord, result);
            Assert.Equal(10, start);
            Assert.Equal(14, end);
            Assert.Contains("brown", SpellChecker.Suggest("brwn", 60, 10));
            Assert.False(SpellChecker.IsMisspelled("The quick brown fox"));

            short lexicon = SpellChecker.CreateLexicon(Path.Combine(Path.GetTempPath(), "autocorrect-" + Guid.NewGuid().ToString("N") + ".tlx"));
            SpellChecker.AutoCorrectWord(lexicon, "teh", "the");
            start = 0;
            Assert.False(SpellChecker.CheckString("I saw teh fox", ref start, ref end, ref replacement, out result));
            Assert.Equal(SpellCheckResult.AutoChangeWord, result);
            Assert.Equal("the", replacement);
            Assert.Equal(6, start);
            Assert.Equal(9, end);
        }
    }
}
