using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Provides models for photographic characters.
    /// </summary>
    [Serializable]
    public sealed class PhotographicCharacterMeta : CharacterMeta, IPhotographicCharacterMeta
    {
        /// <inheritdoc />
        public IEnumerable<IPhotographicCharacterPoseMeta> Poses { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PhotographicCharacterMeta"/> class.
        /// </summary>
        /// <param name="characterMeta">Photographic character.</param>
        public PhotographicCharacterMeta(IPhotographicCharacterMeta characterMeta) : base(characterMeta)
        {
            // Poses are copied into a concrete list of serializable pose objects, so the source
            // sequence is enumerated once, here, rather than lazily across the process boundary.
            Poses = characterMeta.Poses.Select(pose => new PhotographicCharacterPoseMeta(pose)).ToList();
        }
        
        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private PhotographicCharacterMeta(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }
    }
}
