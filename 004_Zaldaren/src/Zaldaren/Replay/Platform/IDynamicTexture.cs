namespace Zaldaren.Replay.Platform {
    /// <summary>
    /// A texture the device allocates as dynamic, so its contents can be rewritten each frame.
    /// </summary>
    interface IDynamicTexture : ITexture {
    }
}
