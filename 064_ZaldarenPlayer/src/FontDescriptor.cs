/*
 * Describes one font as serialized data: name, character set, style, code point mappings, and
 * per-glyph advances and vertical offsets. It also carries optional bold and italic simulation
 * flags and tag data. Equality compares name, character set, style, code points in order,
 * advances, the glyph index flag and the simulation flags. Offsets, actual code points and tag
 * data play no part. The hash code uses a subset of those compared fields, so equal descriptors
 * always hash alike.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Player;

[DataContract(Namespace = "")]
public class FontDescriptor : IEquatable<FontDescriptor>
{
    public FontDescriptor(string fontName, uint charSet, FontStyle fontStyle,
        IEnumerable<KeyValuePair<char, char[]>> codePoints,
        float[] advances, float[] yOffsets, char[] actualCodePoints, bool useGlyphIndex = false,
        bool? simulateBold = null, bool? simulateItalic = null, object tagData = null)
    {
        FontName = fontName;
        CharSet = charSet;
        FontStyle = fontStyle;
        // Code points are copied into a new list, but the arrays are kept by reference, so later
        // changes to them show through.
        CodePoints = codePoints.ToList();
        Advances = advances;
        UseGlyphIndex = useGlyphIndex;
        YOffsets = yOffsets;
        ActualCodePoints = actualCodePoints;
        SimulateBold = simulateBold;
        SimulateItalic = simulateItalic;
        TagData = tagData;
    }

    [DataMember]
    public string FontName { get; set; }

    [DataMember]
    public uint CharSet { get; set; }

    [DataMember]
    public FontStyle FontStyle { get; set; }

    [DataMember]
    public List<KeyValuePair<char, char[]>> CodePoints { get; set; }

    [DataMember]
    public float[] Advances { get; set; }

    [DataMember]
    public bool UseGlyphIndex { get; set; }

    [DataMember]
    public bool? SimulateBold { get; private set; }

    [DataMember]
    public bool? SimulateItalic { get; private set; }

    [DataMember]
    public object TagData { get; private set; }

    [DataMember]
    public float[] YOffsets { get; private set; }

    [DataMember]
    public char[] ActualCodePoints { get; private set; }

    #region Debug string when it updates

    public bool Equals(FontDescriptor other)
    {
        if (ReferenceEquals(null, other))
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Null arrays read as empty spans here, so a null and an empty Advances or code point
        // value compare equal. Code point pairs must also appear in the same order.
        return string.Equals(FontName, other.FontName, StringComparison.Ordinal) && CharSet == other.CharSet &&
               FontStyle == other.FontStyle && CodePoints.Count == other.CodePoints.Count &&
               CodePoints.Zip(other.CodePoints).All(p => p.First.Key == p.Second.Key && p.First.Value.AsSpan().SequenceEqual(p.Second.Value)) &&
               Advances.AsSpan().SequenceEqual(other.Advances) && UseGlyphIndex.Equals(other.UseGlyphIndex) &&
               SimulateBold == other.SimulateBold && SimulateItalic == other.SimulateItalic;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((FontDescriptor)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = FontName?.GetHashCode(StringComparison.Ordinal) ?? 0;
            hashCode = (hashCode * 397) ^ (int)CharSet;
            hashCode = (hashCode * 397) ^ (int)FontStyle;
            // Only code point keys are folded in, in order: keys a and b give (0*31)^97 = 97, then
            // (97*31)^98 = 3037.
            hashCode = (hashCode * 397) ^ (CodePoints != null ? CodePoints.Aggregate(0, (h, p) => (h * 31) ^ p.Key) : 0);
            // Only the advance count is hashed, so descriptors that differ just in advance values
            // share a hash and Equals tells them apart.
            hashCode = (hashCode * 397) ^ Advances.AsSpan().Length;
            hashCode = (hashCode * 397) ^ UseGlyphIndex.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Static object.Equals deals with nulls before the override runs.
    /// </summary>
    public static bool operator ==(FontDescriptor left, FontDescriptor right) => Equals(left, right);

    public static bool operator !=(FontDescriptor left, FontDescriptor right) => !Equals(left, right);

    #endregion
}
