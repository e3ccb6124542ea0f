/*
 * Holds raw heads and bodies, each grouped into sequences under string keys.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

internal interface IRawIllustratedCharacterParts
{
    IDictionary<string, IEnumerable<IIllustratedCharacterHead>> Heads { get; }

    IDictionary<string, IEnumerable<IIllustratedCharacterBody>> Bodies { get; }
}
