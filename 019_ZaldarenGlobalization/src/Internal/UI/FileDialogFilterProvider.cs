using System.Windows.Forms;
using Zaldaren.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Globalization.Internal.UI
{
    /// <summary>
    /// Metadata keys that tell import filter providers apart from export ones.
    /// </summary>
    internal static class FileDialogFilterProviderMetaData
    {
        /// <summary>
        /// nameof yields exactly "Import" and "Export".
        /// </summary>
        internal const string Import = nameof(Import);
        internal const string Export = nameof(Export);
    }

    internal interface IFileDialogFilterProvider
    {
       string[] FileExtensions { get; }

        string Filter { get; }

        TranslationType TranslationType { get; }

        /// <summary>
        /// Tells whether this provider handles the given translation type.
        /// </summary>
        bool Supports(TranslationType translationType);
    }
    /// <summary>
    /// One file type of the translation file dialogs: its extensions (the first is the default
    /// one), its filter text and the translation type it stands for, plus the other types it also
    /// serves.
    /// </summary>
    internal sealed class FileDialogFilterProvider : IFileDialogFilterProvider
    {
        private readonly TranslationType[] additionalTranslationTypes;

        /// <summary>
        /// The Word file type of the OpenXml exports, with or without the original text column.
        /// </summary>
        public static FileDialogFilterProvider OpenXmlFileDialogFilterProvider { get; } =
            new FileDialogFilterProvider(FileDialogExtensionProvider.WordDocument, null, TranslationType.OpenXmlWord2Column,
                new[] { TranslationType.OpenXmlWord3Column });

        /// <summary>
        /// fileExtensions holds one or more extensions separated by ';'. A null filter is read
        /// from the Word filter text when it is first asked for.
        /// </summary>
        public FileDialogFilterProvider(string fileExtensions, string filter, TranslationType translationType,
            TranslationType[] additionalTranslationTypes = null)
        {
            FileExtensions = fileExtensions.Split(';');
            this.filter = filter;
            TranslationType = translationType;
            this.additionalTranslationTypes = additionalTranslationTypes ?? new TranslationType[0];
        }

        private string filter;

        public string[] FileExtensions { get; }

        public string Filter => filter ??= Properties.Resources.Word2ColumnFileDialogFilter;

        public TranslationType TranslationType { get; }

        public bool Supports(TranslationType translationType)
        {
            return translationType == TranslationType || System.Array.IndexOf(additionalTranslationTypes, translationType) >= 0;
        }
    }

    /// <summary>
    /// The extensions of the translation files, each with its leading dot; several are separated
    /// by ';'.
    /// </summary>
    internal static class FileDialogExtensionProvider
    {
        public const string XliffExport = ".xliff";
        public const string XliffImport = ".xliff;.xlf";
        public const string WordDocument = ".docx";
        public const string CsvFile = ".csv";
    }
}
