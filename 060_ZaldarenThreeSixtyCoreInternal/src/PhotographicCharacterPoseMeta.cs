using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <remarks>
    /// The properties of this class MUST be kept in sync with
    /// <see cref="Zaldaren.ThreeSixty.Model.IPhotographicCharacterPoseMeta"/>.
    /// 
    /// DO NOT add properties to this class that are not part of the interface. This is a minified version of the
    /// interface used for serialization purposes (no names, no descriptions, etc). This is why this class does not
    /// inherit from <see cref="PackageMeta"/>.
    /// </remarks>
    internal sealed class PhotographicCharacterPoseMeta: IPhotographicCharacterPoseMeta
    {
        /// <summary>
        /// Required so deserialization fails on entries without an Id rather than producing a pose
        /// with a null Id.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string Id { get; set; } = null!;

        /// <summary>
        /// Missing filters make the whole pose fail to deserialize.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public IEnumerable<FilterValueReference> Filters { get; set; } = null!;
        /// <summary>
        /// Exposes the concrete filter list through the interface without copying.
        /// </summary>
        IEnumerable<IFilterValueReference> IPhotographicCharacterPoseMeta.Filters => Filters;
    }
}
