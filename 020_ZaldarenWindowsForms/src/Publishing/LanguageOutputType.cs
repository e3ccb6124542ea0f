namespace Zaldaren.Windows.Forms.Publishing
{
    public enum LanguageOutputType
    {
        None,
        CombinedIntoOneFolder,
        /// <summary>
        /// None is the default value of this enum.
        /// </summary>
        SeparatedIntoIndividualFolders
    }
}
