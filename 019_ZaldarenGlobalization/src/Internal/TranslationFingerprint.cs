namespace Zaldaren.Globalization.Internal
{
    /// <summary>
    /// CourseTranslator imports this class's members statically; none of its callers in this
    /// version uses a member of it, so it holds none.
    /// </summary>
    internal static class TranslationFingerprint
    {
    }
}
