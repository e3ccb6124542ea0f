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
}
