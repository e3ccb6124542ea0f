// The entry points of the media engine's native half (004) that its managed classes call: the C++
// allocation operators, which are done here with the process heap, FFmpeg's allocator, handed on
// to FFmpeg.AutoGen, and the engine's own functions, declared as the imports they are; that native
// half is not available, so a call to one of them fails with DllNotFoundException.
using System;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;

internal unsafe partial class Module1
{
    /// <summary>The engine's native half.</summary>
    private const string NativeEngine = "Zaldaren.Replay.Platform.Native";

    /// <summary>C++ operator new: size bytes, uninitialised.</summary>
    internal static void* @new(uint size)
    {
        return (void*)Marshal.AllocHGlobal((int)size);
    }

    /// <summary>C++ operator delete: frees what <see cref="new"/> returned; null is ignored.</summary>
    internal static void delete(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }

    /// <summary>FFmpeg's allocator, as the engine's buffers use it.</summary>
    internal static void* av_malloc(uint size)
    {
        return Ffmpeg.av_malloc(size);
    }

    /// <summary>Frees what <see cref="av_malloc"/> returned; null is ignored.</summary>
    internal static void av_free(void* ptr)
    {
        Ffmpeg.av_free(ptr);
    }

    /// <summary>A new FFmpeg frame, or null when out of memory.</summary>
    internal static FFmpeg.AutoGen.AVFrame* avcodec_alloc_frame()
    {
        return Ffmpeg.avcodec_alloc_frame();
    }

    /// <summary>Destroys the sample blocks of a waveform summary (at its offset 12).</summary>
    [DllImport(NativeEngine)]
    internal static extern void DestroyWaveformSamples(byte* samples);

    /// <summary>Destroys a render-to-texture session (its native destructor and delete).</summary>
    [DllImport(NativeEngine)]
    internal static extern void DestroyRenderToTextureSession(RenderToTextureSession* session);

    /// <summary>Constructs a critical section in the storage given and returns it.</summary>
    [DllImport(NativeEngine)]
    internal static extern CCritSec* eis(CCritSec* storage);

    /// <summary>Destructs a critical section; its storage stays for <see cref="delete"/>.</summary>
    [DllImport(NativeEngine)]
    internal static extern void DestroyCritSec(CCritSec* section);

    /// <summary>Sets (or, with null, clears) the audio renderer filter's prepare callback.</summary>
    [DllImport(NativeEngine)]
    internal static extern void SetPrepare(ComposerAudioRendererFilter* filter, void* prepare);

    /// <summary>Sets (or, with nulls, clears) the video renderer filter's prepare and present callbacks.</summary>
    [DllImport(NativeEngine)]
    internal static extern void eqw(ComposerVideoRendererFilter* filter, void* prepare, void* present);

    /// <summary>The video renderer filter's input pin.</summary>
    [DllImport(NativeEngine)]
    internal static extern IPin* epd(ComposerVideoRendererFilter* filter);

    /// <summary>C++ operator delete[]: frees an array the engine allocated.</summary>
    [DllImport(NativeEngine)]
    internal static extern void eic(void* array);

    /// <summary>
    /// IDirect3DDevice9::CreateTexture: a texture of the size, levels, usage, format and pool
    /// given; returns its HRESULT.
    /// </summary>
    [DllImport(NativeEngine)]
    internal static extern int CreateTexture(IDirect3DDevice9* device, uint width, uint height, uint levels, uint usage, _D3DFORMAT format, int pool, IDirect3DTexture9** texture);

    /// <summary>Destructs the engine's native target that NativeEgHandle owns; its storage stays for <see cref="delete"/>.</summary>
    [DllImport(NativeEngine)]
    internal static extern void DestroyNativeEgTarget(std.NativeEgTarget* target);

    /// <summary>Frees a DirectShow media type's format block and destructs it; its storage stays for <see cref="delete"/>.</summary>
    [DllImport(NativeEngine)]
    internal static extern void DestroyMediaType(CMediaType* mediaType);
}
