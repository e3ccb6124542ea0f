namespace ElbeLia.Import.Common.Characters
{
    /// <summary>
    /// Represents a character consistency checker.
    /// </summary>
    internal interface IConsistencyChecker
    {
        /// <summary>
        /// Determines if the character and script xml files found in the ImportContext are consistent.
        /// </summary>
        bool Check(IImportSource importSource);
    }
}
