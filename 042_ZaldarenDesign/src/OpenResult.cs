namespace Zaldaren.Design
{
    /// <summary>
    /// How opening a project file ended; Continue and Cancel answer the checks made on the way
    /// (missing features, a multi-language file).
    /// </summary>
    public enum OpenResult
    {
        Success,
        Fail,
        Cancel,
        Continue,
        NoSortIndex,
        LocalizationPlg,
        Unknown,
        Error,
        ErrorFileNotFound
    }
}
