/*
 * An alternate view of appearance state, reached through IAppearance.PrivateData. OverlayFillType,
 * ForeColor and GlowType are write-only here, and every sub-object is get-only. In IAppearance,
 * GradientFill, LineStyle and Format3D also have setters, and Rotation3D appears only in this
 * interface.
 */
using Zaldaren.Enums;
namespace Zaldaren.Design;

public interface IAppearancePrivateData
{
    FillType FillType { get; set; }

    LineType LineType { get; set; }

    FillType OverlayFillType { set; }

    ThemeColor ForeColor { set; }

    string DefaultFontName { get; set; }

    GlowType GlowType { set; }

    IMargins Margins { get; }

    ISolid SolidFill { get; }
    IGradient GradientFill { get; }
    IPictureFill PictureFill { get; }
    IPatternFill PatternFill { get; }
    ILineStyle LineStyle { get; }
    ISolid SolidLine { get; }
    IGradient GradientLine { get; }
    IGradientOverlay GradientOverlay { get; }
    IShadow Shadow { get; }
    IFormat3D Format3D { get; }
    IRotation3D Rotation3D { get; }
}
