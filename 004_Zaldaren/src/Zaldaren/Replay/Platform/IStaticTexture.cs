namespace Zaldaren.Replay.Platform {
    /// <summary>
    /// A texture the device allocates once and fills from an image or another texture.
    /// </summary>
    interface IStaticTexture : ITexture {
    }
}
