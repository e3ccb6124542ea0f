/*
 * Base class for dial style painters. Subclasses supply the geometry and face painting: face and
 * pointer paths, face bounds, default size and default appearances. This class paints pointers on
 * screen and writes face, pointer and overlay shapes into player vector data. Pointer painting and
 * pointer vector output do nothing for bounds of zero width or height. Face output applies the
 * appearance, draws the publish face path, lets the subclass add its own data, and adds any outer
 * shadow last. UpdateStates resets a hover state's appearance to a few fixed overrides.
 */
using Enums = Zaldaren.Enums;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Player;

namespace ElbeLia.Shapes.Controls.Dials
{
	internal abstract class DialPainter(IDialPointerBoundsCalculator pointerBoundsCalculator) : IDialPainter
	{
		#region Fields

		private readonly IDialPointerBoundsCalculator pointerBoundsCalculator = pointerBoundsCalculator;

		#endregion

		#region Properties

		protected IDialPointerBoundsCalculator PointerBoundsCalculator => pointerBoundsCalculator;

		#endregion

		#region Abstract Methods and Properties

		public abstract Size DefaultSize { get; }

		public abstract RectangleF CalculateFaceBounds(RectangleF shapeBounds);

		public abstract void AddDefaultPointerAppearance(IAppearance appearance);

		public abstract void AddDefaultFaceAppearance(IAppearance appearance);

		public abstract GraphicsPath CreateFacePath(RectangleF bounds);

		public abstract GraphicsPath CreateFacePathForPublish(RectangleF faceBoundsForPublish);

		public abstract GraphicsPath CreatePointerPath(RectangleF bounds);

		public abstract void PaintFace(PaintLayerEventArgs e, IAppearance faceAppearance, Rectangle faceBounds,
			float rotation);

		public abstract void AddFaceVectorDataCore(IPlayerService service, bwVectorShape vectorShape,
			bwVectorData vectorData, float rotation, Rectangle faceBounds, IAppearance faceAppearance);

		#endregion

		#region IDialPainter Members

		public void UpdateStates(IShapeStates states)
		{
			// The name match ignores case and the first match is taken. A match that is not an
			// IShapeStateInfo becomes null and nothing is changed.
			IShapeStateInfo hoverState =
				states.FirstOrDefault(state => state.Name.Equals("Hover", StringComparison.OrdinalIgnoreCase)) as
					IShapeStateInfo;

			if (hoverState != null)
			{
				// Resetting first leaves the hover appearance with only these overrides: gradient
				// overlay alpha 0.55 and the default color scheme.
				hoverState.Appearance.Reset();
				hoverState.Appearance.GradientOverlayFill.Alpha = 0.55f;
				hoverState.Appearance.ColorSchemeOverride = Enums.ThemeColorScheme.Default;
			}
		}

		public void PaintPointer(PaintLayerEventArgs e, IAppearance pointerAppearance, IAppearance faceAppearance,
			Rectangle pointerBounds, Matrix transform = null)
		{
			// Empty bounds draw nothing. PaintPointerFill repeats this check for subclasses that
			// call it directly.
			if (pointerBounds.Width == 0 || pointerBounds.Height == 0) return;

			PaintPointerFill(e, pointerAppearance, pointerBounds, transform);
		}

		public void AddPointerVectorData(bwVectorData vectorData, Rectangle pointerBounds, IAppearance pointerAppearance)
		{
			if (pointerBounds.Width == 0 || pointerBounds.Height == 0) return;

			using (GraphicsPath path = CreatePointerPath(pointerBounds))
            {
	            // The path's float bounds, points and point types are passed so the player can
	            // rebuild the same outline.
	            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
            }

            // The fill is closed before the path, after the single pointer path has been written.
            vectorData.EndFill();
			vectorData.EndPath();
		}

		public void AddPointerOverlayVectorData(IPlayerService service, bwVectorShape vectorShape,
			bwVectorData vectorData, Rectangle faceBounds)
		{
			// A temporary white, solid-filled appearance with no outline. It is applied to the
			// vector data before the face path is drawn, so that path takes the white fill.
			var overlay = AppearanceCreator.Create(null);
			overlay.FillType = Enums.FillType.Solid;
			overlay.SolidFill.Color = ThemeColor.FromColor(Color.White);
			overlay.LineType = Enums.LineType.None;

			overlay.SetAppearance(service, vectorShape, vectorData, faceBounds, AppearanceDrawState.All ,
				faceBounds, 0, false);

			using (GraphicsPath path = CreateFacePath(faceBounds)) vectorData.DrawPath(path.GetBounds(), path.PathPoints, path.PathTypes);
		}

		public void AddFaceVectorData(IPlayerService service, bwVectorShape vectorShape, bwVectorData vectorData,
			float rotation, Rectangle faceBounds, IAppearance faceAppearance)
		{
			// Only a visible outer shadow is split out. An inner shadow keeps the full draw state
			// and is written by SetAppearance with the face.
			bool renderSeparateShadow = faceAppearance.Shadow.Visible && !faceAppearance.Shadow.Inner;

			AppearanceDrawState drawState = AppearanceDrawState.All;

			// Clearing the Shadow flag keeps SetAppearance from drawing the outer shadow;
			// SetShadow adds it after the face data instead.
			if (renderSeparateShadow) drawState &= ~AppearanceDrawState.Shadow;

			faceAppearance.SetAppearance(service, vectorShape, vectorData, faceBounds, drawState, faceBounds, rotation,
				false);

			using (GraphicsPath path = CreateFacePathForPublish(faceBounds))
            {
	            vectorData.DrawPath(path.GetBounds(), path.PathPoints, path.PathTypes);
            }

            // Subclass-specific face data is added after the base face path and before any
            // separate shadow.
            AddFaceVectorDataCore(service, vectorShape, vectorData, rotation, faceBounds, faceAppearance);

			if (renderSeparateShadow)
				faceAppearance.SetShadow(vectorData, vectorShape.DrawingTheme, faceBounds, rotation,
					faceAppearance.StrokeWidthInPixels);
		}

		#endregion

		protected void PaintPointerFill(PaintLayerEventArgs e, IAppearance pointerAppearance, Rectangle pointerBounds,
			Matrix transform)
		{
			// Repeats the guard because subclasses can call this protected method without going
			// through PaintPointer.
			if (pointerBounds.Width == 0 || pointerBounds.Height == 0) return;

			// All pointers should get custom painted  through DialPainter instances, not Shape.OnCustomPaint.
			e.SetPaintState(PaintState.SkipCustomPaint, true);

			using (GraphicsPath path = CreatePointerPath(pointerBounds))
            {
	            // Only the path is transformed. pointerBounds still reaches Paint in untransformed
	            // coordinates.
	            if (transform != null) path.Transform(transform);

	            pointerAppearance.Paint(e, e.Graphics, pointerBounds, path, e.Angle, AppearanceDrawState.All,
		            true, e.Bounds, e.Transform);
            }
        }
	}
}
