/*
 * Lists 140 named preset colors, numbered 0 through 139 with no gaps, and ties each one to a text
 * token through a System.ComponentModel.Description attribute. The numbers follow the alphabetical
 * order of the member names, not of the Description strings, so the two orders drift apart
 * wherever a token is abbreviated. Code that turns markup text into a member has to read the
 * Description through reflection, because many tokens differ from the member names in more than
 * letter case.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml;

/// <summary>Defines the PresetColorValues Type.</summary>
public enum PresetColorValues
{
    /// <summary>
    /// AliceBlue carries 0, so default(PresetColorValues), an unassigned field of this type and a
    /// stored zero all come out as AliceBlue rather than as a marker for an absent color. A caller
    /// that must tell an unset color from this one needs to track that separately, for example with
    /// a nullable.
    /// </summary>
    [System.ComponentModel.Description("aliceBlue")]
    AliceBlue = 0,

    [System.ComponentModel.Description("antiqueWhite")]
    AntiqueWhite = 1,

    /// <summary>
    /// Single-word tokens such as aqua differ from the member name only in the case of the first
    /// letter. Enum.Parse with ignoreCase set to true therefore finds Aqua from "aqua", but the
    /// same call fails on abbreviated tokens like dkBlue further down.
    /// </summary>
    [System.ComponentModel.Description("aqua")]
    Aqua = 2,

    [System.ComponentModel.Description("aquamarine")]
    Aquamarine = 3,

    [System.ComponentModel.Description("azure")]
    Azure = 4,

    [System.ComponentModel.Description("beige")]
    Beige = 5,

    [System.ComponentModel.Description("bisque")]
    Bisque = 6,

    [System.ComponentModel.Description("black")]
    Black = 7,

    [System.ComponentModel.Description("blanchedAlmond")]
    BlanchedAlmond = 8,

    [System.ComponentModel.Description("blue")]
    Blue = 9,

    [System.ComponentModel.Description("blueViolet")]
    BlueViolet = 10,

    [System.ComponentModel.Description("brown")]
    Brown = 11,

    [System.ComponentModel.Description("burlyWood")]
    BurlyWood = 12,

    [System.ComponentModel.Description("cadetBlue")]
    CadetBlue = 13,

    [System.ComponentModel.Description("chartreuse")]
    Chartreuse = 14,

    [System.ComponentModel.Description("chocolate")]
    Chocolate = 15,

    [System.ComponentModel.Description("coral")]
    Coral = 16,

    [System.ComponentModel.Description("cornflowerBlue")]
    CornflowerBlue = 17,

    [System.ComponentModel.Description("cornsilk")]
    Cornsilk = 18,

    [System.ComponentModel.Description("crimson")]
    Crimson = 19,

    [System.ComponentModel.Description("cyan")]
    Cyan = 20,

    /// <summary>
    /// From here to DarkViolet (21 to 37) the tokens use the dk prefix while the names spell out
    /// Dark. The numbers still run in member-name order, which is why DeepPink gets 38 even though
    /// its token deepPink sorts before dkBlue.
    /// </summary>
    [System.ComponentModel.Description("dkBlue")]
    DarkBlue = 21,

    [System.ComponentModel.Description("dkCyan")]
    DarkCyan = 22,

    [System.ComponentModel.Description("dkGoldenrod")]
    DarkGoldenrod = 23,

    [System.ComponentModel.Description("dkGray")]
    DarkGray = 24,

    [System.ComponentModel.Description("dkGreen")]
    DarkGreen = 25,

    [System.ComponentModel.Description("dkKhaki")]
    DarkKhaki = 26,

    [System.ComponentModel.Description("dkMagenta")]
    DarkMagenta = 27,

    [System.ComponentModel.Description("dkOliveGreen")]
    DarkOliveGreen = 28,

    [System.ComponentModel.Description("dkOrange")]
    DarkOrange = 29,

    [System.ComponentModel.Description("dkOrchid")]
    DarkOrchid = 30,

    [System.ComponentModel.Description("dkRed")]
    DarkRed = 31,

    [System.ComponentModel.Description("dkSalmon")]
    DarkSalmon = 32,

    [System.ComponentModel.Description("dkSeaGreen")]
    DarkSeaGreen = 33,

    [System.ComponentModel.Description("dkSlateBlue")]
    DarkSlateBlue = 34,

    [System.ComponentModel.Description("dkSlateGray")]
    DarkSlateGray = 35,

    [System.ComponentModel.Description("dkTurquoise")]
    DarkTurquoise = 36,

    [System.ComponentModel.Description("dkViolet")]
    DarkViolet = 37,

    /// <summary>
    /// From deepPink on, the tokens return to plain lower-camel spellings of the names; the
    /// abbreviated forms are confined to the dk, lt and med groups.
    /// </summary>
    [System.ComponentModel.Description("deepPink")]
    DeepPink = 38,

    [System.ComponentModel.Description("deepSkyBlue")]
    DeepSkyBlue = 39,

    [System.ComponentModel.Description("dimGray")]
    DimGray = 40,

    [System.ComponentModel.Description("dodgerBlue")]
    DodgerBlue = 41,

    [System.ComponentModel.Description("firebrick")]
    Firebrick = 42,

    [System.ComponentModel.Description("floralWhite")]
    FloralWhite = 43,

    [System.ComponentModel.Description("forestGreen")]
    ForestGreen = 44,

    [System.ComponentModel.Description("fuchsia")]
    Fuchsia = 45,

    [System.ComponentModel.Description("gainsboro")]
    Gainsboro = 46,

    [System.ComponentModel.Description("ghostWhite")]
    GhostWhite = 47,

    [System.ComponentModel.Description("gold")]
    Gold = 48,

    [System.ComponentModel.Description("goldenrod")]
    Goldenrod = 49,

    /// <summary>
    /// Gray is 50 while DarkGray is 24 and LightGray is 67. Related shades are not numerically
    /// adjacent, so no arithmetic on the value moves between the light, plain and dark variants.
    /// </summary>
    [System.ComponentModel.Description("gray")]
    Gray = 50,

    [System.ComponentModel.Description("green")]
    Green = 51,

    [System.ComponentModel.Description("greenYellow")]
    GreenYellow = 52,

    [System.ComponentModel.Description("honeydew")]
    Honeydew = 53,

    [System.ComponentModel.Description("hotPink")]
    HotPink = 54,

    [System.ComponentModel.Description("indianRed")]
    IndianRed = 55,

    [System.ComponentModel.Description("indigo")]
    Indigo = 56,

    [System.ComponentModel.Description("ivory")]
    Ivory = 57,

    [System.ComponentModel.Description("khaki")]
    Khaki = 58,

    [System.ComponentModel.Description("lavender")]
    Lavender = 59,

    [System.ComponentModel.Description("lavenderBlush")]
    LavenderBlush = 60,

    [System.ComponentModel.Description("lawnGreen")]
    LawnGreen = 61,

    [System.ComponentModel.Description("lemonChiffon")]
    LemonChiffon = 62,

    /// <summary>
    /// LightBlue to LightYellow (63 to 75) use the lt prefix in their tokens. As with the dk group,
    /// a case-insensitive name match on the token fails, and only a lookup by Description reaches
    /// these members.
    /// </summary>
    [System.ComponentModel.Description("ltBlue")]
    LightBlue = 63,

    [System.ComponentModel.Description("ltCoral")]
    LightCoral = 64,

    [System.ComponentModel.Description("ltCyan")]
    LightCyan = 65,

    [System.ComponentModel.Description("ltGoldenrodYellow")]
    LightGoldenrodYellow = 66,

    [System.ComponentModel.Description("ltGray")]
    LightGray = 67,

    [System.ComponentModel.Description("ltGreen")]
    LightGreen = 68,

    [System.ComponentModel.Description("ltPink")]
    LightPink = 69,

    [System.ComponentModel.Description("ltSalmon")]
    LightSalmon = 70,

    [System.ComponentModel.Description("ltSeaGreen")]
    LightSeaGreen = 71,

    [System.ComponentModel.Description("ltSkyBlue")]
    LightSkyBlue = 72,

    [System.ComponentModel.Description("ltSlateGray")]
    LightSlateGray = 73,

    [System.ComponentModel.Description("ltSteelBlue")]
    LightSteelBlue = 74,

    [System.ComponentModel.Description("ltYellow")]
    LightYellow = 75,

    [System.ComponentModel.Description("lime")]
    Lime = 76,

    [System.ComponentModel.Description("limeGreen")]
    LimeGreen = 77,

    [System.ComponentModel.Description("linen")]
    Linen = 78,

    [System.ComponentModel.Description("magenta")]
    Magenta = 79,

    [System.ComponentModel.Description("maroon")]
    Maroon = 80,

    /// <summary>
    /// Tokens from here to medVioletRed (81 to 89) use the med prefix. MedAquamarine takes 81, one
    /// below MediumBlue, since "MedA" sorts before "Medi" in the member-name order that the
    /// numbering follows.
    /// </summary>
    [System.ComponentModel.Description("medAquamarine")]
    MedAquamarine = 81,

    [System.ComponentModel.Description("medBlue")]
    MediumBlue = 82,

    [System.ComponentModel.Description("medOrchid")]
    MediumOrchid = 83,

    [System.ComponentModel.Description("medPurple")]
    MediumPurple = 84,

    [System.ComponentModel.Description("medSeaGreen")]
    MediumSeaGreen = 85,

    [System.ComponentModel.Description("medSlateBlue")]
    MediumSlateBlue = 86,

    [System.ComponentModel.Description("medSpringGreen")]
    MediumSpringGreen = 87,

    [System.ComponentModel.Description("medTurquoise")]
    MediumTurquoise = 88,

    [System.ComponentModel.Description("medVioletRed")]
    MediumVioletRed = 89,

    [System.ComponentModel.Description("midnightBlue")]
    MidnightBlue = 90,

    [System.ComponentModel.Description("mintCream")]
    MintCream = 91,

    [System.ComponentModel.Description("mistyRose")]
    MistyRose = 92,

    [System.ComponentModel.Description("moccasin")]
    Moccasin = 93,

    [System.ComponentModel.Description("navajoWhite")]
    NavajoWhite = 94,

    [System.ComponentModel.Description("navy")]
    Navy = 95,

    [System.ComponentModel.Description("oldLace")]
    OldLace = 96,

    [System.ComponentModel.Description("olive")]
    Olive = 97,

    [System.ComponentModel.Description("oliveDrab")]
    OliveDrab = 98,

    [System.ComponentModel.Description("orange")]
    Orange = 99,

    [System.ComponentModel.Description("orangeRed")]
    OrangeRed = 100,

    [System.ComponentModel.Description("orchid")]
    Orchid = 101,

    [System.ComponentModel.Description("paleGoldenrod")]
    PaleGoldenrod = 102,

    [System.ComponentModel.Description("paleGreen")]
    PaleGreen = 103,

    [System.ComponentModel.Description("paleTurquoise")]
    PaleTurquoise = 104,

    [System.ComponentModel.Description("paleVioletRed")]
    PaleVioletRed = 105,

    [System.ComponentModel.Description("papayaWhip")]
    PapayaWhip = 106,

    [System.ComponentModel.Description("peachPuff")]
    PeachPuff = 107,

    [System.ComponentModel.Description("peru")]
    Peru = 108,

    [System.ComponentModel.Description("pink")]
    Pink = 109,

    [System.ComponentModel.Description("plum")]
    Plum = 110,

    [System.ComponentModel.Description("powderBlue")]
    PowderBlue = 111,

    [System.ComponentModel.Description("purple")]
    Purple = 112,

    [System.ComponentModel.Description("red")]
    Red = 113,

    [System.ComponentModel.Description("rosyBrown")]
    RosyBrown = 114,

    [System.ComponentModel.Description("royalBlue")]
    RoyalBlue = 115,

    [System.ComponentModel.Description("saddleBrown")]
    SaddleBrown = 116,

    [System.ComponentModel.Description("salmon")]
    Salmon = 117,

    [System.ComponentModel.Description("sandyBrown")]
    SandyBrown = 118,

    [System.ComponentModel.Description("seaGreen")]
    SeaGreen = 119,

    [System.ComponentModel.Description("seaShell")]
    SeaShell = 120,

    [System.ComponentModel.Description("sienna")]
    Sienna = 121,

    [System.ComponentModel.Description("silver")]
    Silver = 122,

    [System.ComponentModel.Description("skyBlue")]
    SkyBlue = 123,

    [System.ComponentModel.Description("slateBlue")]
    SlateBlue = 124,

    [System.ComponentModel.Description("slateGray")]
    SlateGray = 125,

    [System.ComponentModel.Description("snow")]
    Snow = 126,

    [System.ComponentModel.Description("springGreen")]
    SpringGreen = 127,

    [System.ComponentModel.Description("steelBlue")]
    SteelBlue = 128,

    [System.ComponentModel.Description("tan")]
    Tan = 129,

    [System.ComponentModel.Description("teal")]
    Teal = 130,

    [System.ComponentModel.Description("thistle")]
    Thistle = 131,

    [System.ComponentModel.Description("tomato")]
    Tomato = 132,

    [System.ComponentModel.Description("turquoise")]
    Turquoise = 133,

    [System.ComponentModel.Description("violet")]
    Violet = 134,

    [System.ComponentModel.Description("wheat")]
    Wheat = 135,

    /// <summary>
    /// White is 136 and Black is 7. The numbering carries no brightness or RGB information, so
    /// converting a member to an actual color needs a lookup keyed by member, not a computation on
    /// the value.
    /// </summary>
    [System.ComponentModel.Description("white")]
    White = 136,

    [System.ComponentModel.Description("whiteSmoke")]
    WhiteSmoke = 137,

    [System.ComponentModel.Description("yellow")]
    Yellow = 138,

    /// <summary>
    /// YellowGreen closes the list at 139. Because every value is set explicitly, numbers already
    /// stored as integers keep pointing at the same colors only as long as existing members are not
    /// renumbered. A cast from any int outside 0 to 139 still compiles, but yields a value that
    /// Enum.IsDefined rejects.
    /// </summary>
    [System.ComponentModel.Description("yellowGreen")]
    YellowGreen = 139
}
