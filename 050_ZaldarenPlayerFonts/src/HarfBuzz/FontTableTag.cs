/*
 * Holds the four-character OpenType table tags as HarfBuzzSharp Tag values, so callers such as
 * HarfBuzzFace.HasCmapTable can ask a face for one specific table.
 */
using HarfBuzzSharp;

namespace Zaldaren.Player.Fonts.HarfBuzz;

internal static class FontTableTag
{
    /// <summary>
    /// Every table tag is exactly four characters, so this one is padded with a trailing space.
    /// </summary>
    public static readonly Tag CFF = new('C', 'F', 'F', ' ');

    public static readonly Tag CFF2 = new('C', 'F', 'F', '2');

    public static readonly Tag CMAP = new('c', 'm', 'a', 'p');

    public static readonly Tag GDEF = new('G', 'D', 'E', 'F');

    public static readonly Tag GPOS = new('G', 'P', 'O', 'S');

    public static readonly Tag GSUB = new('G', 'S', 'U', 'B');

    public static readonly Tag HHEA = new('h', 'h', 'e', 'a');

    public static readonly Tag HMTX = new('h', 'm', 't', 'x');

    public static readonly Tag MAXP = new('m', 'a', 'x', 'p');

    public static readonly Tag VHEA = new('v', 'h', 'e', 'a');

    public static readonly Tag VMTX = new('v', 'm', 't', 'x');

    public static readonly Tag VORG = new('V', 'O', 'R', 'G');
}
