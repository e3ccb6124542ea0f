using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// Thumbnail cache interface. Both methods are marked obsolete as errors, so any call to them
    /// stops the build.
    /// </summary>
    [ComImport]
    [GuidAttribute("F676C15D-596A-4ce2-8234-33996F445DB1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IThumbnailCache
    {
        /// <remarks>STDMETHOD for C++ headers, i.e. PreserveSig</remarks>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [Obsolete("Not reviewed for x64", true)]
        void GetThumbnail([In] IShellItem pShellItem,                 // Pointer to the IShellItem of the item.
                                  [In] uint cxyRequestedThumbSize,    // Maximum thumbnail size, in pixels.
                                  [In] WTS_FLAGS flags,               // Specifies options.
                                  out ISharedBitmap ppvThumb,         // Receives a pointer to ISharedBitmap.
                                  out WTS_CACHEFLAGS pOutFlags,       // Receives zero or more flags from the WTS_CACHEFLAGS enumeration.
                                  [Out] WTS_THUMBNAILID pThumbnailID  // Receives a WTS_THUMBNAILID value that uniquely identifies
        );                                                            // the returned thumbnail bitmap


        /// <summary>
        /// Slot order must stay after GetThumbnail to match the native vtable.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [Obsolete("Not reviewed for x64", true)]
        void GetThumbnailByID([In] WTS_THUMBNAILID thumbnailID,   // Identifies a particular thumbnail. 
                                      [In] uint cxyRequestedThumbSize,    // Maximum thumbnail size, in pixels.
                                      out ISharedBitmap ppvThumb,         // Receives a pointer to ISharedBitmap.
                                      out WTS_CACHEFLAGS pOutFlags        // Receives zero or more flags from the WTS_CACHEFLAGS enumeration.
        );
    }
}
