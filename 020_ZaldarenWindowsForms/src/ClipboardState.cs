/*
 * Copies every format on the clipboard, together with its data, into a hashtable when the object
 * is built. Any error ends the copy quietly, which can leave the table partial or empty.
 */
using System.Windows.Forms;
using System.Collections;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{
    public sealed class ClipboardState : InfiniteLifetimeMarshalByRefObject
    {
        internal Hashtable hash;
        internal ClipboardState()
        {
            hash = new Hashtable();
            try
            {
                IDataObject obj = ClipboardEx.GetDataObject();
                // Hashtable.Add throws on a duplicate format name, and that exception is also
                // caught, so copying stops at that point.
                foreach (string f in obj.GetFormats())
                    hash.Add(f, obj.GetData(f));
            }
            catch
            {
            }
        }
    }
}
