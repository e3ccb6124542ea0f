/*
 * Outcomes of loading a translation file; default(TranslationLoadResult) is FileNotFound, not Ok.
 */
namespace Zaldaren.Globalization.Internal
{
    internal enum TranslationLoadResult
    {
        FileNotFound,
        LoadException,
        Ok,
        TryFallBackWord,
        FileInUse,
        Canceled,
    }
}
