using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Serialization.Formatters.Binary;
using SDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace System.Windows.Forms;

/// <summary>
/// Reads a managed object that a WinForms data object wrote to the clipboard or a drag: the
/// format's global memory holds the serialized-object id followed by the binary-serialized object.
/// </summary>
public static class ComDataObjectExtensions
{
    private static readonly Guid SerializedObjectId = new Guid("FD9EA796-3B13-4370-A679-56106BB288FB");

    /// <summary>
    /// The object stored under the format, or null when the data is absent or not a serialized
    /// object.
    /// </summary>
    public static object GetManagedData(this SDataObject dataObject, string format)
    {
        var formatetc = new FORMATETC
        {
            cfFormat = unchecked((short)DataFormats.GetFormat(format).Id),
            dwAspect = DVASPECT.DVASPECT_CONTENT,
            lindex = -1,
            tymed = TYMED.TYMED_HGLOBAL,
        };

        if (dataObject.QueryGetData(ref formatetc) != 0)
        {
            return null;
        }

        dataObject.GetData(ref formatetc, out STGMEDIUM medium);
        byte[] bytes;
        try
        {
            var pointer = GlobalLock(medium.unionmember);
            if (pointer == IntPtr.Zero)
            {
                return null;
            }

            try
            {
                bytes = new byte[(int)GlobalSize(medium.unionmember)];
                Marshal.Copy(pointer, bytes, 0, bytes.Length);
            }
            finally
            {
                GlobalUnlock(medium.unionmember);
            }
        }
        finally
        {
            ReleaseStgMedium(ref medium);
        }

        var id = SerializedObjectId.ToByteArray();
        if (bytes.Length < id.Length)
        {
            return null;
        }

        for (int i = 0; i < id.Length; i++)
        {
            if (bytes[i] != id[i])
            {
                return null;
            }
        }

        using var stream = new MemoryStream(bytes, id.Length, bytes.Length - id.Length);
        return new BinaryFormatter().Deserialize(stream);
    }

    [DllImport("kernel32.dll")]
    private static extern IntPtr GlobalLock(IntPtr hMem);

    [DllImport("kernel32.dll")]
    private static extern bool GlobalUnlock(IntPtr hMem);

    [DllImport("kernel32.dll")]
    private static extern UIntPtr GlobalSize(IntPtr hMem);

    [DllImport("ole32.dll")]
    private static extern void ReleaseStgMedium(ref STGMEDIUM pmedium);
}
