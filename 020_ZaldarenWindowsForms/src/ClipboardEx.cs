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
