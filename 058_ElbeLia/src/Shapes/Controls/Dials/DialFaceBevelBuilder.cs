/*
 * Decides whether a dial face gets a bevel, and supplies the inset bounds and the appearance used
 * to paint it. ShouldPaintBevel allows a bevel only for solid-filled background faces.
 * GetBevelBounds shrinks the face by a bevel width taken from the face width. GetBevelAppearance
 * builds a fresh appearance that keeps the face's solid color, drops the outline, and lays a
 * multiply-blended linear gradient of two fixed grays over it. The grays are turned into theme
 * colors through the injected lookup.
 */
using System;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Controls.Dials
{
	internal class DialFaceBevelBuilder(IThemeColorLookup themeColorLookup) : IDialFaceBevelBuilder
    {
	    private const int MaxBevelWidthInPixels = 14;
	    private const float BevelWidthScale = 0.09f;

	    private static readonly Color GradientOverlayFillColorStop1 = Color.FromArgb(228, 229, 230);
	    private static readonly Color GradientOverlayFillColorStop2 = Color.FromArgb(197, 198, 199);

	    public bool ShouldPaintBevel(IAppearance faceAppearance, DialFaceType faceType)
        {
		    return faceAppearance.FillType == FillType.Solid && faceType == DialFaceType.Background;
        }

	    public Rectangle GetBevelBounds(Rectangle faceBounds)
	    {
		    int bevelWidth = BevelWidth(faceBounds);
		    Rectangle renderBounds = faceBounds;

		    // Negative inflation moves every side inward, so width and height each lose twice the
		    // bevel width. A 200-wide face gets a bevel of 14 and bounds 172 wide.
		    renderBounds.Inflate(-bevelWidth, -bevelWidth);
		    return renderBounds;
	    }

	    public IAppearance GetBevelAppearance(IAppearance faceAppearance)
	    {
		    IAppearance appearance = AppearanceCreator.Create(null);

		    appearance.Reset();
		    appearance.SolidFill.Color = faceAppearance.SolidFill.Color;
		    appearance.LineType = LineType.None;

		    appearance.OverlayFillType = FillType.Gradient;
		    appearance.GradientOverlayFill.RotateWithShape = false;
		    // Multiply blending darkens the solid face color beneath by the gray stops, so the
		    // bevel keeps the face's hue.
		    appearance.GradientOverlayFill.BlendMode = BlendMode.Multiply;
		    appearance.GradientOverlayFill.Type = GradientType.Linear;
		    appearance.GradientOverlayFill.Scale = 1;
		    appearance.GradientOverlayFill.Alpha = 1;
		    appearance.GradientOverlayFill.AdjustY = 0;
		    // Clearing first leaves exactly the two gray stops added below, at 0 and 100.
		    appearance.GradientOverlayFill.Stops.Clear();

		    ThemeColor themeColor1 = themeColorLookup.FromSystemColor(GradientOverlayFillColorStop1);
		    ThemeColor themeColor2 = themeColorLookup.FromSystemColor(GradientOverlayFillColorStop2);

		    appearance.GradientOverlayFill.AddStop(0, themeColor1);
		    appearance.GradientOverlayFill.AddStop(100, themeColor2);

		    return appearance;
	    }

	    private int BevelWidth(Rectangle faceBounds)
	    {
		    // The cast truncates the width. A 100-wide face gives 9, a 150-wide face gives 13.5
		    // and so 13, and faces from 156 wide upward are capped at 14.
		    return (int) Math.Min(MaxBevelWidthInPixels, faceBounds.Width * BevelWidthScale);
	    }
    }
}
