namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// An entry of an autocorrect lexicon: a word, the text that replaces it, and the lexicon it
    /// was read from.
    /// </summary>
    public class AutoCorrectWord
    {
        public AutoCorrectWord(string word, string replacement, short lexID)
        {
            Word = word;
            Replacement = replacement;
            LexID = lexID;
        }

        public string Word { get; }

        public string Replacement { get; }

        public short LexID { get; }
    }
}
