using System;
using System.Runtime.InteropServices;

/// <summary>
/// Owns one reference to a native pixel shader: resetPtr releases the shader held and keeps the
/// new one.
/// </summary>
internal class WipeResource : PixelShaderHandle
{
    public unsafe void resetPtr(IDirect3DPixelShader9* p)
    {
        if (ShaderPointer != null)
        {
            Marshal.Release(new IntPtr(ShaderPointer));
        }
        ShaderPointer = p;
    }
}
