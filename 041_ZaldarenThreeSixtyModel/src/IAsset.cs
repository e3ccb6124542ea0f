/*
 * An asset with an id and a checksum that is also equatable, formattable and persistable.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IAsset : IEquatable<IAsset>, IFormattable, IPersistenceItem
    {
        string Id { get; }
        string Checksum { get; }
    }
}
