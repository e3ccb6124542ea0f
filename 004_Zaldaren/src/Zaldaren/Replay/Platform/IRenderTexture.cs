namespace Zaldaren.Replay.Platform {
    /// <summary>
    /// A texture the device can render into; its contents are read back through
    /// IMemoryTexture.GetRenderTargetData.
    /// </summary>
    interface IRenderTexture : ITexture {
    }
}
