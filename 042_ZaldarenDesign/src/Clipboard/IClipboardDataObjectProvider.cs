/*
 * Gets the clipboard data object and pulls typed data for a named format out of it through a
 * caller-supplied factory; reportFailure defaults to true.
 */
using SysDataObject = System.Windows.Forms.IDataObject;
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard
{
    internal interface IClipboardDataObjectProvider
    {
        SysDataObject GetDataObject();

        bool TryGetFormatData<T>(System.Windows.Forms.IDataObject dataObject, string formatName, Func<SysDataObject, T> dataFactory, out T data, bool reportFailure = true);
    }
}
