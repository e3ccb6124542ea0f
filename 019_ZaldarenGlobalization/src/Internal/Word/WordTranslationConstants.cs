namespace Zaldaren.Globalization.Internal.Word
{
    internal static class WordTranslationConstants
    {
        internal const string IdHeader = "Id (DO NOT EDIT)";
        internal const string SourceHeader = "Original text for reference";
        internal const string TargetHeader = "Translate this column";
        internal const string TranslationTable = "TranslationTable";
    }
}
