/*
 * Holds JSON-bound lists of character metadata and filters, and exposes them through the manifest
 * interfaces as interface-typed copies.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class CharacterManifest: PackageManifest<ICharacterMeta>, ICharacterManifest
{
    public CharacterManifest() : base()
    {
    }

    /// <summary>
    /// Required.Always makes Json.NET deserialization fail if this property is missing or null.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(Required = Newtonsoft.Json.Required.Always)]
    public List<CharacterMeta> Characters { get; set; }

    [Newtonsoft.Json.JsonProperty(Required = Newtonsoft.Json.Required.Always)]
    public List<Filter> Filters { get; set; }

    [Newtonsoft.Json.JsonProperty(Required = Newtonsoft.Json.Required.Always)]
    public List<Filter> PoseFilters { get; set; }

    /// <summary>
    /// Each read builds a new list, so callers get a snapshot rather than the backing list.
    /// </summary>
    public override IEnumerable<ICharacterMeta> Metas => Characters.Cast<ICharacterMeta>().ToList();

    /// <summary>
    /// Explicit implementation so the interface exposes Filters under the name CharacterFilters.
    /// </summary>
    IEnumerable<IFilter> ICharacterManifest.CharacterFilters => this.Filters.Cast<IFilter>().ToList();

    IEnumerable<IFilter> ICharacterManifest.PoseFilters => this.PoseFilters.Cast<IFilter>().ToList();
}
