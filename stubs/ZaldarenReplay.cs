// Stand-in for the native types of the mixed-mode media engine (004), which its owners and
// handles hold by pointer only: Direct3D 9 and DirectShow interfaces, whose objects are released
// through their COM reference counts. The engine's native half is not available; the types carry
// no fields.

public struct IDirect3DPixelShader9
{
}

public struct IDirect3DTexture9
{
}

public struct IPin
{
}

public struct ICaptureGraphBuilder2
{
}
