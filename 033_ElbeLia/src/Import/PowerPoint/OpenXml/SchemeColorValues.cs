/*
 * Lists seventeen theme color slots, each linked by a Description attribute to its short token and
 * numbered 0 through 16 with none skipped. Background1 is 0 and is therefore the default.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml;

/// <summary>Defines the SchemeColorValues Type.</summary>
public enum SchemeColorValues
{
    /// <summary>
    /// The six accents hold 4 to 9, so accent n has the value n + 3; for example, accent4 is 7.
    /// </summary>
    [System.ComponentModel.Description("accent1")]
    Accent1 = 4,

    [System.ComponentModel.Description("accent2")]
    Accent2 = 5,

    [System.ComponentModel.Description("accent3")]
    Accent3 = 6,

    [System.ComponentModel.Description("accent4")]
    Accent4 = 7,

    [System.ComponentModel.Description("accent5")]
    Accent5 = 8,

    [System.ComponentModel.Description("accent6")]
    Accent6 = 9,

    /// <summary>
    /// Backgrounds and text interleave at 0 to 3: bg1 is 0, tx1 is 1, bg2 is 2 and tx2 is 3.
    /// </summary>
    [System.ComponentModel.Description("bg1")]
    Background1 = 0,

    [System.ComponentModel.Description("bg2")]
    Background2 = 2,

    [System.ComponentModel.Description("dk1")]
    Dark1 = 13,

    [System.ComponentModel.Description("dk2")]
    Dark2 = 15,

    [System.ComponentModel.Description("folHlink")]
    FollowedHyperlink = 11,

    [System.ComponentModel.Description("hlink")]
    Hyperlink = 10,

    [System.ComponentModel.Description("lt1")]
    Light1 = 14,

    [System.ComponentModel.Description("lt2")]
    Light2 = 16,

    [System.ComponentModel.Description("phClr")]
    PhColor = 12,

    [System.ComponentModel.Description("tx1")]
    Text1 = 1,

    [System.ComponentModel.Description("tx2")]
    Text2 = 3
}
