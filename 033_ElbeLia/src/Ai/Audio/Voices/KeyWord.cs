namespace ElbeLia.Ai.Audio.Voices
{
    /// <summary>
    /// Represents a single normalized word.
    /// </summary>
    public sealed class KeyWord
    {
        /// <summary>
        /// Gets or sets the normalized word.
        /// </summary>
        public string Word { get; set; }

        /// <summary>
        /// Gets or sets whether the word is the last word.
        /// </summary>
        public bool IsLast { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyWord"/> class.
        /// </summary>
        /// <param name="word">The word.</param>
        public KeyWord(string word)
        {
            // IsLast is left false here; only the setter changes it.
            Word = word;
        }
    }
}
