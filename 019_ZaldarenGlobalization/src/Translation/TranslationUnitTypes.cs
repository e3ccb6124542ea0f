namespace Zaldaren.Globalization.Translation
{
    internal static class TranslationUnitTypes
    {
        public const string Prefix = "Zaldaren";
        private const string Separator = ":";

        /// <summary>
        /// Each value is Prefix, a colon and a name, for example "Zaldaren:Captions".
        /// </summary>
        public const string Caption = Prefix + Separator + "Captions";
        public const string DocumentState = Prefix + Separator + nameof(DocumentState);
        public const string PlainText = Prefix + Separator + "PlainText";
    }
}
