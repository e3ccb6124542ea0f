/*
 * Adds a GetDataEx extension that reads a format with conversion allowed and, when the result is a
 * stream, asks the COM data interface for a managed value instead.
 */
using System.Runtime.InteropServices.ComTypes;
using SDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;
using System.IO;
using System.Windows.Forms;

namespace System.Windows.Forms;

public static class SwfDataObjectExtensions
{
    public static object GetDataEx(this IDataObject dataObject, string format)
    {
        var rawValue=dataObject.GetData(format, true);

        // Null and every non-stream value are returned unchanged.
        if (rawValue is not Stream)
            return rawValue;

        var managedValue = ((SDataObject)dataObject).GetManagedData(format);

        // A null managed result falls back to the original stream.
        if (managedValue is not null)
            return managedValue;
        else
            return rawValue;
    }
}
