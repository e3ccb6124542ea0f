using Zaldaren.Replay.Platform;

/// <summary>
/// Owns the engine's native RenderToTextureSession: resetPtr destroys the one held and keeps the
/// new one.
/// </summary>
internal class BufferBase : BufferOwner
{
    public unsafe void resetPtr(RenderToTextureSession* value)
    {
        if (session != null)
        {
            Module1.DestroyRenderToTextureSession(session);
        }
        session = value;
    }
}
