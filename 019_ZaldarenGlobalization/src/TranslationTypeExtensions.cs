namespace Zaldaren.Globalization
{
    public static class TranslationTypeExtensions
    {
        /// <summary>
        /// The extension, with its leading dot, of the file a translation type is exported to:
        /// ".xliff" for XLIFF, ".docx" for every Word type.
        /// </summary>
        public static string FileExtension(this TranslationType translationType)
        {
            return translationType == TranslationType.Xliff
                ? Internal.UI.FileDialogExtensionProvider.XliffExport
                : Internal.UI.FileDialogExtensionProvider.WordDocument;
        }
    }
}
