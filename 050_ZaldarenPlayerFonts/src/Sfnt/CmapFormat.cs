using System.IO;

namespace Zaldaren.Player.Fonts.Sfnt;

/// <summary>
///     Base class for cmap subtable formats, responsible for serializing format-specific data.
/// </summary>
internal abstract class CmapFormat {
    /// <summary>
    ///     Gets the length of the serialized subtable data (excluding offset to this subtable block)
    ///     so that writers know how many bytes to expect from this block.
    /// </summary>
    public abstract ushort Length { get; }

    /// <summary>
    ///     Writes the subtable contents to the provided stream in big-endian layout.
    /// </summary>
    /// <param name="stream">Destination stream used while rebuilding the cmap table.</param>
    public abstract void Write(Stream stream);
}
