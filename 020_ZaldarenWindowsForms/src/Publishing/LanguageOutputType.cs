namespace Zaldaren.Windows.Forms.Publishing
{
    public enum LanguageOutputType
    {
        None,
        CombinedIntoOneFolder,
        /// <summary>
        /// None is the default value of this enum.
        /// </summary>
        SeparatedIntoIndividualFolders,

        /// <summary>
        /// A project without translations (or only its primary language): published flat.
        /// </summary>
        NonLocalized,

        /// <summary>
        /// Published flat, without the multilingual folder, even for a multi-language project
        /// (review publishes, the modern player's default).
        /// </summary>
        NonLocalizedNoMultilingualFolder,

        /// <summary>
        /// One translated language, in its own language folder.
        /// </summary>
        SingleLanguageFolder
    }
}
