// Stand-in for the native types of the mixed-mode media engine (004), which its owners and
// handles hold by pointer only: Direct3D 9 and DirectShow interfaces, whose objects are released
// through their COM reference counts, and the engine's own native classes (in
// Zaldaren.Replay.Platform), which its native half creates and destroys. The engine's native half
// is not available; the types carry no fields. The Direct3D 9 enumerations carry the SDK's values.

public struct IDirect3DPixelShader9
{
}

public struct IDirect3DTexture9
{
}

public struct IDirect3DDevice9
{
}

public struct IPin
{
}

public struct ICaptureGraphBuilder2
{
}

public struct IBaseFilter
{
}

public struct IFilterGraph2
{
}

public struct IMediaEventEx
{
}

public struct CCritSec
{
}

public struct IDirect3D9
{
}

public struct _D3DCAPS9
{
}

public struct _D3DPRESENT_PARAMETERS_
{
}

public struct CMediaType
{
}

public struct HWND__
{
}

public struct D3DXMATRIX
{
}

public enum _D3DFORMAT
{
    D3DFMT_UNKNOWN = 0,
    D3DFMT_R8G8B8 = 20,
    D3DFMT_A8R8G8B8 = 21,
    D3DFMT_X8R8G8B8 = 22,
    D3DFMT_R5G6B5 = 23,
    D3DFMT_X1R5G5B5 = 24,
    D3DFMT_A1R5G5B5 = 25,
    D3DFMT_A4R4G4B4 = 26,
    D3DFMT_R3G3B2 = 27,
    D3DFMT_A2B10G10R10 = 31,
    D3DFMT_A2R10G10B10 = 35,
    D3DFMT_L8 = 50,
    D3DFMT_L16 = 81,
    D3DFMT_UYVY = 0x59565955,
    D3DFMT_YUY2 = 0x32595559,
}

public enum _D3DTEXTUREFILTERTYPE
{
    D3DTEXF_NONE = 0,
    D3DTEXF_POINT = 1,
    D3DTEXF_LINEAR = 2,
    D3DTEXF_ANISOTROPIC = 3,
    D3DTEXF_PYRAMIDALQUAD = 6,
    D3DTEXF_GAUSSIANQUAD = 7,
}

namespace Zaldaren.Replay.Platform
{
    public struct AudioLevelSink
    {
    }

    public struct ComposerAudioRendererFilter
    {
    }

    public struct ComposerVideoRendererFilter
    {
    }

    public struct MuxFilter
    {
    }

    public struct VideoRenderer
    {
    }

    public struct Metronome
    {
    }

    public struct WaveformSummaryData
    {
    }

    public struct RenderToTextureSession
    {
    }

    public struct ImageBits
    {
    }

    public struct NativeBufferElement
    {
    }
}

namespace std
{
    /// <summary>The engine's native target that NativeEgHandle owns.</summary>
    public struct NativeEgTarget
    {
    }
}

namespace ObjIdl
{
    // The COM moniker and bind context, by pointer (a namespace of their own, so that they do not
    // hide System.Runtime.InteropServices.ComTypes' interfaces of the same names elsewhere).
    public struct IMoniker
    {
    }

    public struct IBindCtx
    {
    }
}

namespace ATL
{
    public struct NativeResource
    {
    }
}
