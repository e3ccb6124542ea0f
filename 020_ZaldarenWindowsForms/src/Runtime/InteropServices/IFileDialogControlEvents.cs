using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// Callbacks of the controls added through <see cref="IFileDialogCustomize"/> (vtable order).
    /// </summary>
    [ComImport]
    [Guid("36116642-d713-4b97-9b83-7484a9d00433")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileDialogControlEvents
    {
        [PreserveSig] HResult OnItemSelected([MarshalAs(UnmanagedType.Interface)] IFileDialogCustomize pfdc, uint dwIDCtl, uint dwIDItem);
        [PreserveSig] HResult OnButtonClicked([MarshalAs(UnmanagedType.Interface)] IFileDialogCustomize pfdc, uint dwIDCtl);
        [PreserveSig] HResult OnCheckButtonToggled([MarshalAs(UnmanagedType.Interface)] IFileDialogCustomize pfdc, uint dwIDCtl, [MarshalAs(UnmanagedType.Bool)] bool bChecked);
        [PreserveSig] HResult OnControlActivating([MarshalAs(UnmanagedType.Interface)] IFileDialogCustomize pfdc, uint dwIDCtl);
    }
}
