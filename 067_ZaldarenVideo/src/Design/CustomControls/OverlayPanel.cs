using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using System.Globalization;
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.IO;
using Zaldaren.Video.Design.Interfaces;
using Zaldaren.Video.Encoding;

namespace Zaldaren.Video.Design.CustomControls
{
	/// <summary>
	/// The panel is sized to the player's control bounds plus PanelPaddingPixels on every side, so
	/// every unscaled rectangle here carries that padding offset, and the public rectangle
	/// properties subtract it again to report plain video pixel coordinates.
	/// </summary>
	public class OverlayPanel : System.Windows.Forms.Panel
	{
		#region Constants
		/// <summary>
		/// Each setting is read once, when the type is first used, and parsed with the invariant
		/// culture so a decimal point parses the same in every locale. A value that is not a valid
		/// number makes Parse throw inside the static initializer, which surfaces as a type
		/// initialization failure on first use of the panel.
		/// </summary>
		private static readonly int PanelPaddingPixels = int.Parse(AssemblySettings.GetConfig()["OverlayPanelPaddingPixels"].ToString(), CultureInfo.InvariantCulture);
		/// <summary>
		/// Inset kept between an automatically placed overlay and the right, bottom and top edges
		/// of its container in ConstrainOverlayBitmapToCell.
		/// </summary>
		private static readonly int LogoPaddingPixels = int.Parse(AssemblySettings.GetConfig()["OverlayPanelLogoPaddingPixels"].ToString(), CultureInfo.InvariantCulture);
		/// <summary>
		/// Fraction of each source video dimension used for the centred default crop in
		/// CreateInitialCropRectangle.
		/// </summary>
		private static readonly float InitialCropRatio = float.Parse(AssemblySettings.GetConfig()["OverlayPanelInitialCropRatio"].ToString(), CultureInfo.InvariantCulture);
		/// <summary>
		/// Number of cells the container's width and height are divided into when sizing a newly
		/// placed overlay; a larger count gives a smaller overlay.
		/// </summary>
		private static readonly int LogoInitialCellConstraint = int.Parse(AssemblySettings.GetConfig()["OverlayPanelLogoInitialCellConstraint"].ToString(), CultureInfo.InvariantCulture);
		/// <summary>
		/// Same cell division, used to derive the smallest size the overlay may be dragged down to.
		/// </summary>
		private static readonly int LogoMinimumCellConstraint = int.Parse(AssemblySettings.GetConfig()["OverlayPanelLogoMinimumCellConstraint"].ToString(), CultureInfo.InvariantCulture);
		/// <summary>
		/// Step per arrow key press, in scaled screen pixels, because UpdateSizeAndPosition edits
		/// the scaled rectangle rather than the unscaled one.
		/// </summary>
		private const int SystemKeyPixelMove = 5;
		#endregion

		#region SelectionRectangle Class
		/// <summary>
		/// Shared logic for a draggable, resizable rectangle with eight handles. Edits happen on
		/// the scaled screen rectangle; the unscaled rectangle is rebuilt from it on demand, and
		/// all edits are clamped to a bounding rectangle and a minimum size.
		/// </summary>
		private abstract class SelectionRectangle
		{
			#region Fields
			/// <summary>
			/// At most one of these flags is set at a time, because OnMouseDown picks a single hit
			/// through an else-if chain; OnMouseUp clears them all.
			/// </summary>
			protected bool northWestSelected;
			protected bool northEastSelected;
			protected bool southEastSelected;
			protected bool southWestSelected;
			protected bool northSelected;
			protected bool southSelected;
			protected bool eastSelected;
			protected bool westSelected;
			protected bool rectangleSelected;

			/// <summary>
			/// Rectangle restored by a double-click; it also supplies the starting aspect ratio.
			/// </summary>
			protected Rectangle originalRectangle;

			/// <summary>
			/// Set whenever the scaled rectangle has been edited; UpdateCurrentRectangle then
			/// recomputes currentRectangle from it and clears the flag.
			/// </summary>
			protected bool currentRectangleDirty;
			/// <summary>
			/// Unscaled position and size in panel coordinates, i.e. video pixels offset by
			/// PanelPaddingPixels.
			/// </summary>
			protected Rectangle currentRectangle;
			/// <summary>
			/// Screen-space copy used for hit testing, drawing and every drag or key edit.
			/// </summary>
			protected Rectangle scaledCurrentRectangle;
			/// <summary>
			/// Unscaled limits the rectangle must stay within, built from the four edge values
			/// passed to the constructor.
			/// </summary>
			protected Rectangle boundingRectangle;

			/// <summary>
			/// When set, the BoundingRectangle getter rebuilds the unscaled bounds from the scaled
			/// ones before returning them.
			/// </summary>
			protected bool boundingRectangleDirty;
			protected Rectangle scaledBoundingRectangle;

			protected OverlayPanel parentPanel;
			/// <summary>
			/// Previous mouse position, so each move event turns into a delta from the last one
			/// rather than from the press point.
			/// </summary>
			protected Point lastMouseLocation;

			/// <summary>
			/// One handle image's size, taken from a quarter of the handle strip's width and its
			/// full height; these also set the hit areas around corners and edge midpoints.
			/// </summary>
			protected int handleWidth;
			protected int handleHeight;

			/// <summary>
			/// Minimum size in unscaled pixels; the bound helpers multiply it by the current scale
			/// before comparing with scaled sizes.
			/// </summary>
			protected int minWidth;
			protected int minHeight;

			/// <summary>
			/// Screen pixels per unscaled pixel, as last passed to UpdateScale; 1.0 until the
			/// constructor's first UpdateScale call.
			/// </summary>
			private double scale = 1.0;

			/// <summary>
			/// Width divided by height, kept fixed during corner drags; edge drags recompute it and
			/// a double-click restores it from the original rectangle.
			/// </summary>
			private float aspectRatio;

			/// <summary>
			/// Decides which rectangle the panel's keyboard handling acts on and whether the
			/// overlay draws its handles.
			/// </summary>
			private bool hasFocus;

			/// <summary>
			/// Loaded once from an embedded resource and shared by every instance; it is a
			/// horizontal strip of four equal-width handle images, of which Draw uses the second
			/// and third.
			/// </summary>
			private static Bitmap handleBitmap = (Bitmap)Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Zaldaren.Common.Video.Encoding.UI.Resources.SizeHandles.png"));
			#endregion

			/// <summary>
			/// An Empty originalRectangle means the initial current rectangle doubles as the reset
			/// target. The bounds arrive as separate edges and become a rectangle through FromLTRB.
			/// currentRectangle and boundingRectangle are both assigned before UpdateScale, which
			/// converts both into screen space.
			/// </summary>
			public SelectionRectangle(Rectangle originalRectangle, Rectangle currentRectangle, int leftBound, int rightBound, int topBound, int bottomBound,
				int minWidth, int minHeight, OverlayPanel parentPanel)
			{
				this.currentRectangle = currentRectangle;

				if (originalRectangle == Rectangle.Empty)
				{
					this.originalRectangle = currentRectangle;
				}
				else
				{
					this.originalRectangle = originalRectangle;
				}

				aspectRatio = (float)originalRectangle.Width / originalRectangle.Height;

				this.boundingRectangle = Rectangle.FromLTRB(leftBound, topBound, rightBound, bottomBound);

				this.minWidth = minWidth;
				this.minHeight = minHeight;

				// Hit areas match the drawn handle images, so clicks land exactly where handles
				// appear.
				handleWidth = handleBitmap.Width / 4;
				handleHeight = handleBitmap.Height;

				// Builds the scaled rectangles immediately so hit testing works before any resize;
				// it reads VideoScale through the parameter because the parentPanel field is only
				// assigned on the next line.
				UpdateScale(parentPanel.parentVideoPlayer.VideoScale);

				this.parentPanel = parentPanel;
			}
			#region Properties
			public Rectangle OriginalRectangle
			{
				get
				{
					return originalRectangle;
				}
			}

			/// <summary>
			/// Reading this flushes any pending scaled edit first, so callers always get unscaled
			/// values consistent with what is on screen.
			/// </summary>
			public Rectangle CurrentRectangle
			{
				get
				{
					UpdateCurrentRectangle();
					return currentRectangle;
				}
			}
			protected Rectangle ScaledCurrentRectangle
			{
				get
				{
					return scaledCurrentRectangle;
				}
			}
			/// <summary>
			/// Inverse of the scaling in UpdateScale, with rounding: with padding 10 and scale 0.5,
			/// a scaled left of 60 maps back to (60 - 10) / 0.5 + 10 = 110.
			/// </summary>
			public Rectangle BoundingRectangle
			{
				get
				{
					if (boundingRectangleDirty)
					{
						boundingRectangle = new Rectangle(
							(int)Math.Round((scaledBoundingRectangle.Location.X - OverlayPanel.PanelPaddingPixels) / scale + OverlayPanel.PanelPaddingPixels),
							(int)Math.Round((scaledBoundingRectangle.Location.Y - OverlayPanel.PanelPaddingPixels) / scale + OverlayPanel.PanelPaddingPixels),
							(int)Math.Round((double)scaledBoundingRectangle.Width / scale),
							(int)Math.Round((double)scaledBoundingRectangle.Height / scale));
						boundingRectangleDirty = false;
					}
					return boundingRectangle;
				}
			}

			protected Rectangle ScaledBoundingRectangle
			{
				get
				{
					return scaledBoundingRectangle;
				}
			}

			public Size MinimumSize
			{
				get
				{
					return new Size(minWidth, minHeight);
				}
			}

			/// <summary>
			/// True while any handle or the body is being dragged; OnMouseDown and
			/// UpdateSizeAndPosition return it so the panel can tell whether this rectangle took
			/// the event.
			/// </summary>
			protected bool Selected
			{
				get
				{
					return northWestSelected || northEastSelected || southEastSelected || southWestSelected || northSelected || southSelected
					|| eastSelected || westSelected || rectangleSelected;
				}
			}

			/// <summary>
			/// Each handle's hit area is centred on its corner or edge midpoint; with 8x8 handles
			/// and a scaled corner at (100, 50) this gives the rectangle (96, 46, 8, 8).
			/// </summary>
			protected Rectangle NorthWest
			{
				get
				{
					return new Rectangle(ScaledCurrentRectangle.X - handleWidth/2, ScaledCurrentRectangle.Y - handleHeight/2, handleWidth, handleHeight);
				}
			}
			protected Rectangle NorthEast
			{
				get
				{

					return new Rectangle(ScaledCurrentRectangle.X + ScaledCurrentRectangle.Width - handleWidth/2, ScaledCurrentRectangle.Y - handleHeight/2, handleWidth, handleHeight);
				}
			}
			protected Rectangle SouthEast
			{
				get
				{
					return new Rectangle(ScaledCurrentRectangle.X + ScaledCurrentRectangle.Width - handleWidth/2, ScaledCurrentRectangle.Y + ScaledCurrentRectangle.Height - handleHeight/2, handleWidth, handleHeight);
				}
			}
			protected Rectangle SouthWest
			{
				get
				{
					return new Rectangle(ScaledCurrentRectangle.X - handleWidth/2, ScaledCurrentRectangle.Y + ScaledCurrentRectangle.Height - handleHeight/2, handleWidth, handleHeight);
				}
			}
			/// <summary>
			/// Edge handles sit at the midpoint of their edge, using integer halves of width and
			/// height.
			/// </summary>
			protected Rectangle North
			{
				get
				{
					return new Rectangle(ScaledCurrentRectangle.Left + ScaledCurrentRectangle.Width/2 - handleWidth/2, ScaledCurrentRectangle.Y - handleHeight/2, handleWidth, handleHeight);
				}
			}
			protected Rectangle East
			{
				get
				{
					return new Rectangle(ScaledCurrentRectangle.Right - handleWidth/2, ScaledCurrentRectangle.Top + ScaledCurrentRectangle.Height/2 - handleHeight/2, handleWidth, handleHeight);
				}
			}
			protected Rectangle South
			{
				get
				{
					return new Rectangle(ScaledCurrentRectangle.Left + ScaledCurrentRectangle.Width/2 - handleWidth/2, ScaledCurrentRectangle.Bottom - handleHeight/2, handleWidth, handleHeight);
				}
			}
			protected Rectangle West
			{
				get
				{
					return new Rectangle(ScaledCurrentRectangle.Left - handleWidth/2, ScaledCurrentRectangle.Top + ScaledCurrentRectangle.Height/2 - handleHeight/2, handleWidth, handleHeight);
				}
			}

			/// <summary>
			/// Plain flag; the panel sets it when the user picks a rectangle and clears it in
			/// ReleaseFocus when the panel is hidden or loses focus.
			/// </summary>
			public bool HasFocus
			{
				get
				{
					return hasFocus;
				}
				set
				{
					hasFocus = value;
				}
			}
			#endregion

			
			/// <summary>
			/// Draws a white outline, then copies handle images out of the strip: the rectangles
			/// named ...DestRectangle are passed in the source position of DrawImage, choosing the
			/// second image for corners and the third for edges. Handles are skipped while
			/// MimicVideo is on, leaving only the outline.
			/// </summary>
			public virtual void Draw(Rectangle clipRectangle, Graphics g)
			{
				g.DrawRectangle(Pens.White, ScaledCurrentRectangle.X, ScaledCurrentRectangle.Y, ScaledCurrentRectangle.Width, ScaledCurrentRectangle.Height);

				int handleTypeWidth = handleBitmap.Width / 4;
				int handleTypeHeight = handleBitmap.Height;
				int diagonalSourceX = handleTypeWidth * 1;
				int straightSourceX = handleTypeWidth * 2;

				Rectangle diagonalDestRectangle = new Rectangle(diagonalSourceX, 0, handleTypeWidth, handleTypeHeight);
				Rectangle straightDestRectangle = new Rectangle(straightSourceX, 0, handleTypeWidth, handleTypeHeight);

				if (!parentPanel.MimicVideo)
				{
					g.DrawImage(handleBitmap, NorthWest, diagonalDestRectangle, GraphicsUnit.Pixel);
					g.DrawImage(handleBitmap, NorthEast, diagonalDestRectangle, GraphicsUnit.Pixel);
					g.DrawImage(handleBitmap, SouthWest, diagonalDestRectangle, GraphicsUnit.Pixel);
					g.DrawImage(handleBitmap, SouthEast, diagonalDestRectangle, GraphicsUnit.Pixel);

					g.DrawImage(handleBitmap, North, straightDestRectangle, GraphicsUnit.Pixel);
					g.DrawImage(handleBitmap, South, straightDestRectangle, GraphicsUnit.Pixel);
					g.DrawImage(handleBitmap, East, straightDestRectangle, GraphicsUnit.Pixel);
					g.DrawImage(handleBitmap, West, straightDestRectangle, GraphicsUnit.Pixel);
				}
			}

			/// <summary>
			/// The order matters: pending screen edits are flushed at the old scale before the new
			/// one is stored, otherwise they would be divided by the wrong factor. Scaling keeps
			/// the padding fixed: with padding 10 and scale 0.5, an unscaled left of 110 becomes
			/// (110 - 10) * 0.5 + 10 = 60 and a width of 200 becomes 100.
			/// </summary>
			public void UpdateScale(double scale)
			{
				UpdateCurrentRectangle();

				this.scale = scale;

				scaledCurrentRectangle = new Rectangle(
					(int)Math.Round((CurrentRectangle.Location.X - OverlayPanel.PanelPaddingPixels) * scale + OverlayPanel.PanelPaddingPixels),
					(int)Math.Round((CurrentRectangle.Location.Y - OverlayPanel.PanelPaddingPixels) * scale + OverlayPanel.PanelPaddingPixels),
					(int)Math.Round(CurrentRectangle.Width * scale),
					(int)Math.Round(CurrentRectangle.Height * scale));

				// The bounding rectangle is rescaled the same way, so clamps in the bound helpers
				// compare like with like in screen pixels.
				scaledBoundingRectangle = new Rectangle(
					(int)Math.Round((BoundingRectangle.Location.X - OverlayPanel.PanelPaddingPixels) * scale + OverlayPanel.PanelPaddingPixels),
					(int)Math.Round((BoundingRectangle.Location.Y - OverlayPanel.PanelPaddingPixels) * scale + OverlayPanel.PanelPaddingPixels),
					(int)Math.Round(BoundingRectangle.Width * scale),
					(int)Math.Round(BoundingRectangle.Height * scale));
			}

			/// <summary>
			/// Rebuilds the unscaled rectangle from the scaled one using Ceiling, so fractional
			/// results round up: at scale 0.4 a scaled width of 75 becomes 187.5 and then 188. Only
			/// the size is then capped to the bounding size; position is not clamped here.
			/// </summary>
			public void UpdateCurrentRectangle()
			{
				if (currentRectangleDirty)
				{
					currentRectangle = new Rectangle(
						(int)Math.Ceiling((scaledCurrentRectangle.Location.X - OverlayPanel.PanelPaddingPixels) / scale + OverlayPanel.PanelPaddingPixels),
						(int)Math.Ceiling((scaledCurrentRectangle.Location.Y - OverlayPanel.PanelPaddingPixels) / scale + OverlayPanel.PanelPaddingPixels),
						(int)Math.Ceiling(scaledCurrentRectangle.Width / scale),
						(int)Math.Ceiling(scaledCurrentRectangle.Height / scale));

					// Capping guards against Ceiling pushing a rectangle that fills the bounds one
					// pixel past them.
					if (currentRectangle.Width > boundingRectangle.Width)
						currentRectangle.Width = boundingRectangle.Width;

					if (currentRectangle.Height > boundingRectangle.Height)
						currentRectangle.Height = boundingRectangle.Height;

					currentRectangleDirty = false;
				}
			}

			/// <summary>
			/// Hit testing checks the north-west corner, then the four edge handles, then the
			/// remaining corners, and only then the body, so a handle wins wherever it overlaps the
			/// body. The location is recorded even on a miss, and focus follows the hit, so a click
			/// outside takes focus away. The return value lets the panel skip the crop rectangle
			/// when the overlay was hit.
			/// </summary>
			public virtual bool OnMouseDown(MouseEventArgs e)
			{
				if (NorthWest.Contains(e.Location))
				{
					northWestSelected = true;
				}
				else if (North.Contains(e.Location))
				{
					northSelected = true;
				}
				else if (East.Contains(e.Location))
				{
					eastSelected = true;
				}
				else if (South.Contains(e.Location))
				{
					southSelected = true;
				}
				else if (West.Contains(e.Location))
				{
					westSelected = true;
				}
				else if (NorthEast.Contains(e.Location))
				{
					northEastSelected = true;
				}
				else if (SouthEast.Contains(e.Location))
				{
					southEastSelected = true;
				}
				else if (SouthWest.Contains(e.Location))
				{
					southWestSelected = true;
				}
				else if (ScaledCurrentRectangle.Contains(e.Location))
				{
					rectangleSelected = true;
				}

				lastMouseLocation = e.Location;

				hasFocus = Selected;

				return Selected;
			}

			/// <summary>
			/// Deltas are in scaled screen pixels. Corner drags keep the aspect ratio by deriving
			/// the horizontal delta from the vertical one, edge drags change one side freely and
			/// then remeasure the ratio, and body drags or keyboard moves shift the whole
			/// rectangle. Every branch clamps through the bound helpers before touching the scaled
			/// rectangle, and the result is Selected, which stays false for a keyboard move when no
			/// handle is held.
			/// </summary>
			public bool UpdateSizeAndPosition(int xDiff, int yDiff, bool keyboardMove)
			{
				// Marks the unscaled rectangle stale so the next CurrentRectangle read recomputes
				// it from the edited scaled one.
				if (Selected || keyboardMove)
					currentRectangleDirty = true;

				// Worked example with ratio 2 and a 200x100 scaled rectangle: dragging the
				// north-west corner down by 10 gives height 90, width round(2 * 90) = 180, so
				// xDiff = 20; the left edge moves right 20, the top moves down 10, and the result
				// is 180x90, still 2:1.
				if (northWestSelected)
				{
					parentPanel.Cursor = Cursors.Cross;

					int newHeight = scaledCurrentRectangle.Height - yDiff;

					int scaledNewWidth = (int)Math.Round(aspectRatio * newHeight);

					xDiff = scaledCurrentRectangle.Width - scaledNewWidth;

					// The left edge is kept inside the horizontal bounds before the minimum-width
					// limit is applied to the same delta.
					BoundDifferenceToHorizontalLocation(ref xDiff);
					BoundWidthDecreaseToMinimumWidth(ref xDiff);

					BoundDifferenceToVerticalLocation(ref yDiff);
					BoundHeightDecreaseToMinimumHeight(ref yDiff);

					// Both clamped deltas must be non-zero; if either axis is clamped to zero, at
					// a bound or the minimum size, the corner drag leaves the rectangle unchanged
					// for that event so the ratio is not broken.
					if (xDiff != 0 && yDiff != 0)
					{
						scaledCurrentRectangle.X += xDiff;
						scaledCurrentRectangle.Width -= xDiff;
						scaledCurrentRectangle.Y += yDiff;
						scaledCurrentRectangle.Height -= yDiff;
					}
				}
				else if (northEastSelected)
				{
					// The north-east corner keeps the left edge fixed, so xDiff is the width gain,
					// clamped by the right bound and the minimum width, while the top edge moves
					// as in the north-west case.
					parentPanel.Cursor = Cursors.Cross;

					int newHeight = scaledCurrentRectangle.Height - yDiff;

					int scaledNewWidth = (int)Math.Round(aspectRatio * newHeight);

					// Positive when the new height implies a wider rectangle, which is what the
					// width-increase bounds expect.
					xDiff = scaledNewWidth - scaledCurrentRectangle.Width;

					BoundDifferenceToMaximumWidth(ref xDiff);
					BoundWidthIncreaseToMinimumWidth(ref xDiff);

					BoundDifferenceToVerticalLocation(ref yDiff);
					BoundHeightDecreaseToMinimumHeight(ref yDiff);

					if (xDiff != 0 && yDiff != 0)
					{
						scaledCurrentRectangle.Width += xDiff;

						scaledCurrentRectangle.Y += yDiff;
						scaledCurrentRectangle.Height -= yDiff;
					}
				}
				else if (southEastSelected)
				{
					// The south-east corner keeps the top-left point fixed; both deltas are
					// growths, so only the right and bottom bounds and the minimum sizes apply.
					parentPanel.Cursor = Cursors.Cross;

					int newHeight = scaledCurrentRectangle.Height + yDiff;

					int scaledNewWidth = (int)Math.Round(aspectRatio * newHeight);

					xDiff = scaledNewWidth - scaledCurrentRectangle.Width;

					BoundDifferenceToMaximumWidth(ref xDiff);
					BoundWidthIncreaseToMinimumWidth(ref xDiff);

					BoundDifferenceToMaximumHeight(ref yDiff);
					BoundHeightIncreaseToMinimumHeight(ref yDiff);

					if (xDiff != 0 && yDiff != 0)
					{
						scaledCurrentRectangle.Width += xDiff;
						scaledCurrentRectangle.Height += yDiff;
					}
				}
				else if (southWestSelected)
				{
					// The south-west corner moves the left edge like the north-west case but grows
					// the bottom edge like the south-east case.
					parentPanel.Cursor = Cursors.Cross;

					int newHeight = scaledCurrentRectangle.Height + yDiff;

					int scaledNewWidth = (int)Math.Round(aspectRatio * newHeight);

					xDiff = scaledCurrentRectangle.Width - scaledNewWidth;
					BoundDifferenceToHorizontalLocation(ref xDiff);
					BoundWidthDecreaseToMinimumWidth(ref xDiff);

					BoundDifferenceToMaximumHeight(ref yDiff);
					BoundHeightIncreaseToMinimumHeight(ref yDiff);

					if (xDiff != 0 && yDiff != 0)
					{
						scaledCurrentRectangle.X += xDiff;
						scaledCurrentRectangle.Width -= xDiff;
						scaledCurrentRectangle.Height += yDiff;
					}
				}
				else if (northSelected)
				{
					// The north edge moves only the top: the delta is limited so the top stays
					// within vertical bounds and the height does not fall below the minimum.
					parentPanel.Cursor = Cursors.Cross;

					BoundDifferenceToVerticalLocation(ref yDiff);
					BoundHeightDecreaseToMinimumHeight(ref yDiff);

					scaledCurrentRectangle.Y += yDiff;
					scaledCurrentRectangle.Height -= yDiff;

					// Reading CurrentRectangle flushes the dirty edit, so the new ratio is
					// measured in unscaled pixels; later corner drags then keep this new shape
					// rather than the original one.
					aspectRatio = (float)CurrentRectangle.Width / CurrentRectangle.Height;
				}
				else if (eastSelected)
				{
					// The east edge moves only the right side: the delta is limited by the right
					// bound and the minimum width, then the ratio is remeasured.
					parentPanel.Cursor = Cursors.Cross;

					BoundDifferenceToMaximumWidth(ref xDiff);
					BoundWidthIncreaseToMinimumWidth(ref xDiff);

					scaledCurrentRectangle.Width += xDiff;

					aspectRatio = (float)CurrentRectangle.Width / CurrentRectangle.Height;
				}
				else if (southSelected)
				{
					// The south edge moves only the bottom: the delta is limited by the bottom
					// bound and the minimum height, then the ratio is remeasured.
					parentPanel.Cursor = Cursors.Cross;

					BoundDifferenceToMaximumHeight(ref yDiff);
					BoundHeightIncreaseToMinimumHeight(ref yDiff);

					scaledCurrentRectangle.Height += yDiff;

					aspectRatio = (float)CurrentRectangle.Width / CurrentRectangle.Height;
				}
				else if (westSelected)
				{
					// The west edge moves the left side, adjusting X and width together so the
					// right edge stays put.
					parentPanel.Cursor = Cursors.Cross;

					BoundDifferenceToHorizontalLocation(ref xDiff);
					BoundWidthDecreaseToMinimumWidth(ref xDiff);

					scaledCurrentRectangle.X += xDiff;
					scaledCurrentRectangle.Width -= xDiff;

					aspectRatio = (float)CurrentRectangle.Width / CurrentRectangle.Height;
				}
				else if (rectangleSelected || keyboardMove)
				{
					// Moves use the range helpers, which check both edges, so the whole rectangle
					// stays inside the bounds rather than just its top-left corner.
					BoundDifferenceToHorizontalRange(ref xDiff);
					scaledCurrentRectangle.X += xDiff;

					BoundDifferenceToVerticalRange(ref yDiff);
					scaledCurrentRectangle.Y += yDiff;
				}

				return Selected;
			}
			

			/// <summary>
			/// With no button held this only updates the cursor, and returns whether the pointer is
			/// over this rectangle, which lets the panel stop the crop rectangle from overriding
			/// the overlay's cursor. With a button held, the move becomes a delta for
			/// UpdateSizeAndPosition.
			/// </summary>
			public virtual bool OnMouseMove(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.None)
				{
					return SetCursor(e.Location);
				}

				// Example: pressed at (100, 80) and now at (104, 77) gives xDiff 4 and yDiff -3;
				// storing the new location makes the next event relative to this one.
				int xDiff = e.X - lastMouseLocation.X;
				int yDiff = e.Y - lastMouseLocation.Y;

				lastMouseLocation = e.Location;

				return UpdateSizeAndPosition(xDiff, yDiff, false);
			}

			/// <summary>
			/// Clears every selection flag, ending the drag; focus is left unchanged so keys still
			/// reach this rectangle.
			/// </summary>
			public virtual void OnMouseUp(MouseEventArgs e)
			{
				northWestSelected = false;
				northEastSelected = false;
				southEastSelected = false;
				southWestSelected = false;
				northSelected = false;
				eastSelected = false;
				southSelected = false;
				westSelected = false;
				rectangleSelected = false;
			}
			/// <summary>
			/// Only a double-click inside the scaled rectangle resets it. Clearing the dirty flag
			/// discards any pending screen edit, and calling UpdateScale with the unchanged scale
			/// rebuilds the scaled rectangle from the restored one.
			/// </summary>
			public virtual bool OnMouseDoubleClick(MouseEventArgs e)
			{
				if (ScaledCurrentRectangle.Contains(e.Location))
				{
					currentRectangle = originalRectangle;
					currentRectangleDirty = false;
					this.aspectRatio = (float)originalRectangle.Width / originalRectangle.Height;
					UpdateScale(scale);
					return true;
				}
				return false;
			}

			/// <summary>
			/// Picks a resize cursor for the handle under the pointer, checking corners first, then
			/// edges, then the body for the move cursor; anywhere else restores the default cursor
			/// and returns false.
			/// </summary>
			public virtual bool SetCursor(Point location)
			{
				bool selecting = true;

				if (NorthWest.Contains(location))
				{
					parentPanel.Cursor = Cursors.SizeNWSE;
				}
				else if (NorthEast.Contains(location))
				{
					parentPanel.Cursor = Cursors.SizeNESW;
				}
				else if (SouthEast.Contains(location))
				{
					parentPanel.Cursor = Cursors.SizeNWSE;
				}
				else if (SouthWest.Contains(location))
				{
					parentPanel.Cursor = Cursors.SizeNESW;
				}
				else if (North.Contains(location))
				{
					parentPanel.Cursor = Cursors.SizeNS;
				}
				else if (East.Contains(location))
				{
					parentPanel.Cursor = Cursors.SizeWE;
				}
				else if (South.Contains(location))
				{
					parentPanel.Cursor = Cursors.SizeNS;
				}
				else if (West.Contains(location))
				{
					parentPanel.Cursor = Cursors.SizeWE;
				}
				else if (ScaledCurrentRectangle.Contains(location))
				{
					parentPanel.Cursor = Cursors.SizeAll;
				}
				else
				{
					parentPanel.Cursor = Cursors.Default;
					selecting = false;
				}

				return selecting;
			}

			/// <summary>
			/// Keeps the moved left edge X between the bounding left and right. Example: bound left
			/// 10, X 15 and xDiff -8 would give 7, so xDiff becomes -5 and X lands exactly on 10.
			/// </summary>
			private void BoundDifferenceToHorizontalLocation(ref int xDiff)
			{
				//we do a < rather than a <= to allow for the "most left" position
				if (scaledCurrentRectangle.X + xDiff < scaledBoundingRectangle.Left)
				{
					xDiff = scaledBoundingRectangle.Left - scaledCurrentRectangle.X;
					return;
				}

				if (scaledCurrentRectangle.X + xDiff > scaledBoundingRectangle.Right)
				{
					xDiff = scaledBoundingRectangle.Right - scaledCurrentRectangle.X;
				}
			}

			/// <summary>
			/// Checks both edges so the whole rectangle stays inside. Example: bounds 10 to 330 and
			/// a rectangle spanning 300 to 320 with xDiff 15 would reach 335, so xDiff becomes 10
			/// and the right edge lands on 330.
			/// </summary>
			private void BoundDifferenceToHorizontalRange(ref int xDiff)
			{
				if (scaledCurrentRectangle.Left + xDiff < scaledBoundingRectangle.Left)
				{
					xDiff = scaledBoundingRectangle.Left - scaledCurrentRectangle.Left;
					return;
				}

				if (scaledCurrentRectangle.Right + xDiff > scaledBoundingRectangle.Right)
				{
					xDiff = scaledBoundingRectangle.Right - scaledCurrentRectangle.Right;
				}
			}

			/// <summary>
			/// Only the right edge is limited here, for drags that grow the rectangle rightward.
			/// </summary>
			private void BoundDifferenceToMaximumWidth(ref int xDiff)
			{
				//do not use <= because we want to allow for the "most right" position
				if (scaledCurrentRectangle.Right + xDiff > scaledBoundingRectangle.Right)
				{
					xDiff = scaledBoundingRectangle.Right - scaledCurrentRectangle.Right;
				}
			}

			/// <summary>
			/// Here xDiff is subtracted from the width. Example: minWidth 32 at scale 0.5 gives 16;
			/// a width of 20 with xDiff 10 would leave 10, so xDiff becomes 4 and the width stops
			/// at 16.
			/// </summary>
			private void BoundWidthDecreaseToMinimumWidth(ref int xDiff)
			{
				if (scaledCurrentRectangle.Width - xDiff < Math.Round(minWidth * scale))
				{
					xDiff = scaledCurrentRectangle.Width - (int)Math.Round(minWidth * scale);
				}
			}
			/// <summary>
			/// Here xDiff is added to the width. Example: with the same limit of 16, a width of 20
			/// and xDiff -10 would leave 10, so xDiff becomes -4.
			/// </summary>
			private void BoundWidthIncreaseToMinimumWidth(ref int xDiff)
			{
				if (scaledCurrentRectangle.Width + xDiff < Math.Round(minWidth * scale))
				{
					xDiff = (int)Math.Round(minWidth * scale) - scaledCurrentRectangle.Width;
				}
			}

			/// <summary>
			/// Vertical counterpart of BoundDifferenceToHorizontalLocation, keeping the moved top
			/// edge between the bounding top and bottom.
			/// </summary>
			private void BoundDifferenceToVerticalLocation(ref int yDiff)
			{
				//we do a < rather than a <= to allow for the "most top" position
				if (scaledCurrentRectangle.Y + yDiff < scaledBoundingRectangle.Top)
				{
					yDiff = scaledBoundingRectangle.Top - scaledCurrentRectangle.Y;
					return;
				}

				if (scaledCurrentRectangle.Y + yDiff > scaledBoundingRectangle.Bottom)
				{
					yDiff = scaledBoundingRectangle.Bottom - scaledCurrentRectangle.Y;
				}
			}

			/// <summary>
			/// Vertical counterpart of BoundDifferenceToHorizontalRange, checking both top and
			/// bottom.
			/// </summary>
			private void BoundDifferenceToVerticalRange(ref int yDiff)
			{
				if (scaledCurrentRectangle.Top + yDiff < scaledBoundingRectangle.Top)
				{
					yDiff = scaledBoundingRectangle.Top - scaledCurrentRectangle.Top;
					return;
				}

				if (scaledCurrentRectangle.Bottom + yDiff > scaledBoundingRectangle.Bottom)
				{
					yDiff = scaledBoundingRectangle.Bottom - scaledCurrentRectangle.Bottom;
				}
			}


			/// <summary>
			/// Only the bottom edge is limited here, for drags that grow the rectangle downward.
			/// </summary>
			private void BoundDifferenceToMaximumHeight(ref int yDiff)
			{
				//do not use <= because we want to allow for the "most bottom" position
				if (scaledCurrentRectangle.Bottom + yDiff > scaledBoundingRectangle.Bottom)
				{
					yDiff = scaledBoundingRectangle.Bottom - scaledCurrentRectangle.Bottom;
				}
			}
			/// <summary>
			/// Here yDiff is subtracted from the height, as for the north edge and the northern
			/// corners, and is capped so the height stays at least the scaled minimum.
			/// </summary>
			private void BoundHeightDecreaseToMinimumHeight(ref int yDiff)
			{
				if (scaledCurrentRectangle.Height - yDiff < Math.Round(minHeight * scale))
				{
					yDiff = scaledCurrentRectangle.Height - (int)Math.Round(minHeight * scale);
				}
			}
			/// <summary>
			/// Here yDiff is added to the height, as for the south edge and the southern corners,
			/// and is raised so the height cannot fall below the scaled minimum.
			/// </summary>
			private void BoundHeightIncreaseToMinimumHeight(ref int yDiff)
			{
				if (scaledCurrentRectangle.Height + yDiff < Math.Round(minHeight * scale))
				{
					yDiff = (int)Math.Round(minHeight * scale) - scaledCurrentRectangle.Height;
				}
			}
		}
		#endregion

		#region CroppingSelectionRectangle Class
		/// <summary>
		/// Selection rectangle for cropping: it darkens the area outside itself and tells the panel
		/// whenever a mouse move or double-click changes it.
		/// </summary>
		private class CroppingSelectionRectangle : SelectionRectangle
		{
			static CroppingSelectionRectangle()
			{
				// Black with alpha 128 of 255, so cropped-away video shows through at roughly half
				// strength.
				ClippedRegionColor = Color.FromArgb(128, Color.Black);
			}
			private static readonly Color ClippedRegionColor;
			/// <summary>
			/// Passing Rectangle.Empty makes the initial crop rectangle its own reset target.
			/// </summary>
			public CroppingSelectionRectangle(Rectangle currentRectangle, int leftBound, int rightBound, int topBound, int bottomBound, int minWidth, int minHeight,
				OverlayPanel parentPanel) : base(Rectangle.Empty, currentRectangle, leftBound, rightBound, topBound, bottomBound, minWidth, minHeight, parentPanel)
			{
			}
			public CroppingSelectionRectangle(Rectangle originalRectangle, Rectangle currentRectangle, int leftBound, int rightBound, int topBound,
				int bottomBound, int minWidth, int minHeight, OverlayPanel parentPanel)
				: base (originalRectangle, currentRectangle, leftBound, rightBound, topBound, bottomBound, minWidth, minHeight, parentPanel)
			{
			}

			/// <summary>
			/// Four bands tile the clip area around the crop: top and bottom span the full clip
			/// width, while left and right cover only the crop's height so no corner is shaded
			/// twice. Example: clip (10,10,640,480) and crop (110,60,200,100) give a top band of
			/// height 50 and a right band from x 310 to 650.
			/// </summary>
			public override void Draw(Rectangle clipRectangle, Graphics g)
			{
				Rectangle topRectangle = new Rectangle(new Point(clipRectangle.X, clipRectangle.Y), new Size(clipRectangle.Width, ScaledCurrentRectangle.Top - clipRectangle.Y));
				Rectangle rightRectangle = new Rectangle(
					new Point(ScaledCurrentRectangle.Right, ScaledCurrentRectangle.Top),
					new Size(clipRectangle.Width - ScaledCurrentRectangle.Right + clipRectangle.X, ScaledCurrentRectangle.Height));
				Rectangle bottomRectangle = new Rectangle(
					new Point(clipRectangle.X, ScaledCurrentRectangle.Bottom),
					new Size(clipRectangle.Width, clipRectangle.Height - ScaledCurrentRectangle.Bottom + clipRectangle.Y));
				Rectangle leftRectangle = new Rectangle(
					new Point(clipRectangle.X, ScaledCurrentRectangle.Top),
					new Size(ScaledCurrentRectangle.Left - clipRectangle.X, ScaledCurrentRectangle.Height));
				
				using (Brush opacityBrush = new SolidBrush(ClippedRegionColor))
				{
					g.FillRectangle(opacityBrush, topRectangle);
					g.FillRectangle(opacityBrush, rightRectangle);
					g.FillRectangle(opacityBrush, bottomRectangle);
					g.FillRectangle(opacityBrush, leftRectangle);
				}

				base.Draw (clipRectangle, g);
			}

			public override bool OnMouseMove(MouseEventArgs e)
			{
				// The base returns true both while dragging a selected part and while merely
				// hovering over the rectangle, so the panel is notified in both cases.
				bool mouseMoved = base.OnMouseMove (e);

				if (mouseMoved)
				{
					parentPanel.OnCroppingRectangleChanged();
				}

				return mouseMoved;
			}

			public override bool OnMouseDoubleClick(MouseEventArgs e)
			{
				bool doubleClick = base.OnMouseDoubleClick(e);

				if (doubleClick)
				{
					parentPanel.OnCroppingRectangleChanged();
				}

				return doubleClick;
			}
		}
		#endregion

		#region ImageOverlaySelectionRectangle Class
		/// <summary>
		/// Selection rectangle holding a loaded overlay bitmap and its transparency; it owns the
		/// bitmap and releases it in Dispose, and it can export the overlay as PNG, TGA or a
		/// scaled, cropped temporary file.
		/// </summary>
		private class ImageOverlaySelectionRectangle : SelectionRectangle, IDisposable
		{
			private Bitmap imageOverlay;
			private string imageOverlayFile;
			/// <summary>
			/// 0 draws the overlay fully opaque and 1 fully invisible, since both Draw and the PNG
			/// export multiply alpha by 1 - transparency.
			/// </summary>
			private float transparency;

			public Bitmap ImageOverlay
			{
				get
				{
					return imageOverlay;
				}
			}

			public string FileName
			{
				get
				{
					return imageOverlayFile;
				}
			}

			public float Transparency
			{
				get
				{
					return transparency;
				}
				set
				{
					transparency = value;
				}
			}
			/// <summary>
			/// Loads the overlay bitmap from the given path; any failure to read it throws out of
			/// the constructor, after the base has already been built.
			/// </summary>
			public ImageOverlaySelectionRectangle(string imageOverlayFile, float transparency, Rectangle currentRectangle, int leftBound, int rightBound,
				int topBound, int bottomBound, int minWidth, int minHeight, OverlayPanel parentPanel, SelectionRectangle croppingRectangle)
				:base (Rectangle.Empty, currentRectangle, leftBound, rightBound, topBound, bottomBound, minWidth, minHeight, parentPanel)
			{
				this.imageOverlayFile = imageOverlayFile;
				this.transparency = transparency;
				imageOverlay = new Bitmap(imageOverlayFile);
			}
			public ImageOverlaySelectionRectangle(string imageOverlayFile, float transparency, Rectangle originalRectangle, Rectangle currentRectangle,
				int leftBound, int rightBound, int topBound, int bottomBound, int minWidth, int minHeight, OverlayPanel parentPanel, SelectionRectangle croppingRectangle)
				: base(originalRectangle, currentRectangle, leftBound, rightBound, topBound, bottomBound, minWidth, minHeight, parentPanel)
			{
				this.imageOverlayFile = imageOverlayFile;
				this.transparency = transparency;
				imageOverlay = new Bitmap(imageOverlayFile);
			}

			/// <summary>
			/// Standard dispose pattern: the bitmap is released here and the finalizer is
			/// suppressed because nothing else remains to clean up.
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			
			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					imageOverlay.Dispose();
				}
			}

			/// <summary>
			/// The finalizer passes false so it never touches the bitmap, another managed object
			/// that may already have been finalized.
			/// </summary>
			~ImageOverlaySelectionRectangle()
			{
				Dispose(false);
			}

			/// <summary>
			/// Applies the same brightness and contrast matrix as the video frame in
			/// OnPaintBackground, so the preview overlay matches the adjusted video, and adds 1 -
			/// transparency in the alpha row.
			/// </summary>
			public override void Draw(Rectangle clipRectangle, Graphics g)
			{
				float correctedBrightness = (float)(parentPanel.VideoBrightness / 100.0f);
				
				// The brightness percentage is turned into an additive offset on the 0 to 1 colour
				// scale by this fixed factor, the same one used for the video frame.
				correctedBrightness *= 0.39215687f;
				
				float correctedContrast = 1.0f + parentPanel.VideoContrast / 100.0f;
				// The offset keeps mid-grey fixed as contrast changes: contrast 50 gives a factor
				// of 1.5 and an offset of -0.25, so 0.5 maps to 0.75 - 0.25 = 0.5.
				float contrastOffset = 0.5f * (1.0f - correctedContrast);

				float[][] colorMatrixElements = {
												new float[] {correctedContrast, 0, 0, 0, 0},
												new float[] {0, correctedContrast, 0, 0, 0},
												new float[] {0, 0, correctedContrast, 0, 0},
												new float[] {0, 0, 0, 1 - transparency, 0},
											  new float[] {correctedBrightness + contrastOffset, correctedBrightness + contrastOffset,
											   correctedBrightness + contrastOffset, 0, 1}
											};
				ColorMatrix colorMatrix = new ColorMatrix(colorMatrixElements);
				using (ImageAttributes attributes = new ImageAttributes())
				{
					attributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Default);

					// The whole source bitmap is stretched into the scaled rectangle, so the
					// preview follows every resize without touching the bitmap itself.
					g.DrawImage(imageOverlay, new Rectangle(ScaledCurrentRectangle.X, ScaledCurrentRectangle.Y, ScaledCurrentRectangle.Width, ScaledCurrentRectangle.Height),
						0, 0, imageOverlay.Width, imageOverlay.Height, GraphicsUnit.Pixel, attributes);
				}

				// Handles and outline appear only on the focused overlay and never while the panel
				// mimics plain video.
				if (HasFocus && !parentPanel.MimicVideo)
					base.Draw(clipRectangle, g);
			}

			/// <summary>
			/// Writes the overlay at its unscaled current size with transparency baked into each
			/// pixel's alpha. Any existing file is deleted first; File.Delete does not throw when
			/// the file is absent.
			/// </summary>
			public void SaveImageToPng(string fileName)
			{
				File.Delete(fileName);
				Bitmap pngOverlay = new Bitmap(imageOverlay, currentRectangle.Width, currentRectangle.Height);

				for (int x = 0; x < pngOverlay.Width; x++)
				{
					for (int y = 0; y < pngOverlay.Height; y++)
					{
						Color originalColor = pngOverlay.GetPixel(x, y);

						// The cast truncates: alpha 255 with transparency 0.25 gives 191.25 and so
						// 191.
						int currentAlpha = (int)(originalColor.A * (1.0f - transparency));
						Color scaledColor = Color.FromArgb(currentAlpha, originalColor.R, originalColor.G, originalColor.B);
						pngOverlay.SetPixel(x, y, scaledColor);
					}
				}

				pngOverlay.Save(fileName, ImageFormat.Png);
				pngOverlay.Dispose();
			}

			/// <summary>
			/// Writes an uncompressed 32-bit TGA at the overlay's unscaled current size: an 18-byte
			/// header followed by raw pixels, using BinaryWriter's little-endian encoding for the
			/// 16-bit fields.
			/// </summary>
			public void SaveImageToTga(string filename)
			{
				Bitmap tgaOverlay = new Bitmap(imageOverlay, currentRectangle.Width, currentRectangle.Height);
				BinaryWriter tgaWriter = new BinaryWriter(System.IO.File.Create(filename));
				// First header byte is the image ID length, 0 for no ID field; the next is the
				// colour map type, 0 for none.
				tgaWriter.Write((byte)0);
				tgaWriter.Write((byte)0);
				tgaWriter.Write((byte)2); // 2 = Uncompressed color file

				// The five colour-map specification bytes, two shorts and a byte, are zero because
				// there is no colour map; the next two shorts are the X and Y origin.
				tgaWriter.Write((short)0);
				tgaWriter.Write((short)0);
				tgaWriter.Write((byte)0);
				tgaWriter.Write((short)0);
				tgaWriter.Write((short)0);

				// Width and height are stored as 16-bit values; a dimension above 32767 wraps when
				// cast to short.
				tgaWriter.Write((short)currentRectangle.Width);
				tgaWriter.Write((short)currentRectangle.Height);
				// 32 bits per pixel, and a descriptor of 8 meaning eight alpha bits with the
				// bottom-left origin, which is why rows are written last row first.
				tgaWriter.Write((byte)32);
				tgaWriter.Write((byte)8);

				// Rows go from the bottom of the bitmap upward to match the bottom-left origin;
				// each little-endian ARGB value lands as blue, green, red, alpha bytes, the order
				// TGA expects.
				int height = tgaOverlay.Height;
				for (int y = 0; y < tgaOverlay.Height; ++y)
					for (int x = 0; x < tgaOverlay.Width; ++x)
						tgaWriter.Write((uint)tgaOverlay.GetPixel(x, height - y - 1).ToArgb());

				tgaWriter.Flush();
				tgaWriter.Close();
				tgaOverlay.Dispose();
			}

			/// <summary>
			/// Produces a temporary file holding the overlay resized by scale, with xOffset and
			/// yOffset pixels trimmed from its left and top. Formats follow the source extension,
			/// GIF becomes PNG, and any other extension throws ArgumentOutOfRangeException.
			/// </summary>
			public string GenerateOverlayFile(int xOffset, int yOffset, float scale)
			{
				ImageFormat format;
				string oldExtension = Path.GetExtension(imageOverlayFile).ToLower();
				switch (oldExtension)
				{
					case ".jpg": case ".jpeg": format = ImageFormat.Jpeg; break;
					case ".png": format = ImageFormat.Png; break;
					case ".gif": format = ImageFormat.Png; break;
					case ".bmp": format = ImageFormat.Bmp; break;
					default: throw new ArgumentOutOfRangeException(oldExtension);
				}

				// Sizes and offsets share one scale. Example: a 100x40 overlay at scale 0.5
				// becomes 50x20, and an xOffset of 10 becomes 5.
				int newWidth = (int)Math.Round(currentRectangle.Width * scale);
				int newHeight = (int)Math.Round(currentRectangle.Height * scale);
				int newXOffset = (int)Math.Round(xOffset * scale);
				int newYOffset = (int)Math.Round(yOffset * scale);

				string newFile;
				Bitmap resizedOverlayBitmap;
				Image gifImage = null;
				Bitmap convertedGifBitmap = null;
				// GIF sources are re-read from disk and round-tripped through a temporary PNG
				// before resizing, rather than using the already loaded bitmap.
				if (oldExtension == ".gif")
				{
					newFile = PathHelper.GetTempFileName(".png");
					gifImage = Image.FromFile(imageOverlayFile);
					string convertedGifFile = PathHelper.GetTempFileName(".png");
					gifImage.Save(convertedGifFile, ImageFormat.Png);
					convertedGifBitmap = new Bitmap(convertedGifFile);
					resizedOverlayBitmap = new Bitmap(convertedGifBitmap, newWidth, newHeight);
				}
				else
				{
					newFile = PathHelper.GetTempFileName(oldExtension);
					resizedOverlayBitmap = new Bitmap(imageOverlay, newWidth, newHeight);
				}

				// The kept part is the resized image minus the trimmed left and top; with the
				// numbers above it is 45 pixels wide, copied from x = 5. If an offset reaches the
				// full size the width is not positive and the Bitmap constructor throws.
				Bitmap croppedOverlayBitmap = new Bitmap(newWidth - newXOffset, newHeight - newYOffset);

				Graphics g = Graphics.FromImage(croppedOverlayBitmap);

				Rectangle destinationRectangle = new Rectangle(0, 0, newWidth - newXOffset, newHeight - newYOffset);
				Rectangle sourceRectangle = new Rectangle(newXOffset, newYOffset, newWidth - newXOffset, newHeight - newYOffset);
            
				g.DrawImage(resizedOverlayBitmap, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);

				croppedOverlayBitmap.Save(newFile, format);

				g.Dispose();
				croppedOverlayBitmap.Dispose();
				resizedOverlayBitmap.Dispose();

				if (convertedGifBitmap != null)
					convertedGifBitmap.Dispose();

				if (gifImage != null)
					gifImage.Dispose();

				// The caller receives the temporary file's path and is responsible for it.
				return newFile;
			}

		}
		#endregion

		#region Delegates and Events
		/// <summary>
		/// Raised with no arguments after an overlay is replaced, restored or removed; listeners
		/// read the panel's properties for details.
		/// </summary>
		public delegate void ImageOverlayChangedEventHandler();
		public event ImageOverlayChangedEventHandler ImageOverlayChanged;
		#endregion

		#region Fields
		/// <summary>
		/// Decides whether the crop rectangle is drawn and hit-tested, and whether
		/// CroppingRectangle reports the edited rectangle or the full-frame original.
		/// </summary>
		private bool croppingEnabled;
		private CroppingSelectionRectangle croppingSelectionRectangle;
		private ImageOverlaySelectionRectangle imageOverlaySelectionRectangle;
		private int videoBrightness;
		private int videoContrast;
		/// <summary>
		/// 40 is the neutral value: OnPaintBackground divides by 40, giving gamma 1.0.
		/// </summary>
		private int videoGamma = 40;
		/// <summary>
		/// Current frame drawn by OnPaintBackground; whatever image is assigned when the panel is
		/// disposed is disposed with it.
		/// </summary>
		private Image videoBitmap;
		/// <summary>
		/// Set to -1 by Initialize; nothing in this class reads it.
		/// </summary>
		private int videoPositionMilliseconds;
		/// <summary>
		/// While true, selection handles are hidden so the panel looks like the plain video; any
		/// click, press or double-click on the panel clears it.
		/// </summary>
		private bool mimicVideo;
		/// <summary>
		/// Source of video size, scale and control bounds, and receiver of crop and
		/// overlay-deletion notices; assigned by Initialize.
		/// </summary>
		private IVideoPlayer parentVideoPlayer;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Properties
		/// <summary>
		/// Enabling moves focus from the overlay to the crop rectangle and focuses the panel so
		/// arrow keys reach it; the crop rectangle must already exist, since the setter uses it
		/// without a null check. Disabling only clears the flag.
		/// </summary>
		public bool CroppingEnabled
		{
			set
			{
				croppingEnabled = value;
				if (value)
				{
					if (imageOverlaySelectionRectangle != null)
						imageOverlaySelectionRectangle.HasFocus = false;
					croppingSelectionRectangle.HasFocus = true;
					Select();
				}
			}
			get
			{
				return croppingEnabled;
			}
		}

		/// <summary>
		/// Returns video-pixel coordinates by removing the padding: with padding 10, an unscaled
		/// crop at (60, 40) is reported at (50, 30). When cropping is off it reports the original
		/// full-frame rectangle, and Empty only when no crop rectangle exists yet.
		/// </summary>
		public Rectangle CroppingRectangle
		{
			get
			{
				if (croppingSelectionRectangle != null)
				{
					if (CroppingEnabled)
					{
						return new Rectangle(croppingSelectionRectangle.CurrentRectangle.X - PanelPaddingPixels, 
						croppingSelectionRectangle.CurrentRectangle.Y - PanelPaddingPixels,
						croppingSelectionRectangle.CurrentRectangle.Width,
						croppingSelectionRectangle.CurrentRectangle.Height);
					}
					else
					{
						return new Rectangle(croppingSelectionRectangle.OriginalRectangle.X - PanelPaddingPixels,
							croppingSelectionRectangle.OriginalRectangle.Y - PanelPaddingPixels,
							croppingSelectionRectangle.OriginalRectangle.Width,
							croppingSelectionRectangle.OriginalRectangle.Height);
					}
				}
				else
				{
					return Rectangle.Empty;
				}
			}
		}

		/// <summary>
		/// The overlay's current unscaled rectangle with padding removed, so it shares coordinates
		/// with CroppingRectangle; Empty when there is no overlay.
		/// </summary>
		public Rectangle ImageOverlayRectangle
		{
			get
			{
				if (imageOverlaySelectionRectangle != null)
				{
					Rectangle currentImageOverlayRectangle = imageOverlaySelectionRectangle.CurrentRectangle;
					return new Rectangle(currentImageOverlayRectangle.X - PanelPaddingPixels, currentImageOverlayRectangle.Y - PanelPaddingPixels,
						currentImageOverlayRectangle.Width, currentImageOverlayRectangle.Height);
				}
				else
				{
					return Rectangle.Empty;
				}
			}
		}

		/// <summary>
		/// The overlay's reset rectangle in video coordinates, or Empty when there is no overlay.
		/// </summary>
		public Rectangle ImageOverlayOriginalRectangle
		{
			get
			{
				if (imageOverlaySelectionRectangle != null)
				{
					Rectangle currentImageOverlayRectangle = imageOverlaySelectionRectangle.OriginalRectangle;
					return new Rectangle(currentImageOverlayRectangle.X - PanelPaddingPixels, currentImageOverlayRectangle.Y - PanelPaddingPixels,
						currentImageOverlayRectangle.Width, currentImageOverlayRectangle.Height);
				}
				else
				{
					return Rectangle.Empty;
				}
			}
		}

		public Size ImageOverlayMinimumSize
		{
			get
			{
				if (imageOverlaySelectionRectangle != null)
				{
					return imageOverlaySelectionRectangle.MinimumSize;
				}
				else
				{
					return Size.Empty;
				}
			}
		}

		/// <summary>
		/// A null or empty value removes any overlay, tells the player and raises
		/// ImageOverlayChanged. Any other value is read as an image file, sized into three layouts,
		/// and replaces the existing overlay, which then takes focus.
		/// </summary>
		public string ImageOverlayFile
		{
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					if (imageOverlaySelectionRectangle != null)
					{
						imageOverlaySelectionRectangle.Dispose();
						imageOverlaySelectionRectangle = null;
						// The player is told of the deletion before listeners of
						// ImageOverlayChanged run.
						parentVideoPlayer.OnImageOverlayDeleted();
						OnImageOverlayChanged();
					}
				}
				else
				{
					using (Bitmap imageOverlayBitmap = new Bitmap(value))
					{
						Size containerSize;
						Point containerLocation;
						// The reset rectangle is sized against the full source frame, so a
						// double-click returns the overlay to its default bottom-right place
						// regardless of cropping.
						ConstrainOverlayBitmapToCell(
							new Rectangle(0, 0, parentVideoPlayer.SourceVideoSize.Width, parentVideoPlayer.SourceVideoSize.Height),
							imageOverlayBitmap, out containerSize, out containerLocation, LogoInitialCellConstraint);

						Size overlaySize;
						Point overlayLocation;
						// An Empty container makes ConstrainOverlayBitmapToCell use the crop
						// rectangle when cropping is on, or the full frame otherwise, so a new
						// overlay starts inside the visible area.
						ConstrainOverlayBitmapToCell(Rectangle.Empty,
							imageOverlayBitmap, out overlaySize, out overlayLocation, LogoInitialCellConstraint);

						Size overlayMinimumSize;
						Point unusedMinimumLocation;
						// Same bitmap with the minimum cell count, giving the smallest size drags
						// may reach; its location is not used.
						ConstrainOverlayBitmapToCell(Rectangle.Empty,
							imageOverlayBitmap, out overlayMinimumSize, out unusedMinimumLocation, LogoMinimumCellConstraint);

						// The previous overlay is disposed only after the new file has been read
						// and measured, so a file that fails to load leaves the old overlay in
						// place.
						if (imageOverlaySelectionRectangle != null)
						{
							imageOverlaySelectionRectangle.Dispose();
							imageOverlaySelectionRectangle = null;
						}

						// A new overlay starts fully opaque, may move anywhere in the full source
						// frame, and receives the crop rectangle as its last argument.
						imageOverlaySelectionRectangle = new ImageOverlaySelectionRectangle(value, 0, 
							new Rectangle(containerLocation.X + PanelPaddingPixels, containerLocation.Y + PanelPaddingPixels,
							containerSize.Width, containerSize.Height),
							new Rectangle(overlayLocation.X + PanelPaddingPixels, overlayLocation.Y  + PanelPaddingPixels,
							overlaySize.Width, overlaySize.Height), 
							PanelPaddingPixels, PanelPaddingPixels + parentVideoPlayer.SourceVideoSize.Width, PanelPaddingPixels,
							PanelPaddingPixels + parentVideoPlayer.SourceVideoSize.Height, overlayMinimumSize.Width, overlayMinimumSize.Height,
							this, croppingSelectionRectangle);

						OnImageOverlayChanged();
			
						imageOverlaySelectionRectangle.HasFocus = true;
						Select();
					}
				}
			}
			// Returns the path the overlay was loaded from, or null with no overlay.
			get
			{
				if (imageOverlaySelectionRectangle != null)
				{
					return imageOverlaySelectionRectangle.FileName;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Returns the overlay's own bitmap rather than a copy, so callers must not dispose it.
		/// </summary>
		public Bitmap ImageOverlayBitmap
		{
			get
			{
				if (imageOverlaySelectionRectangle != null)
				{
					return imageOverlaySelectionRectangle.ImageOverlay;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Setting a value also gives the overlay focus so its handles show; it does not call
		/// Invalidate. Without an overlay the setter does nothing and the getter reports 0.
		/// </summary>
		public float ImageOverlayTransparency
		{
			set
			{
				if (imageOverlaySelectionRectangle != null)
				{
					imageOverlaySelectionRectangle.Transparency = value;
					imageOverlaySelectionRectangle.HasFocus = true;
				}
			}
			get
			{
				if (imageOverlaySelectionRectangle != null)
				{
					return imageOverlaySelectionRectangle.Transparency;
				}
				else
				{
					return 0;
				}
			}
		}
		/// <summary>
		/// True only when an overlay exists and has a non-empty file path.
		/// </summary>
		public bool HasImageOverlay
		{
			get
			{
				return imageOverlaySelectionRectangle != null && !string.IsNullOrEmpty(imageOverlaySelectionRectangle.FileName);
			}
		}
		/// <summary>
		/// Write-only toggle for the overlay's focus, which controls its handles; it repaints at
		/// once and does nothing without an overlay.
		/// </summary>
		public bool ShowImageOverlayHandles
		{
			set
			{
				if (imageOverlaySelectionRectangle != null)
				{
					imageOverlaySelectionRectangle.HasFocus = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Used by both colour matrices as a percentage; changing it does not call Invalidate, so
		/// the new value shows on the next paint.
		/// </summary>
		public int VideoBrightness
		{
			get
			{
				return videoBrightness;
			}
			set
			{
				videoBrightness = value;
			}
		}

		/// <summary>
		/// Percentage added to 1 to form the contrast factor: 0 leaves colours unchanged and 100
		/// doubles their distance from mid-grey.
		/// </summary>
		public int VideoContrast
		{
			get
			{
				return videoContrast;
			}
			set
			{
				videoContrast = value;
			}
		}

		/// <summary>
		/// Divided by 40 to form the gamma passed to ImageAttributes.SetGamma.
		/// </summary>
		public int VideoGamma
		{
			get
			{
				return videoGamma;
			}
			set
			{
				videoGamma = value;
			}
		}

		public Image VideoBitmap
		{
			get
			{
				return videoBitmap;
			}
			set
			{
				videoBitmap = value;
			}
		}

		public int VideoPositionMilliseconds
		{
			get
			{
				return videoPositionMilliseconds;
			}
			set
			{
				videoPositionMilliseconds = value;
			}
		}

		/// <summary>
		/// Plain flag; the mouse handlers below clear it directly through the field.
		/// </summary>
		public bool MimicVideo
		{
			get
			{
				return mimicVideo;
			}
			set
			{
				mimicVideo = value;
			}
		}
		#endregion

		/// <summary>
		/// Designer setup makes the background transparent before the styles below take effect.
		/// </summary>
		public OverlayPanel()
		{
			InitializeComponent();

			// Painting entirely in WM_PAINT with optimized double buffering keeps the frame,
			// shading and handles from flickering while rectangles are dragged.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			//Setting control styles like this will let us do our own paint routine
			UpdateStyles();
		}

		/// <summary>
		/// Raises ImageOverlayChanged when it has subscribers and does nothing otherwise.
		/// </summary>
		public void OnImageOverlayChanged()
		{
			if (ImageOverlayChanged != null)
			{
				ImageOverlayChanged();
			}
		}

		/// <summary>
		/// Builds a centred crop covering InitialCropRatio of each dimension, with the full frame
		/// as its reset rectangle. Example: a 640x480 source with ratio 0.8 gives 512x384 inset by
		/// 64 and 48, placed at (74, 58) with padding 10. It does not enable cropping.
		/// </summary>
		public void CreateInitialCropRectangle()
		{
			Rectangle originalBounds = new Rectangle(PanelPaddingPixels, PanelPaddingPixels, parentVideoPlayer.SourceVideoSize.Width,
				parentVideoPlayer.SourceVideoSize.Height);

			int initialCroppingWidth = (int)Math.Round(InitialCropRatio * parentVideoPlayer.SourceVideoSize.Width);
			int initialCroppingHeight = (int)Math.Round(InitialCropRatio * parentVideoPlayer.SourceVideoSize.Height);
			int centerWidthDiff = (int)Math.Round((parentVideoPlayer.SourceVideoSize.Width - initialCroppingWidth) / 2.0f);
			int centerHeightDiff = (int)Math.Round((parentVideoPlayer.SourceVideoSize.Height - initialCroppingHeight) / 2.0f);

			Rectangle initialCroppingBounds = new Rectangle(PanelPaddingPixels + centerWidthDiff,
				PanelPaddingPixels + centerHeightDiff, initialCroppingWidth, initialCroppingHeight);

			// The minimum crop size applies in unscaled video pixels, so on screen it shrinks with
			// the video scale.
			const int MinimumCroppingWidth = 32;
			const int MinimumCroppingHeight = 24;
			croppingSelectionRectangle = new CroppingSelectionRectangle(originalBounds, initialCroppingBounds,
				PanelPaddingPixels, PanelPaddingPixels + parentVideoPlayer.SourceVideoSize.Width,
				PanelPaddingPixels, PanelPaddingPixels + parentVideoPlayer.SourceVideoSize.Height,
				MinimumCroppingWidth, MinimumCroppingHeight, this);

			// With cropping still off, the player is sent the full-frame original rectangle.
			OnCroppingRectangleChanged();
		}

		/// <summary>
		/// Chooses among three sources for the crop: the default crop when no encoder cropping
		/// window exists, the default crop again when changing to a source whose size differs from
		/// the stored one, and otherwise the stored window restored exactly and enabled.
		/// </summary>
		private void InitializeCropRectangle(IEncodingPackage encodingPackage, bool isChange)
		{
			IEncoder encoder = null;
			if (encodingPackage != null)
				encoder = encodingPackage.Encoder;

			// A missing package, encoder or cropping window all lead to the default crop.
			if (encodingPackage == null || encoder == null || encoder.CroppingWindow == null)
			{
				CreateInitialCropRectangle();
			}
			else if (isChange && (parentVideoPlayer.SourceVideoSize.Width != encodingPackage.SourceVideoWidth ||
				parentVideoPlayer.SourceVideoSize.Height != encodingPackage.SourceVideoHeight))
			{
				// A stored window only fits the video it was made for, so a different source size
				// falls back to the default.
				CreateInitialCropRectangle();
			}
			else
			{
				// The stored window is given as corner points in video pixels; FromLTRB turns them
				// into a rectangle before the padding is added.
				Rectangle croppingWindow = Rectangle.FromLTRB(encoder.CroppingWindow.UpperLeft.X, encoder.CroppingWindow.UpperLeft.Y,
					encoder.CroppingWindow.LowerRight.X, encoder.CroppingWindow.LowerRight.Y);

				Rectangle originalBounds = new Rectangle(PanelPaddingPixels, PanelPaddingPixels,
					parentVideoPlayer.SourceVideoSize.Width, parentVideoPlayer.SourceVideoSize.Height);

				Rectangle croppingBounds = new Rectangle(croppingWindow.X + PanelPaddingPixels, croppingWindow.Y + PanelPaddingPixels,
					croppingWindow.Width, croppingWindow.Height);

				const int MinimumCroppingWidth = 32;
				const int MinimumCroppingHeight = 24;
				croppingSelectionRectangle = new CroppingSelectionRectangle(originalBounds, croppingBounds,
					PanelPaddingPixels, PanelPaddingPixels + parentVideoPlayer.SourceVideoSize.Width,
					PanelPaddingPixels, PanelPaddingPixels + parentVideoPlayer.SourceVideoSize.Height,
					MinimumCroppingWidth, MinimumCroppingHeight, this);

				// Only this path turns cropping on, which also gives the crop rectangle focus
				// before the player is notified.
				CroppingEnabled = true;
				OnCroppingRectangleChanged();
			}
		}

		/// <summary>
		/// Re-anchors an overlay to the corner it sat nearest in the old video. Distances to each
		/// edge are measured against the old crop when it fully contains the overlay, or else the
		/// old frame; the overlay keeps those distances to the corresponding edges of the new crop
		/// or frame, and is re-sized from its image file when it no longer fits.
		/// </summary>
		public void TransformOverlayForNewVideo(string overlayFileLocation, Size originalVideoSize, Rectangle originalCroppingRectangle, 
			Point originalOverlayLocation, Size originalOverlaySize, Size newVideoSize, Rectangle newCroppingRectangle,
			out Point newOverlayLocation, out Size newOverlaySize)
		{
			Rectangle originalOverlayRectangle = new Rectangle(originalOverlayLocation, originalOverlaySize);
			Rectangle originalVideoRectangle = new Rectangle(0, 0, originalVideoSize.Width, originalVideoSize.Height);
			// Offsets are measured from the crop only when the crop is set and fully contains the
			// overlay; otherwise the whole old frame is the reference.
			if (!originalCroppingRectangle.IsEmpty && originalCroppingRectangle.Contains(originalOverlayRectangle))
			{
				originalVideoRectangle = originalCroppingRectangle;
			}

			// Example: a 640x480 frame with a 30x30 overlay at (600, 440) gives left 600, right
			// 10, top 440 and bottom 10.
			int xLeftOffset = originalOverlayRectangle.Left - originalVideoRectangle.Left;
			int xRightOffset = originalVideoRectangle.Right - originalOverlayRectangle.Right;
			int yTopOffset = originalOverlayRectangle.Top - originalVideoRectangle.Top;
			int yBottomOffset = originalVideoRectangle.Bottom - originalOverlayRectangle.Bottom;

			bool nw = false, sw = false, ne = false, se = false;
			// Exactly one of nw and ne is set, the nearer horizontal side winning and ties going
			// to ne.
			if (xLeftOffset < xRightOffset)
				nw = true;
			else
				ne = true;

			// sw is set when the overlay is nearer the top edge and se when it is nearer the
			// bottom, ties going to se, so the four combinations below cover every case.
			if (yTopOffset < yBottomOffset)
				sw = true;
			else
				se = true;

			// The target is the new crop when one is given, else the whole new frame.
			Rectangle newVideoRectangle = new Rectangle(0, 0, newVideoSize.Width, newVideoSize.Height);
			if (!newCroppingRectangle.IsEmpty)
			{
				newVideoRectangle = new Rectangle(newCroppingRectangle.X, newCroppingRectangle.Y,
					newCroppingRectangle.Width, newCroppingRectangle.Height);
			}

			Point overlayPoint = originalOverlayLocation;
			Size overlaySize = originalOverlaySize;

			// Nearer the left and the top: the location is kept as is, and only the size is
			// reconsidered when the overlay no longer fits.
			if (nw && sw)
			{
				if (!newVideoRectangle.Contains(originalOverlayRectangle))
				{
					Size newSize;
					Point unusedPoint;
					// The constraint excludes the kept left and top offsets, so the re-sized
					// overlay fits between them and the far edges; the location returned by the
					// constraint is ignored.
					Rectangle newConstraintRectangle = new Rectangle(0, 0, newVideoRectangle.Width - xLeftOffset,
						newVideoRectangle.Height - yTopOffset);

					using (Bitmap imageOverlayBitmap = new Bitmap(overlayFileLocation))
					{
						ConstrainOverlayBitmapToCell(newConstraintRectangle, imageOverlayBitmap, out newSize,
							out unusedPoint, LogoInitialCellConstraint);
					}
					
					overlaySize = newSize;
					originalOverlayRectangle = new Rectangle(overlayPoint, overlaySize);
				}
			}
			else if (ne && sw)
			{
				// Nearer the right and the top: the right offset is kept and Y is unchanged. With
				// the example's right offset of 10 and a new width of 320, a 30-wide overlay moves
				// to x = 280.
				overlayPoint = new Point(newVideoRectangle.Right - xRightOffset - overlaySize.Width, overlayPoint.Y);
				originalOverlayRectangle = new Rectangle(overlayPoint, overlaySize);
				if (!newVideoRectangle.Contains(originalOverlayRectangle))
				{
					Size newSize;
					Point unusedPoint;
					Rectangle newConstraintRectangle = new Rectangle(0, 0, newVideoRectangle.Width - xRightOffset,
						newVideoRectangle.Height - yTopOffset);

					using (Bitmap imageOverlayBitmap = new Bitmap(overlayFileLocation))
					{
						ConstrainOverlayBitmapToCell(newConstraintRectangle, imageOverlayBitmap, out newSize,
							out unusedPoint, LogoInitialCellConstraint);
					}

					overlaySize = newSize;
					// After re-sizing, the location is recomputed so the smaller overlay still
					// keeps the same right offset.
					overlayPoint = new Point(newVideoRectangle.Right - xRightOffset - overlaySize.Width, overlayPoint.Y);
					originalOverlayRectangle = new Rectangle(overlayPoint, overlaySize);
				}
			}
			else if (ne && se)
			{
				// Nearer the right and the bottom: both far offsets are kept. In the example a
				// 320x240 target puts the overlay at (280, 200), which fits, so its size stays
				// 30x30.
				overlayPoint = new Point(newVideoRectangle.Right - xRightOffset - overlaySize.Width,
					newVideoRectangle.Bottom - yBottomOffset - overlaySize.Height);
				originalOverlayRectangle = new Rectangle(overlayPoint, overlaySize);
				if (!newVideoRectangle.Contains(originalOverlayRectangle))
				{
					Size newSize;
					Point unusedPoint;
					Rectangle newConstraintRectangle = new Rectangle(0, 0, newVideoRectangle.Width - xRightOffset,
						newVideoRectangle.Height - yBottomOffset);

					using (Bitmap imageOverlayBitmap = new Bitmap(overlayFileLocation))
					{
						ConstrainOverlayBitmapToCell(newConstraintRectangle, imageOverlayBitmap, out newSize,
							out unusedPoint, LogoInitialCellConstraint);
					}

					overlaySize = newSize;
					overlayPoint = new Point(newVideoRectangle.Right - xRightOffset - overlaySize.Width,
						newVideoRectangle.Bottom - yBottomOffset - overlaySize.Height);
					originalOverlayRectangle = new Rectangle(overlayPoint, overlaySize);
				}
			}
			else if (nw)
			{
				// Nearer the left and the bottom: X is kept and the bottom offset is preserved.
				if (se)
				{
					overlayPoint = new Point(overlayPoint.X,
					newVideoRectangle.Bottom - yBottomOffset - overlaySize.Height);
					originalOverlayRectangle = new Rectangle(overlayPoint, overlaySize);
					if (!newVideoRectangle.Contains(originalOverlayRectangle))
					{
						Size newSize;
						Point unusedPoint;
						Rectangle newConstraintRectangle = new Rectangle(0, 0, newVideoRectangle.Width - xLeftOffset,
							newVideoRectangle.Height - yBottomOffset);
						using (Bitmap imageOverlayBitmap = new Bitmap(overlayFileLocation))
						{
							ConstrainOverlayBitmapToCell(newConstraintRectangle, imageOverlayBitmap, out newSize,
								out unusedPoint, LogoInitialCellConstraint);
						}

						overlaySize = newSize;
						overlayPoint = new Point(overlayPoint.X,
							newVideoRectangle.Bottom - yBottomOffset - overlaySize.Height);
						originalOverlayRectangle = new Rectangle(overlayPoint, overlaySize);
					}
				}
			}

			// When nothing had to change, the original location and size come back unchanged.
			newOverlayLocation = overlayPoint;
			newOverlaySize = overlaySize;
		}

		/// <summary>
		/// Rebuilds the overlay for a new source from a stored package: its current rectangle comes
		/// from TransformOverlayForNewVideo, its reset rectangle from the default placement in the
		/// new frame. The package must be non-null with a readable overlay file, as
		/// InitializeImageOverlay checks before calling.
		/// </summary>
		private void InitializeImageOverlayForChange(IEncodingPackage encodingPackage)
		{
			Point scaledOverlayPoint = Point.Empty;
			Size scaledOverlaySize = Size.Empty;
			Rectangle originalCroppingRectangle = Rectangle.Empty;
			Rectangle newCroppingRectangle = Rectangle.Empty;
			IEncoder encoder = null;
			if (encodingPackage != null)
				encoder = encodingPackage.Encoder;

			// The stored crop, if any, is the reference for measuring the old overlay's offsets.
			if (encoder != null && encoder.CroppingWindow != null)
			{
				originalCroppingRectangle = Rectangle.FromLTRB(encoder.CroppingWindow.UpperLeft.X, encoder.CroppingWindow.UpperLeft.Y,
					encoder.CroppingWindow.LowerRight.X, encoder.CroppingWindow.LowerRight.Y);
			}

			// The new crop is only passed on when cropping is on; otherwise the transform targets
			// the whole new frame.
			if (CroppingEnabled)
			{
				Rectangle newVideoRectangle = croppingSelectionRectangle.CurrentRectangle;

				newCroppingRectangle = new Rectangle(newVideoRectangle.X - PanelPaddingPixels,
					croppingSelectionRectangle.CurrentRectangle.Y - PanelPaddingPixels,
					croppingSelectionRectangle.CurrentRectangle.Width,
					croppingSelectionRectangle.CurrentRectangle.Height);
			}

			TransformOverlayForNewVideo(encodingPackage.OverlayFileLocation,
				new Size(encodingPackage.SourceVideoWidth, encodingPackage.SourceVideoHeight), originalCroppingRectangle,
				encodingPackage.OverlayLocation, encodingPackage.OverlaySize,
				new Size(parentVideoPlayer.SourceVideoSize.Width, parentVideoPlayer.SourceVideoSize.Height), newCroppingRectangle,
				out scaledOverlayPoint, out scaledOverlaySize);

			Size imageOverlaySize;
			Point imageOverlayPoint;

			Size minimumImageOverlaySize;
			Point unusedMinimumImagePoint;
			// Default placement and minimum size are computed against the full new frame, matching
			// what ImageOverlayFile would produce.
			using (Bitmap imageOverlayBitmap = new Bitmap(encodingPackage.OverlayFileLocation))
			{
			ConstrainOverlayBitmapToCell(new Rectangle(0, 0, parentVideoPlayer.SourceVideoSize.Width, parentVideoPlayer.SourceVideoSize.Height),
				imageOverlayBitmap, out imageOverlaySize,
				out imageOverlayPoint, LogoInitialCellConstraint);

			ConstrainOverlayBitmapToCell(Rectangle.Empty,
			 imageOverlayBitmap, out minimumImageOverlaySize, 
			 out unusedMinimumImagePoint, LogoMinimumCellConstraint);
			}

			//ensure minimum size made the current rectangle
			if (scaledOverlaySize.Width < minimumImageOverlaySize.Width || scaledOverlaySize.Height < minimumImageOverlaySize.Height)
			{
				// If the transformed overlay is already smaller than the usual minimum, the
				// minimum drops to its size so the rectangle does not start below its own limit.
				minimumImageOverlaySize = scaledOverlaySize;
			}


			// The previous overlay is disposed before being replaced.
			if (imageOverlaySelectionRectangle != null)
				imageOverlaySelectionRectangle.Dispose();

			// The package stores opacity as a percentage, so an OverlayAlpha of 75 becomes a
			// transparency of 0.25.
			imageOverlaySelectionRectangle = new ImageOverlaySelectionRectangle(encodingPackage.OverlayFileLocation, 1.0f - (float)encodingPackage.OverlayAlpha / 100.0f,
				new Rectangle(imageOverlayPoint.X + PanelPaddingPixels, imageOverlayPoint.Y + PanelPaddingPixels,
				imageOverlaySize.Width, imageOverlaySize.Height),
				new Rectangle(scaledOverlayPoint.X + PanelPaddingPixels, scaledOverlayPoint.Y + PanelPaddingPixels,
				scaledOverlaySize.Width, scaledOverlaySize.Height),
				PanelPaddingPixels, PanelPaddingPixels + parentVideoPlayer.SourceVideoSize.Width,
				PanelPaddingPixels, PanelPaddingPixels + parentVideoPlayer.SourceVideoSize.Height,
				minimumImageOverlaySize.Width, minimumImageOverlaySize.Height,
				this, croppingSelectionRectangle);

			OnImageOverlayChanged();
		}

		/// <summary>
		/// With a valid overlay file in the package, it either adapts the overlay to a changed
		/// source or restores the stored rectangles exactly. Without one, an existing overlay is
		/// reloaded from its own file, which re-places it for the current video.
		/// </summary>
		private void InitializeImageOverlay(IEncodingPackage encodingPackage, bool isChange)
		{
			if (encodingPackage != null && !string.IsNullOrEmpty(encodingPackage.OverlayFileLocation) && File.Exists(encodingPackage.OverlayFileLocation))
			{
				if (isChange)
				{
					InitializeImageOverlayForChange(encodingPackage);
				}
				else
				{
					// Restoring takes every rectangle and minimum size from the package unchanged,
					// only adding the panel padding.
					imageOverlaySelectionRectangle = new ImageOverlaySelectionRectangle(encodingPackage.OverlayFileLocation, 1.0f - (float)encodingPackage.OverlayAlpha / 100.0f,
						new Rectangle(encodingPackage.OverlayOriginalLocation.X + PanelPaddingPixels, encodingPackage.OverlayOriginalLocation.Y + PanelPaddingPixels,
						encodingPackage.OverlayOriginalSize.Width, encodingPackage.OverlayOriginalSize.Height),
						new Rectangle(encodingPackage.OverlayLocation.X + PanelPaddingPixels, encodingPackage.OverlayLocation.Y + PanelPaddingPixels,
						encodingPackage.OverlaySize.Width, encodingPackage.OverlaySize.Height),
						PanelPaddingPixels, PanelPaddingPixels + parentVideoPlayer.SourceVideoSize.Width,
						PanelPaddingPixels, PanelPaddingPixels + parentVideoPlayer.SourceVideoSize.Height, encodingPackage.OverlayMinimumSize.Width,
						encodingPackage.OverlayMinimumSize.Height,
						this, croppingSelectionRectangle);
					OnImageOverlayChanged();
				}
			}
			else
			{
				if (HasImageOverlay)
				{
					// Assigning the overlay's own path runs the ImageOverlayFile setter again,
					// which replaces it with a freshly placed overlay.
					ImageOverlayFile = imageOverlaySelectionRectangle.FileName;
				}
			}
		}

		/// <summary>
		/// The order matters: the player must be stored before sizing and cropping read it, and the
		/// crop must exist before the overlay, whose placement reads CroppingRectangle.
		/// </summary>
		public void Initialize(IVideoPlayer parentVideoPlayer, IEncodingPackage encodingPackage, bool isChange)
		{
			this.parentVideoPlayer = parentVideoPlayer;
			ReSize(parentVideoPlayer);
			// Clears the frame reference without disposing the previous image.
			VideoBitmap = null;
			VideoPositionMilliseconds = -1;
			InitializeCropRectangle(encodingPackage, isChange);
			InitializeImageOverlay(encodingPackage, isChange);
		}

		/// <summary>
		/// Drops both rectangles and disposes the overlay's bitmap; the frame image is left to
		/// Dispose.
		/// </summary>
		public void Close()
		{
			croppingSelectionRectangle = null;
			if (imageOverlaySelectionRectangle != null)
				imageOverlaySelectionRectangle.Dispose();
			imageOverlaySelectionRectangle = null;
		}

		/// <summary>
		/// Centres the panel on the player's control bounds, enlarged by the padding on every side.
		/// Example: bounds (100, 50, 640, 360) with padding 10 give a 660x380 panel at (90, 40).
		/// Both rectangles are then rescaled to the player's current scale.
		/// </summary>
		public void ReSize(IVideoPlayer parentVideoPlayer)
		{
			Point parentCenter = new Point(parentVideoPlayer.ControlBounds.Location.X+parentVideoPlayer.ControlBounds.Width/2,
				parentVideoPlayer.ControlBounds.Location.Y+parentVideoPlayer.ControlBounds.Height/2);

			Size = new Size(parentVideoPlayer.ControlBounds.Width + 2 * PanelPaddingPixels, parentVideoPlayer.ControlBounds.Height + 2 * PanelPaddingPixels);
			Location = new Point(parentCenter.X - Size.Width/2, parentCenter.Y - Size.Height/2);
			
			if (croppingSelectionRectangle != null)
				croppingSelectionRectangle.UpdateScale(parentVideoPlayer.VideoScale);

			if (imageOverlaySelectionRectangle != null)
				imageOverlaySelectionRectangle.UpdateScale(parentVideoPlayer.VideoScale);
		}

		/// <summary>
		/// Counts only real overlap: rectangles that merely touch give equal intersection edges and
		/// return false. With cropping off, the overlay is compared against the full-frame original
		/// rectangle.
		/// </summary>
		public bool ImageOverlayOverlapsCroppedRegion()
		{
			if (CroppingRectangle.IsEmpty || ImageOverlayRectangle.IsEmpty)
				return false;

			double intersectRight = Math.Min(CroppingRectangle.Right, ImageOverlayRectangle.Right);
			double intersectLeft = Math.Max(CroppingRectangle.Left, ImageOverlayRectangle.Left);
			double intersectBottom = Math.Min(CroppingRectangle.Bottom, ImageOverlayRectangle.Bottom);
			double intersectTop = Math.Max(CroppingRectangle.Top, ImageOverlayRectangle.Top);

			return intersectRight > intersectLeft && intersectBottom > intersectTop;
		}

		/// <summary>
		/// Fits the bitmap into one cell of a grid of numCells by numCells over the container,
		/// shrinking without ever enlarging and keeping its proportions, then places it in the
		/// container's bottom-right corner, inset by LogoPaddingPixels. An Empty container falls
		/// back to the crop rectangle when cropping is on, else to the full source frame.
		/// </summary>
		private void ConstrainOverlayBitmapToCell(Rectangle container, Bitmap overlayBitmap, out Size constrainedSize, out Point constrainedLocation,
			int numCells)
		{
			// originalHeight holds the bitmap's width and originalWidth its height, and the code
			// below uses them in that sense throughout.
			int originalHeight = overlayBitmap.Width;
			int originalWidth = overlayBitmap.Height;

			float currentCellSizeRatio = 1;
			float MaximumCellSizeRatio = 1;
			float cellRatio = 1;

			int right, bottom, top, legalCellWidth;

			if (!container.IsEmpty)
			{
				right = container.Right - LogoPaddingPixels;
				bottom = container.Bottom - LogoPaddingPixels;
				legalCellWidth = container.Width - 2 * LogoPaddingPixels;
				top = container.Top + LogoPaddingPixels;
			}
			else if (CroppingEnabled)
			{
				right = CroppingRectangle.Right - LogoPaddingPixels;
				bottom = CroppingRectangle.Bottom - LogoPaddingPixels;
				legalCellWidth = CroppingRectangle.Width - 2 * LogoPaddingPixels;
				top = CroppingRectangle.Top + LogoPaddingPixels;
			}
			else
			{
				right = parentVideoPlayer.SourceVideoSize.Width - LogoPaddingPixels;
				bottom = parentVideoPlayer.SourceVideoSize.Height - LogoPaddingPixels;
				legalCellWidth = parentVideoPlayer.SourceVideoSize.Width - 2 * LogoPaddingPixels;
				top = LogoPaddingPixels;
			}

			// Integer division sets the cell size. Example: a 300-pixel-wide bitmap with a usable
			// width of 600 and 4 cells gets a cell of 150, so the ratio is 2.
			if (originalHeight > legalCellWidth / numCells)
			{
				//need to constrain size
				currentCellSizeRatio = (float)originalHeight / (legalCellWidth / numCells);
			}

			// The same test against the cell height, measured between the top and bottom insets.
			if (originalWidth > (bottom - top) / numCells)
			{
				cellRatio = (float)originalWidth / ((bottom - top) / numCells);
			}
			
			// The larger ratio wins so both dimensions fit. Continuing the example with a
			// 120-pixel-tall bitmap and a cell height of 100, the ratios are 2 and 1.2, so the
			// result is 150x60.
			MaximumCellSizeRatio = Math.Max(currentCellSizeRatio, cellRatio);

			int finalWidth = (int)Math.Round(originalHeight / MaximumCellSizeRatio);
			int finalHeight = (int)Math.Round(originalWidth / MaximumCellSizeRatio);

			constrainedSize = new Size(finalWidth, (int)Math.Round((float)finalHeight));
			// The bottom-right corner of the overlay lands on the inset right and bottom edges.
			constrainedLocation = new Point(right - constrainedSize.Width, bottom - constrainedSize.Height);
		}

		/// <summary>
		/// Draws the frame beneath the crop shading and overlay with brightness, contrast and gamma
		/// applied, scaled into the area inside the padding; before a player and frame are set only
		/// the base background is painted.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pEventArgs)
		{
			base.OnPaintBackground(pEventArgs);

			if (parentVideoPlayer != null && videoBitmap != null)
			{
				float correctedBrightness = (float)(VideoBrightness / 100.0f);
				correctedBrightness *= 0.39215687f;
				float correctedContrast = 1.0f + VideoContrast / 100.0f;
				float contrastOffset = 0.5f * (1.0f - correctedContrast);
				// The default gamma value of 40 gives 1.0, leaving midtones unchanged.
				float correctedGamma = VideoGamma / 40.0f;
				float[][] colorMatrixElements = {
													new float[] {correctedContrast, 0, 0, 0, 0},
													new float[] {0, correctedContrast, 0, 0, 0},
													new float[] {0, 0, correctedContrast, 0, 0},
													new float[] {0, 0, 0, 1, 0},
													new float[] {correctedBrightness + contrastOffset, correctedBrightness + contrastOffset,
																   correctedBrightness + contrastOffset, 0, 1}
												};
				ColorMatrix colorMatrix = new ColorMatrix(colorMatrixElements);
				using (ImageAttributes attributes = new ImageAttributes())
				{
					attributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Default);
					attributes.SetGamma(correctedGamma);

					// Drawing the frame here instead of in OnPaint keeps it underneath the crop
					// shading and the overlay. Nothing is drawn until a frame has been assigned.
					pEventArgs.Graphics.DrawImage(videoBitmap, new Rectangle(PanelPaddingPixels, PanelPaddingPixels,
						Width - 2 * PanelPaddingPixels, Height - 2 * PanelPaddingPixels),
						0, 0, videoBitmap.Width, videoBitmap.Height, GraphicsUnit.Pixel, attributes);
				}
			}
		}

		/// <summary>
		/// Any click leaves mimic mode and takes keyboard focus so arrow and delete keys reach
		/// PreProcessMessage.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			mimicVideo = false;

			this.Focus();
			Invalidate();
		}


		/// <summary>
		/// The overlay gets the first chance to reset; the crop rectangle is reset only when the
		/// overlay did not handle the double-click and cropping is on.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);

			mimicVideo = false;

			if (imageOverlaySelectionRectangle == null || !imageOverlaySelectionRectangle.OnMouseDoubleClick(e))
			{
				if (CroppingEnabled)
				{
					if (croppingSelectionRectangle != null)
					{
						croppingSelectionRectangle.OnMouseDoubleClick(e);
					}
				}
			}
		}

		/// <summary>
		/// Public wrapper so another control can forward its mouse presses to this panel; the Move
		/// and Up wrappers below do the same.
		/// </summary>
		public void HandleMouseDown(MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			mimicVideo = false;

			// A press that lands on the overlay is not passed on, so overlapping areas favour the
			// overlay; otherwise the crop rectangle takes the press when cropping is on.
			if (imageOverlaySelectionRectangle == null || !imageOverlaySelectionRectangle.OnMouseDown(e))
			{
				if (CroppingEnabled)
				{
					if (croppingSelectionRectangle != null)
					{
						croppingSelectionRectangle.OnMouseDown(e);
					}
				}
			}
		}

		public void HandleMouseMove(MouseEventArgs e)
		{
			OnMouseMove(e);
		}

		/// <summary>
		/// Routing mirrors OnMouseDown, and because the overlay also returns true on hover, its
		/// cursor is not replaced by the crop rectangle's.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (imageOverlaySelectionRectangle == null || !imageOverlaySelectionRectangle.OnMouseMove(e))
			{
				if (CroppingEnabled)
				{
					if (croppingSelectionRectangle != null)
					{
						croppingSelectionRectangle.OnMouseMove(e);
					}
				}
			}

			// Repaints after every move, dragging or not, so handles and cursor feedback stay
			// current.
			Invalidate();
		}

		public void HandleMouseUp(MouseEventArgs e)
		{
			OnMouseUp(e);
		}

		/// <summary>
		/// Both rectangles are released whichever one was dragged, so no drag survives the button
		/// release.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if (imageOverlaySelectionRectangle != null)
			{
				imageOverlaySelectionRectangle.OnMouseUp(e);
			}

			if (CroppingEnabled)
			{
				if (croppingSelectionRectangle != null)
				{
					croppingSelectionRectangle.OnMouseUp(e);
				}
			}
		}

		/// <summary>
		/// Key handling goes to the overlay when it has focus, otherwise to the crop rectangle when
		/// cropping is on and it has focus.
		/// </summary>
		public override bool PreProcessMessage(ref Message msg)
		{
			// Delete and arrow key-downs are reported as handled; other keys go on to the base
			// processing.
			if (msg.Msg == 256)  // Message WM_KEYDOWN
			{
				if (msg.WParam.ToInt32() == (int)Keys.Back || msg.WParam.ToInt32() == (int)Keys.Delete)
				{
					if (imageOverlaySelectionRectangle != null && imageOverlaySelectionRectangle.HasFocus)
					{
						// Delete or Backspace on the focused overlay clears the player's overlay
						// file rather than this panel's, leaving the player to report the change.
						parentVideoPlayer.OverlayFile = "";
						Invalidate();
					}
					else if (CroppingEnabled && croppingSelectionRectangle != null && croppingSelectionRectangle.HasFocus)
					{
						// Delete or Backspace on the focused crop rectangle asks the player to
						// turn cropping off.
						parentVideoPlayer.CroppingEnabled = false;
						Invalidate();
					}
				}
				else if (msg.WParam.ToInt32() == (int)Keys.Left || msg.WParam.ToInt32() == (int)Keys.Right
					|| msg.WParam.ToInt32() == (int)Keys.Up || msg.WParam.ToInt32() == (int)Keys.Down)
				{
					// Each arrow becomes a five-pixel screen-space delta on one axis.
					int xDiff = 0, yDiff = 0;
					if (msg.WParam.ToInt32() == (int)Keys.Left)
					{
						xDiff = -SystemKeyPixelMove;
						yDiff = 0;
					}
					else if (msg.WParam.ToInt32() == (int)Keys.Right)
					{
						xDiff = SystemKeyPixelMove;
						yDiff = 0;
					}
					else if (msg.WParam.ToInt32() == (int)Keys.Up)
					{
						xDiff = 0;
						yDiff = -SystemKeyPixelMove;
					}
					else if (msg.WParam.ToInt32() == (int)Keys.Down)
					{
						xDiff = 0;
						yDiff = SystemKeyPixelMove;
					}

					if (imageOverlaySelectionRectangle != null && imageOverlaySelectionRectangle.HasFocus)
					{
						// The keyboard flag makes UpdateSizeAndPosition move the whole rectangle
						// even with no mouse part selected, still clamped to its bounds.
						imageOverlaySelectionRectangle.UpdateSizeAndPosition(xDiff, yDiff, true);

						Invalidate();
					}
					else if (CroppingEnabled && croppingSelectionRectangle != null && croppingSelectionRectangle.HasFocus)
					{
						croppingSelectionRectangle.UpdateSizeAndPosition(xDiff, yDiff, true);
						// Only crop moves are reported to the player here; overlay moves are not.
						OnCroppingRectangleChanged();

						Invalidate();
					}
				}
				else
				{
					return base.PreProcessMessage (ref msg);
				}

				// Delete and arrow keys are reported as handled even when neither rectangle has
				// focus.
				return true;
			}

			return base.PreProcessMessage (ref msg);
		}

		/// <summary>
		/// The crop shading is drawn first so the overlay always appears above it, and the overlay
		/// is drawn whether or not cropping is on.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// The clip area is the video region inside the padding, which bounds the crop shading
			// bands.
			Rectangle clipRectangle = new Rectangle(PanelPaddingPixels, PanelPaddingPixels,
				Width - 2 * PanelPaddingPixels, Height - 2 * PanelPaddingPixels);

			if (CroppingEnabled && croppingSelectionRectangle != null)
			{
				croppingSelectionRectangle.Draw(clipRectangle, e.Graphics);
			}

			if (imageOverlaySelectionRectangle != null)
			{
				imageOverlaySelectionRectangle.Draw(clipRectangle, e.Graphics);
			}
		}

		/// <summary>
		/// Hiding the panel drops focus from both rectangles, as leaving it does.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible)
				ReleaseFocus();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave (e);

			ReleaseFocus();
		}

		/// <summary>
		/// Clears focus on both rectangles so neither draws handles nor takes keys, then repaints.
		/// </summary>
		private void ReleaseFocus()
		{
			if (croppingSelectionRectangle != null)
				croppingSelectionRectangle.HasFocus = false;

			if (imageOverlaySelectionRectangle != null)
				imageOverlaySelectionRectangle.HasFocus = false;

			Invalidate();
		}

		/// <summary>
		/// The format is chosen by the file name's ending, ignoring case; names ending otherwise
		/// are silently ignored. An overlay must exist.
		/// </summary>
		public void SaveImageOverlay(string fileName)
		{
			if (fileName.EndsWith("png", StringComparison.InvariantCultureIgnoreCase))
			{
				imageOverlaySelectionRectangle.SaveImageToPng(fileName);
			}
			else if (fileName.EndsWith("tga", StringComparison.InvariantCultureIgnoreCase))
			{
				imageOverlaySelectionRectangle.SaveImageToTga(fileName);
			}
		}

		/// <summary>
		/// Trims from the overlay whatever lies left of or above the crop. Example: overlay X 5 and
		/// crop X 20 give an offset of -15, so 15 pixels are trimmed before scaling. Overlays
		/// inside the crop are not trimmed.
		/// </summary>
		public string GenerateOverlayFile(float scale)
		{
			int xOffset = 0;
			int yOffset = 0;

			Point offsetPoint = new Point(ImageOverlayRectangle.X - CroppingRectangle.X, ImageOverlayRectangle.Y - CroppingRectangle.Y);

			if (offsetPoint.X < 0)
				xOffset = -offsetPoint.X;

			if (offsetPoint.Y < 0)
				yOffset = -offsetPoint.Y;
			
			return imageOverlaySelectionRectangle.GenerateOverlayFile(xOffset, yOffset, scale);
		}

		/// <summary>
		/// Sends the current CroppingRectangle in video coordinates, which is the full-frame
		/// original while cropping is off.
		/// </summary>
		public void OnCroppingRectangleChanged()
		{
			Rectangle croppingRectangle = CroppingRectangle;

			parentVideoPlayer.OnCroppingRectangleChanged(croppingRectangle);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// OverlayPanel
			// 
			BackColor = System.Drawing.Color.Transparent;
			ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Disposes designer components and the last assigned frame image, then the control itself;
		/// the overlay is released by Close, not here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}

			if (disposing && videoBitmap != null)
			{
				videoBitmap.Dispose();
				videoBitmap = null;
			}

			base.Dispose( disposing );
		}

	}
}
