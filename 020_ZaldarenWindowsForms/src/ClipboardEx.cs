using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The program's access to the system clipboard.
    /// </summary>
    public class ClipboardEx
    {
        public static bool ContainsData(string format) => Clipboard.ContainsData(format);

        public static IDataObject GetDataObject() => Clipboard.GetDataObject();

        public static string GetText(TextDataFormat format) => Clipboard.GetText((System.Windows.Forms.TextDataFormat)format);

        public static void SetText(string text) => Clipboard.SetText(text);

        /// <summary>Puts data on the clipboard; with copy, it stays there after the program exits.</summary>
        public static void SetDataObject(object data, bool copy = false) => Clipboard.SetDataObject(data, copy);

        /// <summary>
        /// The clipboard format for the type's data, named after the type, the optional kind
        /// (such as "xml") and this program's major and minor version, so data another version
        /// copied is not read as this version's.
        /// </summary>
        public static DataFormats.Format GetVersionSpecificDataFormat(System.Type type, string kind = null)
        {
            var version = typeof(ClipboardEx).Assembly.GetName().Version;
            var name = type.FullName + (string.IsNullOrEmpty(kind) ? string.Empty : "." + kind) + "." + version.Major + "." + version.Minor;
            return DataFormats.GetFormat(name);
        }

        /// <summary>Puts every format a <see cref="ClipboardState"/> copied back on the clipboard.</summary>
        public static void Restore(ClipboardState state)
        {
            var data = new DataObject();
            foreach (System.Collections.DictionaryEntry entry in state.hash)
                data.SetData((string)entry.Key, entry.Value);
            Clipboard.SetDataObject(data, true);
        }
    }
}
