using System;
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

        /// <summary>Puts the data on the clipboard; with copy it stays there after the program ends.</summary>
        public static void SetDataObject(object data, bool copy = false) => Clipboard.SetDataObject(data, copy);

        /// <summary>
        /// The clipboard format of a type's data for this version of the program (the type's name,
        /// the version and the suffix), so that data of another version is not read as this one's.
        /// </summary>
        public static DataFormats.Format GetVersionSpecificDataFormat(Type type, string suffix = null)
        {
            var version = typeof(ClipboardEx).Assembly.GetName().Version;
            var name = $"{type.FullName}.{version.Major}.{version.Minor}";
            return DataFormats.GetFormat(string.IsNullOrEmpty(suffix) ? name : name + "." + suffix);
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
