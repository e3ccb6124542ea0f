using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Controls.Dials
{
	public static class DialPaintAppearanceService
	{
		public static IAppearance GetAppearanceForPaintState(PaintState paintState, IDialShape dialShape)
		{
			// Which pass paints the face depends on the dial style; the other pass paints the
			// pointer.
			if (IsPaintingFace(paintState, dialShape)) 	return dialShape.FaceAppearance;

			IAppearance pointerAppearance = GetPointerAppearance(paintState, dialShape);
		    return pointerAppearance;
		}

		public static GraphicsPath GetInnerShadowGraphicsPath(PaintState paintState, RectangleF shapeBounds, IDialShape dialShape)
		{
			if (IsPaintingFace(paintState, dialShape))	return ((IDial)dialShape).StylePainter.CreateFacePath(shapeBounds);

			return ((IDial)dialShape).StylePainter.CreatePointerPath(shapeBounds);
		}

		private static bool IsPaintingFace(PaintState paintState, IDialShape dialShape)
		{
			// need to paint the face path for innerShadow of overlays, which are painted with OnCustomPaint.
			// else vectorData was not resetted for this path and a shadow for the origin bounds was shown as well.

			DialFaceType faceType = DialPainterFactory.GetDialFaceTypeFromDialStyle(dialShape.Style);

			bool onCustomPaintPass = OnCustomPaintPass(paintState);

			// Background faces paint in the custom pass, foreground faces in the normal pass.
			bool paintingFace = (onCustomPaintPass && faceType == DialFaceType.Background) ||
								(!onCustomPaintPass && faceType == DialFaceType.Foreground);

			return paintingFace;
		}

		private static bool OnCustomPaintPass(PaintState paintState)
		{
			// Flag test: other bits set alongside the custom-paint bit do not change the result.
			return (paintState & PaintState.OnCustomPaintPass) == PaintState.OnCustomPaintPass;
		}

		private static IAppearance GetPointerAppearance(PaintState paintState, IDialShape dialShape)
		{
			IAppearance pointerAppearance = dialShape.Appearance;

			// Only adorner painting outside the custom pass, on a dial that has states, uses the
			// default state.
			if ((paintState & PaintState.Adorner) == PaintState.Adorner &&
			    (paintState & PaintState.OnCustomPaintPass) != PaintState.OnCustomPaintPass && dialShape.HasStates)
				// pointer shadows need to be generated from the appearance in the default state
				pointerAppearance = dialShape.GetDefaultState().Appearance;

			return pointerAppearance;
		}
	}
}
