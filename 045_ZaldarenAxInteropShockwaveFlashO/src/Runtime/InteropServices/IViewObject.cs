using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// The OLE IViewObject interface: an object draws its presentation into a device context.
    /// Only Draw, the first slot after IUnknown, is declared; later slots are not called.
    /// </summary>
    [ComImport]
    [Guid("0000010D-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IViewObject
    {
        void Draw(
            [In, MarshalAs(UnmanagedType.U4)] int dwDrawAspect,
            int lindex,
            IntPtr pvAspect,
            [In] tagDVTARGETDEVICE ptd,
            IntPtr hdcTargetDev,
            IntPtr hdcDraw,
            [In] COMRECT lprcBounds,
            [In] COMRECT lprcWBounds,
            IntPtr pfnContinue,
            [In] UIntPtr dwContinue);
    }
}
