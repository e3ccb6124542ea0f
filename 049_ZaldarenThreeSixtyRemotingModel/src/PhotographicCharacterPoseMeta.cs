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
    internal sealed class PhotographicCharacterPoseMeta : SerializableBase, IPhotographicCharacterPoseMeta
    {
        /// <inheritdoc />
        public string Id { get; private set; }

        /// <inheritdoc />
        public IEnumerable<IFilterValueReference> Filters { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotographicCharacterPoseMeta"/> class.
        /// </summary>
        /// <param name="photographicCharacterPoseMeta">Photographic character.</param>
        internal PhotographicCharacterPoseMeta(IPhotographicCharacterPoseMeta photographicCharacterPoseMeta)
        {
            // The source Filters must not be null, or Select throws.
            Id = photographicCharacterPoseMeta.Id;
            // Each filter is rewrapped in a serializable type and materialized with ToList, so a
            // deferred query never has to be serialized.
            Filters = photographicCharacterPoseMeta.Filters.Select(filterValueReference => new FilterValueReference(filterValueReference)).ToList();
        }
        
        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private PhotographicCharacterPoseMeta(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }
    }
}
