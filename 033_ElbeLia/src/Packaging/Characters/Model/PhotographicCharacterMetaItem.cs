namespace ElbeLia.Packaging.Characters.Model
{
    /// <summary>
    /// Class that contains information from the photographic character metadata file. These items are used to determine
    /// the consistenct of a directory of character poses against its metadata file.
    /// </summary>
    internal sealed class PhotographicCharacterMetaItem
    {
        /// <summary>
        /// Holds the name as read from the metadata file, without the .png extension; callers add
        /// the extension when testing for the file.
        /// </summary>
        private readonly string filePath;

        /// <summary>
        /// Path to the file itself, removing the file extension.
        /// </summary>
        public string FilePath => filePath;

        /// <summary>
        /// The value is stored unchanged, including case and any surrounding whitespace.
        /// </summary>
        public PhotographicCharacterMetaItem(string filePath)
        {
            this.filePath = filePath;
        }

        public override string ToString()
        {
            return GetType().Name + ": " + FilePath;
        }
    }
}
