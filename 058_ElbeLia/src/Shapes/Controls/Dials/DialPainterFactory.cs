/*
 * Maps dial styles and quick-style identifiers to dial painters, face types, styles and
 * quick-style categories. Each lookup is a switch expression. Its arms either match an enum value
 * or compare the quick style's Guid with members of DialFaceQuickStyleBuilder or
 * DialPointerQuickStyleBuilder, and the first match from the top wins. Most lookups throw on
 * unmatched input rather than falling back to a default. Painters for Style1 and Style2 share the
 * single static BevelBuilder, while Style3 painters receive only their pointer-bounds calculator.
 * Face quick styles split into a background group, which pairs with Style1 and Style2, and a
 * foreground group, which pairs with Style3.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Controls.Dials;

/// <summary>
/// Being static, the class keeps one piece of state, BevelBuilder, which is created once and reused
/// by every Style1 and Style2 painter it builds.
/// </summary>
public static class DialPainterFactory
{
    /// <summary>
    /// Allocates a new painter on each call and pairs it with the pointer-bounds calculator of the
    /// same style number. Style1 and Style2 also receive the shared BevelBuilder, so they draw
    /// through the same builder instance; Style3 takes no bevel builder. Any other value throws
    /// NotImplementedException. That includes the enum's zero value unless zero is one of the three
    /// named members, even though the quick-style-type methods below accept 0.
    /// </summary>
    public static IDialPainter Create(DialStyle dialStyle) =>
        dialStyle switch
        {
            DialStyle.Style1 => new DialStyle1(BevelBuilder, new DialStyle1PointerBoundsCalculator()),
            DialStyle.Style2 => new DialStyle2(BevelBuilder, new DialStyle2PointerBoundsCalculator()),
            DialStyle.Style3 => new DialStyle3(new DialStyle3PointerBoundsCalculator()),
            _               => throw new NotImplementedException()
        };

    /// <summary>
    /// Chooses a painter by comparing the quick style's Guid, arm by arm from the top, with the
    /// face identifiers on DialFaceQuickStyleBuilder. The discard ignores the pattern value, so
    /// only the when guards decide. The nine background identifiers all yield a Style1 painter and
    /// the nine foreground identifiers a Style3 painter, so this path never produces Style2.
    /// Pointer quick-style identifiers are not listed here and, like any unknown Guid, throw
    /// NotImplementedException.
    /// </summary>
    public static IDialPainter CreateForDialFaceQuickStyle(IQuickStyle quickStyle) =>
        quickStyle.Guid switch
        {
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundDark1    => Create(DialStyle.Style1),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundLight1   => Create(DialStyle.Style1),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent1  => Create(DialStyle.Style1),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent2  => Create(DialStyle.Style1),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent3  => Create(DialStyle.Style1),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent4  => Create(DialStyle.Style1),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent5  => Create(DialStyle.Style1),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent6  => Create(DialStyle.Style1),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundCustom1  => Create(DialStyle.Style1),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundDark1    => Create(DialStyle.Style3),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundLight1   => Create(DialStyle.Style3),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent1  => Create(DialStyle.Style3),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent2  => Create(DialStyle.Style3),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent3  => Create(DialStyle.Style3),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent4  => Create(DialStyle.Style3),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent5  => Create(DialStyle.Style3),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent6  => Create(DialStyle.Style3),
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundCustom1  => Create(DialStyle.Style3),
            _                                                                                   => throw new NotImplementedException()
        };

    /// <summary>
    /// Style1 and Style2 both use a background face and Style3 a foreground face. This matches the
    /// painter CreateForDialFaceQuickStyle returns for each face group. Other values throw
    /// NotImplementedException.
    /// </summary>
    public static DialFaceType GetDialFaceTypeFromDialStyle(DialStyle dialStyle) =>
        dialStyle switch
        {
            DialStyle.Style1 => DialFaceType.Background,
            DialStyle.Style2 => DialFaceType.Background,
            DialStyle.Style3 => DialFaceType.Foreground,
            _               => throw new NotImplementedException()
        };

    /// <summary>
    /// Accepts both face and pointer quick styles. Background face identifiers plus the Style1 and
    /// Style2 pointer identifiers give Background, while foreground face identifiers plus the
    /// Style3 pointer identifiers give Foreground. For example, DialStyle2Accent3 resolves to
    /// Background, the same answer GetDialFaceTypeFromDialStyle gives for the Style2 that
    /// GetDialStyleFromQuickStyle returns for that Guid. Guids outside these 45 entries throw
    /// NotImplementedException.
    /// </summary>
    public static DialFaceType GetDialFaceTypeFromQuickStyle(IQuickStyle quickStyle) =>
        quickStyle.Guid switch
        {
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundDark1    => DialFaceType.Background,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundLight1   => DialFaceType.Background,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent1  => DialFaceType.Background,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent2  => DialFaceType.Background,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent3  => DialFaceType.Background,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent4  => DialFaceType.Background,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent5  => DialFaceType.Background,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundAccent6  => DialFaceType.Background,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleBackgroundCustom1  => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Dark1              => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Light1             => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent1            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent2            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent3            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent4            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent5            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent6            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Custom1            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Dark1              => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Light1             => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent1            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent2            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent3            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent4            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent5            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent6            => DialFaceType.Background,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Custom1            => DialFaceType.Background,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundDark1    => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundLight1   => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent1  => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent2  => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent3  => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent4  => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent5  => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundAccent6  => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialFaceQuickStyleBuilder.DialFaceStyleForegroundCustom1  => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Dark1              => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Light1             => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent1            => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent2            => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent3            => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent4            => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent5            => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent6            => DialFaceType.Foreground,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Custom1            => DialFaceType.Foreground,
            _                                                                                   => throw new NotImplementedException()
        };

    /// <summary>
    /// Reads the style from a pointer quick style: the nine Style1 pointer identifiers give Style1,
    /// the next nine give Style2 and the last nine give Style3. Face quick-style identifiers are
    /// not listed, so passing a face style throws NotImplementedException.
    /// GetDialFaceTypeFromQuickStyle accepts either kind.
    /// </summary>
    public static DialStyle GetDialStyleFromQuickStyle(IQuickStyle quickStyle) =>
        quickStyle.Guid switch
        {
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Dark1  => DialStyle.Style1,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Light1 => DialStyle.Style1,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent1 => DialStyle.Style1,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent2 => DialStyle.Style1,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent3 => DialStyle.Style1,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent4 => DialStyle.Style1,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent5 => DialStyle.Style1,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent6 => DialStyle.Style1,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Custom1 => DialStyle.Style1,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Dark1  => DialStyle.Style2,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Light1 => DialStyle.Style2,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent1 => DialStyle.Style2,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent2 => DialStyle.Style2,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent3 => DialStyle.Style2,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent4 => DialStyle.Style2,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent5 => DialStyle.Style2,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent6 => DialStyle.Style2,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Custom1 => DialStyle.Style2,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Dark1  => DialStyle.Style3,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Light1 => DialStyle.Style3,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent1 => DialStyle.Style3,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent2 => DialStyle.Style3,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent3 => DialStyle.Style3,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent4 => DialStyle.Style3,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent5 => DialStyle.Style3,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Accent6 => DialStyle.Style3,
            _ when quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle3Custom1 => DialStyle.Style3,
            _                                                                       => throw new NotImplementedException()
        };

    /// <summary>
    /// First resolves the face type, so an unrecognised Guid throws NotImplementedException before
    /// any style logic runs. Every arm of both inner switches, and the outer fallback, returns a
    /// value equal to currentStyle. For example, Style2 with a Background face gives Style2, and
    /// Style1 with a Foreground face still gives Style1. The result is therefore the style passed
    /// in whenever the Guid is recognised.
    /// </summary>
    public static DialStyle GetDialStyleFromDialFaceQuickStyle(DialStyle currentStyle, IQuickStyle dialFaceQuickStyle) =>
        GetDialFaceTypeFromQuickStyle(dialFaceQuickStyle) switch
        {
            DialFaceType.Background => currentStyle switch
            {
                DialStyle.Style1 => DialStyle.Style1,
                DialStyle.Style2 => DialStyle.Style2,
                _               => currentStyle
            },
            DialFaceType.Foreground => currentStyle switch
            {
                DialStyle.Style3 => DialStyle.Style3,
                _               => currentStyle
            },
            _ => currentStyle
        };

    /// <summary>
    /// Groups the zero value with Style1 and Style2, so a default(DialStyle) is treated as a
    /// face-based pointer here, even though Create throws for it unless zero is a named member.
    /// Style3 maps to the pin pointer type. Anything else throws ArgumentOutOfRangeException rather
    /// than the NotImplementedException used by the other methods, so a caller catching one
    /// exception type will not catch the other.
    /// </summary>
    public static QuickStyleType GetPointerQuickStyleTypeForStyle(DialStyle style) =>
        style switch
        {
            0 or DialStyle.Style1 or DialStyle.Style2 => QuickStyleType.DialPointerWithFace,
            DialStyle.Style3 => QuickStyleType.DialPointerWithPin,
            _ => throw new ArgumentOutOfRangeException(nameof(style))
        };

    /// <summary>
    /// Uses the same grouping as GetPointerQuickStyleTypeForStyle: zero, Style1 and Style2 give
    /// DialFace, Style3 gives DialPin, and other values throw ArgumentOutOfRangeException. Keeping
    /// the two groupings in step makes a style's face and pointer quick-style types come from
    /// matching families.
    /// </summary>
    public static QuickStyleType GetFaceQuickStyleTypeForStyle(DialStyle style) =>
        style switch
        {
            0 or DialStyle.Style1 or DialStyle.Style2 => QuickStyleType.DialFace,
            DialStyle.Style3 => QuickStyleType.DialPin,
            _ => throw new ArgumentOutOfRangeException(nameof(style))
        };

    /// <summary>
    /// Built once by its field initializer with a new ThemeColorLookup, and handed to every Style1
    /// and Style2 painter that Create makes, so all of them hold this one instance. Static field
    /// initializers run before any static member can read the field, so declaring it after the
    /// methods does not leave Create with an unset builder.
    /// </summary>
    private static readonly IDialFaceBevelBuilder BevelBuilder = new DialFaceBevelBuilder(new ThemeColorLookup());
}
