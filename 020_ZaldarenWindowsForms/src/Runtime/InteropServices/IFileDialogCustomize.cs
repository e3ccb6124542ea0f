using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// Adds controls to a common item dialog (vtable order).
    /// </summary>
    [ComImport]
    [Guid("e6fdd21a-163f-4975-9c8c-a69f1ba37034")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileDialogCustomize
    {
        [PreserveSig] HResult EnableOpenDropDown(uint dwIDCtl);
        [PreserveSig] HResult AddMenu(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        [PreserveSig] HResult AddPushButton(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        [PreserveSig] HResult AddComboBox(uint dwIDCtl);
        [PreserveSig] HResult AddRadioButtonList(uint dwIDCtl);
        [PreserveSig] HResult AddCheckButton(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel, [MarshalAs(UnmanagedType.Bool)] bool bChecked);
        [PreserveSig] HResult AddEditBox(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszText);
        [PreserveSig] HResult AddSeparator(uint dwIDCtl);
        [PreserveSig] HResult AddText(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszText);
        [PreserveSig] HResult SetControlLabel(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        [PreserveSig] HResult GetControlState(uint dwIDCtl, out int pdwState);
        [PreserveSig] HResult SetControlState(uint dwIDCtl, int dwState);
        [PreserveSig] HResult GetEditBoxText(uint dwIDCtl, out IntPtr ppszText);
        [PreserveSig] HResult SetEditBoxText(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszText);
        [PreserveSig] HResult GetCheckButtonState(uint dwIDCtl, [MarshalAs(UnmanagedType.Bool)] out bool pbChecked);
        [PreserveSig] HResult SetCheckButtonState(uint dwIDCtl, [MarshalAs(UnmanagedType.Bool)] bool bChecked);
        [PreserveSig] HResult AddControlItem(uint dwIDCtl, int dwIDItem, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        [PreserveSig] HResult RemoveControlItem(uint dwIDCtl, int dwIDItem);
        [PreserveSig] HResult RemoveAllControlItems(uint dwIDCtl);
        [PreserveSig] HResult GetControlItemState(uint dwIDCtl, int dwIDItem, out int pdwState);
        [PreserveSig] HResult SetControlItemState(uint dwIDCtl, int dwIDItem, int dwState);
        [PreserveSig] HResult GetSelectedControlItem(uint dwIDCtl, out int pdwIDItem);
        [PreserveSig] HResult SetSelectedControlItem(uint dwIDCtl, int dwIDItem);
        [PreserveSig] HResult StartVisualGroup(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        [PreserveSig] HResult EndVisualGroup();
        [PreserveSig] HResult MakeProminent(uint dwIDCtl);
        [PreserveSig] HResult SetControlItemText(uint dwIDCtl, int dwIDItem, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
    }
}
