using System;

namespace Zaldaren.Replay.Model.Media
{
    /// <summary>
    /// How the rendering device is set up.
    /// </summary>
    [Serializable]
    public class DeviceOptions
    {
        /// <summary>Whether textures are filtered when they are scaled.</summary>
        public bool TextureFilter { get; set; }
    }
}
