/*
 * Static helpers for interop code: typed block copies for 16- and 64-bit values, a chain of
 * mappers from GDI+ PixelFormat to Direct3D _D3DFORMAT, an FFmpeg AVPixelFormat to PixelFormat
 * conversion, and accessors for GCHandles kept inside native handle structs. Each format mapper
 * tests one PixelFormat and otherwise passes the value to the next one, so the entry point chosen
 * decides which cases are checked and what Undefined becomes. The handle helpers read and write a
 * GCHandle stored as a 32-bit integer in the first bytes of a handle struct. An Alloc call must
 * precede any Get, Set or Is call on that struct, and the Free variants zero the slot afterwards.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Camera = Zaldaren.Replay.Platform.Camera;
using Device = Zaldaren.Replay.Platform.Device;
using FrameToTexture = Zaldaren.Replay.Platform.FrameToTexture;
using MediaSampleVideoFramePool = Zaldaren.Replay.Platform.MediaSampleVideoFramePool;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Screen = Zaldaren.Replay.Platform.Screen;
using VideoFrameCloner = Zaldaren.Replay.Platform.VideoFrameCloner;
using VideoRenderer = Zaldaren.Replay.Platform.VideoRenderer;

internal partial class Module1
{
    /// <summary>
    /// Copies the ushort elements in [_First, _Last) to _Dest and returns the pointer just past the
    /// last element written.
    /// </summary>
    internal static unsafe ushort* CopyUInt16Range(ushort* _First, ushort* _Last, ushort* _Dest, std.UInt16CopyContext* _Tag_dest, std._Scalar_ptr_iterator_tag _Category_tag1, std._Range_checked_iterator_tag _Category_tag2)
    {
        // The element count comes from the pointer difference. For example, 5 elements give a
        // byteCount of 10, which serves as both the destination size and the copy length.
        var _Count = (uint)(_Last - _First);
        var byteCount = _Count * 2;
        // An empty range skips the copy and returns _Dest unchanged.
        if (_Count > 0)
        {
            // memmove_s is used, so the source and destination ranges may overlap.
            memmove_s(_Dest, byteCount, _First, byteCount);
        }
        return _Dest + _Count;
    }

    /// <summary>
    /// Works like CopyUInt16Range for 8-byte longs: 3 elements move 24 bytes and the result is
    /// _Dest + 3.
    /// </summary>
    internal static unsafe long* CopyInt64Range(long* _First, long* _Last, long* _Dest, std.Int64CopyContext* _Tag_dest, std._Scalar_ptr_iterator_tag _Category_tag1, std._Range_checked_iterator_tag _Category_tag2)
    {
        var _Count = (uint)(_Last - _First);
        var byteCount = _Count * 8;
        if (_Count > 0)
        {
            memmove_s(_Dest, byteCount, _First, byteCount);
        }
        return _Dest + _Count;
    }

    /// <summary>
    /// Maps a PixelFormat to a D3D format and never returns D3DFMT_UNKNOWN. Undefined becomes YUY2,
    /// formats the chain knows map directly, and everything else falls back.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatWithFallback(PixelFormat from)
    {
        var results = PixelFormat.Undefined == from ? _D3DFORMAT.D3DFMT_YUY2 : ToD3DFormatArgbRgb32(from);
        if (_D3DFORMAT.D3DFMT_UNKNOWN == results)
        {
            // Reached for formats no mapper in the chain recognises. For example,
            // Format8bppIndexed ends as A8R8G8B8. Format16bppGrayScale is already mapped to L16 by
            // ToD3DFormat16bppGray, so the chain does not yield UNKNOWN for it.
            results = from != PixelFormat.Format16bppGrayScale ? _D3DFORMAT.D3DFMT_A8R8G8B8 : _D3DFORMAT.D3DFMT_YUY2;
        }
        return results;
    }

    /// <summary>
    /// Same mapping and fallback as ToD3DFormatWithFallback.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatWithFallbackAlt(PixelFormat from)
    {
        var results = PixelFormat.Undefined == from ? _D3DFORMAT.D3DFMT_YUY2 : ToD3DFormatArgbRgb32(from);
        if (_D3DFORMAT.D3DFMT_UNKNOWN == results)
        {
            results = from != PixelFormat.Format16bppGrayScale ? _D3DFORMAT.D3DFMT_A8R8G8B8 : _D3DFORMAT.D3DFMT_YUY2;
        }
        return results;
    }

    /// <summary>
    /// Like ToD3DFormatWithFallback but without the fallback, so unrecognised formats come back as
    /// D3DFMT_UNKNOWN.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatStrict(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? _D3DFORMAT.D3DFMT_YUY2 : ToD3DFormatArgbRgb32(from);
    }

    /// <summary>
    /// Same as ToD3DFormatStrict.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatStrictAlt(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? _D3DFORMAT.D3DFMT_YUY2 : ToD3DFormatArgbRgb32(from);
    }

    /// <summary>
    /// Differs from ToD3DFormatStrict only in sending Undefined to UYVY instead of YUY2.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatStrictOther(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? _D3DFORMAT.D3DFMT_UYVY : ToD3DFormatArgbRgb32(from);
    }

    /// <summary>
    /// Returns D3DFMT_UNKNOWN for Undefined, so callers can tell an absent format from one the
    /// chain maps.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatOrNone(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? _D3DFORMAT.D3DFMT_UNKNOWN : ToD3DFormatArgbRgb32(from);
    }

    /// <summary>
    /// Head of the mapping chain. It tests 32bpp ARGB, then 32bpp RGB, 24bpp RGB, Undefined, and
    /// finally the 16-bit formats, yielding D3DFMT_UNKNOWN when none match.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatArgbRgb32(PixelFormat from)
    {
        if (PixelFormat.Format32bppArgb == from)
        {
            return _D3DFORMAT.D3DFMT_A8R8G8B8;
        }
        return ToD3DFormat32Or24(from);
    }

    internal static _D3DFORMAT ToD3DFormat32Or24(PixelFormat from)
    {
        if (PixelFormat.Format32bppRgb == from)
        {
            return _D3DFORMAT.D3DFMT_X8R8G8B8;
        }
        return ToD3DFormat24OrFallback(from);
    }

    internal static _D3DFORMAT ToD3DFormat24OrFallback(PixelFormat from)
    {
        if (PixelFormat.Format24bppRgb == from)
        {
            return _D3DFORMAT.D3DFMT_R8G8B8;
        }
        return ToD3DFormatFallbackMapping(from);
    }

    /// <summary>
    /// An Undefined input that arrives here through ToD3DFormatArgbRgb32 stops as L8, so it never
    /// reaches the Undefined test in ToD3DFormatUndefined26 by that path.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatFallbackMapping(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? _D3DFORMAT.D3DFMT_L8 : ToD3DFormat16bppMapping(from);
    }

    /// <summary>
    /// Alternative entry into the 16-bit part of the chain, giving R3G3B2 for Undefined.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatUndefined27(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? _D3DFORMAT.D3DFMT_R3G3B2 : ToD3DFormat16bppMapping(from);
    }

    /// <summary>
    /// Start of the 16-bit section: RGB555 maps to X1R5G5B5, and RGB565, grayscale and ARGB1555 are
    /// tested by the following methods in that order.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormat16bppMapping(PixelFormat from)
    {
        if (PixelFormat.Format16bppRgb555 == from)
        {
            return _D3DFORMAT.D3DFMT_X1R5G5B5;
        }
        return ToD3DFormat16bppAlt(from);
    }

    internal static _D3DFORMAT ToD3DFormat16bppAlt(PixelFormat from)
    {
        if (PixelFormat.Format16bppRgb565 == from)
        {
            return _D3DFORMAT.D3DFMT_R5G6B5;
        }
        return ToD3DFormat16bppGray(from);
    }

    internal static _D3DFORMAT ToD3DFormat16bppGray(PixelFormat from)
    {
        if (PixelFormat.Format16bppGrayScale == from)
        {
            return _D3DFORMAT.D3DFMT_L16;
        }
        return ToD3DFormat16bppArgb1555(from);
    }

    internal static _D3DFORMAT ToD3DFormat16bppArgb1555(PixelFormat from)
    {
        if (PixelFormat.Format16bppArgb1555 == from)
        {
            return _D3DFORMAT.D3DFMT_A1R5G5B5;
        }
        return ToD3DFormatUndefined26(from);
    }

    /// <summary>
    /// End of the chain: any format still unmatched gives D3DFMT_UNKNOWN. Undefined gives A4R4G4B4
    /// only when ToD3DFormat16bppMapping is entered directly with it.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatUndefined26(PixelFormat from)
    {
        return PixelFormat.Undefined != from ? _D3DFORMAT.D3DFMT_UNKNOWN : _D3DFORMAT.D3DFMT_A4R4G4B4;
    }

    /// <summary>
    /// Has the same shape as ToD3DFormatUndefined26 but gives A2R10G10B10 for Undefined, and it
    /// does not hand off to any other mapper.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatUndefined35(PixelFormat from)
    {
        return PixelFormat.Undefined != from ? _D3DFORMAT.D3DFMT_UNKNOWN : _D3DFORMAT.D3DFMT_A2R10G10B10;
    }

    /// <summary>
    /// Same pattern, giving A2B10G10R10 for Undefined.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatUndefined31(PixelFormat from)
    {
        return PixelFormat.Undefined != from ? _D3DFORMAT.D3DFMT_UNKNOWN : _D3DFORMAT.D3DFMT_A2B10G10R10;
    }

    /// <summary>
    /// Returns D3DFMT_UNKNOWN for every input. The next three methods do the same.
    /// </summary>
    internal static _D3DFORMAT ToD3DFormatPlaceholderA(PixelFormat from)
    {
        return _D3DFORMAT.D3DFMT_UNKNOWN;
    }

    internal static _D3DFORMAT ToD3DFormatPlaceholderB(PixelFormat from)
    {
        return _D3DFORMAT.D3DFMT_UNKNOWN;
    }

    internal static _D3DFORMAT ToD3DFormatPlaceholderC(PixelFormat from)
    {
        return _D3DFORMAT.D3DFMT_UNKNOWN;
    }

    internal static _D3DFORMAT ToD3DFormatPlaceholderD(PixelFormat from)
    {
        return _D3DFORMAT.D3DFMT_UNKNOWN;
    }

    /// <summary>
    /// Reads the first 32 bits at the given address and widens them to an IntPtr.
    /// </summary>
    internal static unsafe IntPtr ReadIntPtrFromPointer(void** _from_object)
    {
        return new IntPtr(*(int*)_from_object);
    }

    /// <summary>
    /// Hands the object to fes, reinterpreted as an ATL.AtlObjectB pointer. The next two methods
    /// follow the same pattern with fez and ffg.
    /// </summary>
    internal static unsafe void ReleaseAtlObjectA(ATL.AtlObjectA* obj)
    {
        fes((ATL.AtlObjectB*)obj);
    }

    internal static unsafe void ReleaseAtlObjectC(ATL.AtlObjectC* obj)
    {
        fez((ATL.AtlObjectD*)obj);
    }

    internal static unsafe void ReleaseAtlObjectE(ATL.AtlObjectE* obj)
    {
        ffg((ATL.AtlObjectF*)obj);
    }

    internal static PixelFormat ToPixelFormat(AVPixelFormat from)
    {
        return ToPixelFormatInternal(from);
    }

    /// <summary>
    /// Maps an FFmpeg pixel format to a GDI+ PixelFormat. Anything ToPixelFormatCore leaves
    /// Undefined comes back as Format32bppArgb, so the result is never Undefined.
    /// </summary>
    internal static unsafe PixelFormat ToPixelFormatInternal(AVPixelFormat from)
    {
        // Bit tested in the FFmpeg descriptor flags to decide whether the format is RGB.
        const int pixFmtFlagRgb = 32;

        PixelFormat results;
        // The two packed 4:2:2 YUV formats skip ToPixelFormatCore and go straight to the fallback
        // below.
        if (AVPixelFormat.AV_PIX_FMT_YUYV422 == from || AVPixelFormat.AV_PIX_FMT_UYVY422 == from)
        {
            results = PixelFormat.Undefined;
        }
        else
        {
            results = ToPixelFormatCore(from);
        }

        if (PixelFormat.Undefined == results)
        {
            AVPixFmtDescriptor* descriptor = av_pix_fmt_desc_get(from);
            // A null descriptor counts as non-RGB.
            bool isRgb = descriptor != null && (descriptor->flags & pixFmtFlagRgb) != 0;
            if (!isRgb)
            {
                // dbj runs only for non-RGB formats, such as YUYV422. RGB and non-RGB formats
                // alike still end as Format32bppArgb.
                dbj(from);
            }
            results = PixelFormat.Format32bppArgb;
        }

        return results;
    }

    internal static unsafe int ValidateMediaType(VideoRenderer* renderer, CMediaType* mediaType)
    {
        // The CMediaType pointer is reinterpreted as an _AMMediaType pointer and passed with five
        // zero arguments. The result of dix is returned as is.
        return dix((_AMMediaType*)mediaType, 0, 0, 0, 0, 0);
    }

    internal static unsafe void ResetRendererFlags(VideoRenderer* renderer)
    {
        // Atomically stores 0 in the 32-bit field at byte offset 364 of the renderer. The field at
        // offset 360 is set to 1 only afterwards.
        InterlockedExchange((int*)((byte*)renderer + 364), 0);
        InterlockedExchange((int*)((byte*)renderer + 360), 1);
    }

    /// <summary>
    /// Allocates a normal GCHandle that keeps the Device reachable and writes its value into the
    /// first four bytes of the struct. The handle stays allocated until freed elsewhere, and the
    /// struct pointer is returned so calls can be chained.
    /// </summary>
    internal static unsafe Interop.DeviceHandle2* AllocDeviceHandle(Interop.DeviceHandle2* handle, Device _ptr)
    {
        *(int*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(_ptr)).ToInt32();
        return handle;
    }

    /// <summary>
    /// Casts the GCHandle target to Device and returns null when no target is set. A zeroed slot
    /// makes FromIntPtr throw.
    /// </summary>
    internal static unsafe Device GetDeviceFromHandle(Interop.DeviceHandle2* handle)
    {
        return (Device)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }

    /// <summary>
    /// Same as GetDeviceFromHandle.
    /// </summary>
    internal static unsafe Device GetDeviceFromHandleAlt(Interop.DeviceHandle2* handle)
    {
        return (Device)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }

    /// <summary>
    /// True when the handle is allocated but its target is null, for example after
    /// SetDeviceHandleTarget with null.
    /// </summary>
    internal static unsafe bool IsDeviceHandleEmpty(Interop.DeviceHandle2* handle)
    {
        return GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target == null;
    }

    /// <summary>
    /// Replaces the GCHandle target in place and disposes the previous target first.
    /// </summary>
    internal static unsafe void SetDeviceHandleTarget(Interop.DeviceHandle2* handle, Device _new_ptr)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        // Setting the same instance again does nothing, so that object is not disposed.
        if (gcHandle.Target != (object)_new_ptr)
        {
            // The old target is cast to IDisposable, so a non-disposable target throws here before
            // the new one is stored.
            if (gcHandle.Target != null)
            {
                ((IDisposable)gcHandle.Target).Dispose();
            }
            // The same GCHandle value is kept, so the integer in the handle struct does not
            // change.
            gcHandle.Target = _new_ptr;
        }
    }

    /// <summary>
    /// Camera counterparts of the Device handle helpers above, with the same alloc, get and
    /// dispose-on-replace behaviour.
    /// </summary>
    internal static unsafe Interop.CameraHandle* AllocCameraHandle(Interop.CameraHandle* handle, Camera _ptr)
    {
        *(int*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(_ptr)).ToInt32();
        return handle;
    }

    internal static unsafe Camera GetCameraFromHandle(Interop.CameraHandle* handle)
    {
        return (Camera)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }

    internal static unsafe Camera GetCameraFromHandleAlt(Interop.CameraHandle* handle)
    {
        return (Camera)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }

    internal static unsafe void SetCameraHandleTarget(Interop.CameraHandle* handle, Camera _new_ptr)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        if (gcHandle.Target != (object)_new_ptr)
        {
            if (gcHandle.Target != null)
            {
                ((IDisposable)gcHandle.Target).Dispose();
            }
            gcHandle.Target = _new_ptr;
        }
    }

    /// <summary>
    /// Screen counterparts of the Device handle helpers.
    /// </summary>
    internal static unsafe Interop.ScreenHandle2* AllocScreenHandle(Interop.ScreenHandle2* handle, Screen _ptr)
    {
        *(int*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(_ptr)).ToInt32();
        return handle;
    }

    internal static unsafe Screen GetScreenFromHandle(Interop.ScreenHandle2* handle)
    {
        return (Screen)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }

    internal static unsafe void SetScreenHandleTarget(Interop.ScreenHandle2* handle, Screen _new_ptr)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        if (gcHandle.Target != (object)_new_ptr)
        {
            if (gcHandle.Target != null)
            {
                ((IDisposable)gcHandle.Target).Dispose();
            }
            gcHandle.Target = _new_ptr;
        }
    }

    /// <summary>
    /// Frame-pool retarget. It disposes the old target when it is replaced by a different instance,
    /// as the Device version does.
    /// </summary>
    internal static unsafe void SetFramePoolHandleTarget(Interop.FramePoolHandle* handle, MediaSampleVideoFramePool _new_ptr)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        if (gcHandle.Target != (object)_new_ptr)
        {
            if (gcHandle.Target != null)
            {
                ((IDisposable)gcHandle.Target).Dispose();
            }
            gcHandle.Target = _new_ptr;
        }
    }

    /// <summary>
    /// Frame-cloner counterparts of the Device handle helpers.
    /// </summary>
    internal static unsafe Interop.FrameClonerHandle* AllocFrameClonerHandle(Interop.FrameClonerHandle* handle, VideoFrameCloner _ptr)
    {
        *(int*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(_ptr)).ToInt32();
        return handle;
    }

    internal static unsafe VideoFrameCloner GetFrameClonerFromHandle(Interop.FrameClonerHandle* handle)
    {
        return (VideoFrameCloner)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }

    internal static unsafe void SetFrameClonerHandleTarget(Interop.FrameClonerHandle* handle, VideoFrameCloner _new_ptr)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        if (gcHandle.Target != (object)_new_ptr)
        {
            if (gcHandle.Target != null)
            {
                ((IDisposable)gcHandle.Target).Dispose();
            }
            gcHandle.Target = _new_ptr;
        }
    }

    /// <summary>
    /// FrameToTexture counterparts of the Device handle helpers.
    /// </summary>
    internal static unsafe Interop.FrameToTextureHandle* AllocFrameToTextureHandle(Interop.FrameToTextureHandle* handle, FrameToTexture _ptr)
    {
        *(int*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(_ptr)).ToInt32();
        return handle;
    }

    internal static unsafe FrameToTexture GetFrameToTextureFromHandle(Interop.FrameToTextureHandle* handle)
    {
        return (FrameToTexture)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }

    /// <summary>
    /// True when the allocated handle has no target.
    /// </summary>
    internal static unsafe bool IsFrameToTextureHandleEmpty(Interop.FrameToTextureHandle* handle)
    {
        return GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target == null;
    }

    internal static unsafe void SetFrameToTextureHandleTarget(Interop.FrameToTextureHandle* handle, FrameToTexture _new_ptr)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        if (gcHandle.Target != (object)_new_ptr)
        {
            if (gcHandle.Target != null)
            {
                ((IDisposable)gcHandle.Target).Dispose();
            }
            gcHandle.Target = _new_ptr;
        }
    }

    /// <summary>
    /// Opposite of IsDeviceHandleEmpty.
    /// </summary>
    internal static unsafe bool IsDeviceHandleSet(Interop.DeviceHandle2* handle)
    {
        return GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target != null;
    }

    /// <summary>
    /// Allocates in the same way as AllocDeviceHandle. The slot is released by
    /// FreeDeviceSafeHandle.
    /// </summary>
    internal static unsafe DeviceSafeHandle* AllocDeviceSafeHandle(DeviceSafeHandle* handle, Device t)
    {
        *(int*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToInt32();
        return handle;
    }

    /// <summary>
    /// Frees the GCHandle so the Device can be collected, then zeroes the slot. A second call then
    /// makes FromIntPtr throw on the zero value.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeDeviceSafeHandle(DeviceSafeHandle* handle)
    {
        GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Retargets the handle without disposing the previous target, unlike SetDeviceHandleTarget.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe DeviceSafeHandle* SetDeviceSafeHandleTarget(DeviceSafeHandle* handle, Device t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = t;
        return handle;
    }

    /// <summary>
    /// Returns the current target cast to Device, or null if none is set.
    /// </summary>
    internal static unsafe Device GetDeviceSafeHandleTarget(DeviceSafeHandle* handle)
    {
        return (Device)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }

    /// <summary>
    /// True when the camera handle has a target. The safe-handle helpers after it mirror the Device
    /// ones.
    /// </summary>
    internal static unsafe bool IsCameraHandleSet(Interop.CameraHandle* handle)
    {
        return GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target != null;
    }

    internal static unsafe CameraSafeHandle* AllocCameraSafeHandle(CameraSafeHandle* handle, Camera t)
    {
        *(int*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToInt32();
        return handle;
    }

    /// <summary>
    /// Frees the camera GCHandle and zeroes the slot, so the handle must not be read afterwards.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeCameraSafeHandle(CameraSafeHandle* handle)
    {
        GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Retargets without disposing the old Camera.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe CameraSafeHandle* SetCameraSafeHandleTarget(CameraSafeHandle* handle, Camera t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = t;
        return handle;
    }

    internal static unsafe Camera GetCameraSafeHandleTarget(CameraSafeHandle* handle)
    {
        return (Camera)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }

    /// <summary>
    /// True when the screen handle has a target.
    /// </summary>
    internal static unsafe bool IsScreenHandleSet(Interop.ScreenHandle2* handle)
    {
        return GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target != null;
    }

    internal static unsafe ScreenSafeHandle* AllocScreenSafeHandle(ScreenSafeHandle* handle, Screen t)
    {
        *(int*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToInt32();
        return handle;
    }

    /// <summary>
    /// Frees the screen GCHandle and zeroes the slot.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeScreenSafeHandle(ScreenSafeHandle* handle)
    {
        GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Retargets without disposing the old Screen.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ScreenSafeHandle* SetScreenSafeHandleTarget(ScreenSafeHandle* handle, Screen t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = t;
        return handle;
    }

    internal static unsafe Screen GetScreenSafeHandleTarget(ScreenSafeHandle* handle)
    {
        return (Screen)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }

    /// <summary>
    /// Frame-pool retarget that, unlike SetFramePoolHandleTarget, never disposes the old target.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe FramePoolSafeHandle* SetFramePoolSafeHandleTarget(FramePoolSafeHandle* handle, MediaSampleVideoFramePool t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = t;
        return handle;
    }

    /// <summary>
    /// True when the frame-cloner handle has a target.
    /// </summary>
    internal static unsafe bool IsFrameClonerHandleSet(Interop.FrameClonerHandle* handle)
    {
        return GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target != null;
    }

    internal static unsafe FrameClonerSafeHandle* AllocFrameClonerSafeHandle(FrameClonerSafeHandle* handle, VideoFrameCloner t)
    {
        *(int*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToInt32();
        return handle;
    }

    /// <summary>
    /// Frees the frame-cloner GCHandle and zeroes the slot.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeFrameClonerSafeHandle(FrameClonerSafeHandle* handle)
    {
        GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Retargets without disposing the old VideoFrameCloner.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe FrameClonerSafeHandle* SetFrameClonerSafeHandleTarget(FrameClonerSafeHandle* handle, VideoFrameCloner t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = t;
        return handle;
    }

    /// <summary>
    /// Returns the current target cast to VideoFrameCloner, or null if none is set.
    /// </summary>
    internal static unsafe VideoFrameCloner GetFrameClonerSafeHandleTarget(FrameClonerSafeHandle* handle)
    {
        return (VideoFrameCloner)GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Target;
    }
}
