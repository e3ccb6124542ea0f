using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Zaldaren.Windows.Forms.DragDrop
{
    // Win32 SIZE.
    [StructLayout(LayoutKind.Sequential)]
    public struct Win32Size
    {
        /// <summary>
        /// Width in pixels; field order must match the native SIZE layout, so do not reorder.
        /// </summary>
        public int cx;
        /// <summary>
        /// Height in pixels.
        /// </summary>
        public int cy;
    }

    // Win32 POINT, use for efficent marshalling because Point is actually made up of 2 ints
    // and .NET will treat as a disparate type.
    [StructLayout(LayoutKind.Sequential)]
    public struct Win32Point
    {
        /// <summary>
        /// Horizontal coordinate; sequential layout keeps x then y, matching native POINT.
        /// </summary>
        public int x;
        /// <summary>
        /// Vertical coordinate.
        /// </summary>
        public int y;
    }

    // Stores data from the drag image helper object.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct ShDragImage
    {
        /// <summary>
        /// Fields follow the native SHDRAGIMAGE order; reordering breaks marshalling.
        /// </summary>
        public Win32Size sizeDragImage;
        /// <summary>
        /// Offset of the cursor inside the drag image.
        /// </summary>
        public Win32Point ptOffset;
        /// <summary>
        /// Bitmap handle for the drag image.
        /// </summary>
        public IntPtr hbmpDragImage;
        /// <summary>
        /// Colour treated as transparent in the drag image.
        /// </summary>
        public int crColorKey;
    }

    // COM import for the IDropTargetHelper interface
    [ComImport]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("4657278B-411B-11D2-839A-00C04FD918D0")]
    public interface IDropTargetHelper
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as an int instead of throwing, so callers must check it.
        /// </summary>
        [PreserveSig]
        int DragEnter([In] IntPtr hwndTarget, [In] [MarshalAs(UnmanagedType.Interface)] IDataObject dataObject, [In] ref Win32Point pt, [In] int effect);

        /// <summary>
        /// Must be called when the drag leaves the target window so the helper removes its image.
        /// </summary>
        [PreserveSig]
        int DragLeave();

        /// <summary>
        /// Point is passed by reference to match the native signature.
        /// </summary>
        [PreserveSig]
        int DragOver([In] ref Win32Point pt, [In] int effect);

        /// <summary>
        /// Ends the drag-image display for a completed drop; check the returned HRESULT.
        /// </summary>
        [PreserveSig]
        int Drop([In] [MarshalAs(UnmanagedType.Interface)] IDataObject dataObject, [In] ref Win32Point pt, [In] int effect);

        /// <summary>
        /// Marked as an error when used, so any call fails to compile; kept only to preserve the
        /// slot order of the COM interface.
        /// </summary>
        [Obsolete("Not reviewed for x64", true)]
        void Show([In] bool show);
    }
}
