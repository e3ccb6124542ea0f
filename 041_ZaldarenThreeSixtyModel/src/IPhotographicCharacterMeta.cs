using System.Collections.Generic;



namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a photographic character meta
    /// </summary>
    public interface IPhotographicCharacterMeta : ICharacterMeta
    {
        /// <summary>
        /// Gets the poses
        /// </summary>
        /// <value>The poses</value>
        IEnumerable<IPhotographicCharacterPoseMeta> Poses { get; }
    }
}
