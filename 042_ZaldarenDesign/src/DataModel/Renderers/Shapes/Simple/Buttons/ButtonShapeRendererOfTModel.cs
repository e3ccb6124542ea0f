/*
 * Renders a button shape in two ways: as a GDI+ outline path and as pictogram vector data.
 * OnPaintAppearance builds the outline with AddToPath, which gives a pill, a rectangle, a capsule
 * or ellipse, or a rounded rectangle, and then fills, transforms and stores it. AddVectorData
 * picks the pictogram image and colour for the current state adornment, places it relative to the
 * button's text, and converts it into vector data. AddReviewCheck draws a check mark into vector
 * data. QuickStyleToButtonStyle maps quick-style GUIDs to ButtonStyle values through a static
 * dictionary that is built on first use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Attributes;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Utility;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Buttons
{
	/// <summary>
	/// Generic renderer over a button model type; the protected serialization constructor at the
	/// end pairs with the Serializable attribute so instances can be rebuilt from
	/// SerializationInfo.
	/// </summary>
	[Serializable]
	public class ButtonShapeRenderer<TModel> : DrawingShapeRenderer<TModel> where TModel : ButtonShapeRendererModel, new()
	{
		private const int ReviewCheckSize = 16;

		/// <summary>
		/// Static cache behind QuickStyleToButtonStyleDictionary; it stays null until the property
		/// is first read. Because the class is generic, each closed TModel type holds its own copy.
		/// </summary>
		private static Dictionary<Guid, ButtonStyle> quickStyleToButtonStyleDictionary;

		/// <summary>
		/// Reports no handle points; together with HandleContains always returning false and
		/// SetHandlePos doing nothing, this renderer exposes no handles that can be hit or dragged.
		/// </summary>
		public override PointF[] GetHandlePoints(RectangleF r)
		{
			return new PointF[0];
		}

		protected override bool HandleContains(int x, int y)
		{
			return false;
		}

		protected override void SetHandlePos(RectangleF r, PointF p)
		{
		}

		/// <summary>
		/// Chooses the check origin from the shape's line type and direction, then delegates to the
		/// overload below. The default X of -22 puts the check left of the bounds. A thin line on a
		/// shape whose parent is absent or also thin moves it to -8. Right-to-left overrides both
		/// cases; for example, bounds.Right 200 gives X 184, inside the right edge. Y always starts
		/// at 0.
		/// </summary>
		public static void AddReviewCheck(RectangleF bounds, bwVectorData vectorData, ICheckedButtonBase shape)
		{
			PointF point = new PointF(-22f, 0f);
			if (shape.Appearance.LineType == LineType.Thin)
			{
				if (shape.Parent == null || shape.Parent.Appearance.LineType == LineType.Thin)
				{
					point = new PointF(-8f, 0f);
				}
			}
			if (shape.RightToLeft)
			{
				point.X = bounds.Right - 16f;
			}
			ButtonShapeRenderer<TModel>.AddReviewCheck(bounds, vectorData, point, shape);
		}

		/// <summary>
		/// Only bounds.Height is read; origin gives the X and Y directly. The check square is
		/// centred vertically and truncated to int. For example, height 40, checkSize 16 and
		/// origin.Y 0 give a top of (40 - 16) / 2 = 12.
		/// </summary>
		public static void AddReviewCheck(RectangleF bounds, bwVectorData vectorData, PointF origin, IShape targetShape, int checkSize = 16)
		{
			RectangleF checkBounds = new System.Drawing.Rectangle((int)origin.X, (int)(origin.Y + (bounds.Height - (float)checkSize) / 2f), checkSize, checkSize);
			using (GraphicsPath checkMark = CheckBoxShapeRenderer.GetCheckMark(checkBounds, checkSize))
			{
				// Opens a new shape in the vector data; the fill and line style set below apply to
				// the check path and are closed by EndFill and ClearLineStyle after DrawPath.
				vectorData.CreateShape(true, 1f);
				Color lineColor = Color.FromArgb(111, 188, 103);
				// When the UpdatedThemeEditor feature is on, the check gets a white stroke and a
				// solid fill taken from the master slide's Correct colour. Otherwise it gets a
				// fixed RGB stroke and a linear gradient overlay that covers checkBounds.
				if (Features.UpdatedThemeEditor.IsAvailable())
				{
					lineColor = System.Drawing.Color.White;
					vectorData.StartSolidFill(targetShape.Slide.MasterSlide.GetColorsCore().Correct);
				}
				else
				{
					GradientOverlay.SetLinearOverlayFill(vectorData, checkBounds, checkBounds, System.Drawing.Color.FromArgb(125, 200, 115), 1f, 1.5f, false, 0, 0f, BlendMode.Multiply, GradientStyle.SoftLight, false);
				}
				vectorData.SetLineStyle(1, lineColor, eLineCapType.square, eLineJoinType.bevel, eLineScaleMode.none);
				vectorData.DrawPath(checkMark.GetBounds(), checkMark.PathData.Points, checkMark.PathData.Types);
				vectorData.EndFill();
				vectorData.ClearLineStyle();
			}
		}

		/// <summary>
		/// Overwrites pictogramColor only when the named state's shape is a button that defines its
		/// own pictogram colour; in any other case the caller's colour is left unchanged.
		/// </summary>
		private void SetPictogramColorFromShapeState(IShapeStates shapeStates, string shapeStateName, ref ThemeColor pictogramColor)
		{
			if (shapeStates.GetState(shapeStateName).ShapeOnState is IButtonShape buttonShape && buttonShape.IsPictogramColorDefined)
			{
				pictogramColor = buttonShape.PictogramColor;
			}
		}

		/// <summary>
		/// Unlike the colour helper, this overwrites the pictogram whenever the state's shape is a
		/// button, whatever pictogram that button holds.
		/// </summary>
		private void SetPictogramFromShapeState(IShapeStates shapeStates, string shapeStateName, ref Pictogram pictogram)
		{
			if (shapeStates.GetState(shapeStateName).ShapeOnState is IButtonShape buttonShape)
			{
				pictogram = buttonShape.Pictogram;
			}
		}

		/// <summary>
		/// Starts from the button's own colour and applies each adornment flag that is set, in a
		/// fixed order: Selected, Visited, Hover, Down, Drag Over, Drop Correct, Drop Incorrect,
		/// Disabled. A later state overwrites an earlier one. For example, Selected plus MouseOver,
		/// with colours defined in both states, yields the Hover colour. Disabled, checked last,
		/// wins over all the others.
		/// </summary>
		private Color GetPictogramColorFromAdornment(IButtonShape buttonShape, ShapeStateAdornment adornment, DrawingTheme drawingTheme)
		{
			IShapeStates shapeStates = buttonShape.States;
			// When the button lives on a state slide, the state list is read from the shape on the
			// main slide, so every state's values come from one place.
			if (buttonShape.Slide is IShapeStateInfo shapeStateInfo)
			{
				shapeStates = shapeStateInfo.ShapeOnSlide.States;
			}
			ThemeColor pictogramColor = buttonShape.PictogramColor;
			if ((adornment & ShapeStateAdornment.Selected) > ShapeStateAdornment.Default)
			{
				SetPictogramColorFromShapeState(shapeStates, "Selected", ref pictogramColor);
			}
			if ((adornment & ShapeStateAdornment.Visited) > ShapeStateAdornment.Default)
			{
				SetPictogramColorFromShapeState(shapeStates, "Visited", ref pictogramColor);
			}
			if ((adornment & ShapeStateAdornment.MouseOver) > ShapeStateAdornment.Default)
			{
				SetPictogramColorFromShapeState(shapeStates, "Hover", ref pictogramColor);
			}
			if ((adornment & ShapeStateAdornment.MouseDown) > ShapeStateAdornment.Default)
			{
				SetPictogramColorFromShapeState(shapeStates, "Down", ref pictogramColor);
			}
			if ((adornment & ShapeStateAdornment.DragOver) > ShapeStateAdornment.Default)
			{
				SetPictogramColorFromShapeState(shapeStates, "Drag Over", ref pictogramColor);
			}
			if ((adornment & ShapeStateAdornment.DropCorrect) > ShapeStateAdornment.Default)
			{
				SetPictogramColorFromShapeState(shapeStates, "Drop Correct", ref pictogramColor);
			}
			if ((adornment & ShapeStateAdornment.DropIncorrect) > ShapeStateAdornment.Default)
			{
				SetPictogramColorFromShapeState(shapeStates, "Drop Incorrect", ref pictogramColor);
			}
			if ((adornment & ShapeStateAdornment.Disabled) > ShapeStateAdornment.Default)
			{
				SetPictogramColorFromShapeState(shapeStates, "Disabled", ref pictogramColor);
			}
			// The ThemeColor is resolved against the stage object's drawing theme only after all
			// states have been applied.
			return pictogramColor.ToColor(drawingTheme);
		}

		/// <summary>
		/// Resolves the pictogram with the same state order and the same later-wins rule as
		/// GetPictogramColorFromAdornment.
		/// </summary>
		private Pictogram GetPictogramFromAdornment(IButtonShape buttonShape, ShapeStateAdornment adornment)
		{
			IShapeStates shapeStates = buttonShape.States;
			if (buttonShape.Slide is IShapeStateInfo shapeStateInfo)
			{
				shapeStates = shapeStateInfo.ShapeOnSlide.States;
			}
			Pictogram pictogram = buttonShape.Pictogram;
			if ((adornment & ShapeStateAdornment.Selected) > ShapeStateAdornment.Default)
			{
				SetPictogramFromShapeState(shapeStates, "Selected", ref pictogram);
			}
			if ((adornment & ShapeStateAdornment.Visited) > ShapeStateAdornment.Default)
			{
				SetPictogramFromShapeState(shapeStates, "Visited", ref pictogram);
			}
			if ((adornment & ShapeStateAdornment.MouseOver) > ShapeStateAdornment.Default)
			{
				SetPictogramFromShapeState(shapeStates, "Hover", ref pictogram);
			}
			if ((adornment & ShapeStateAdornment.MouseDown) > ShapeStateAdornment.Default)
			{
				SetPictogramFromShapeState(shapeStates, "Down", ref pictogram);
			}
			if ((adornment & ShapeStateAdornment.DragOver) > ShapeStateAdornment.Default)
			{
				SetPictogramFromShapeState(shapeStates, "Drag Over", ref pictogram);
			}
			if ((adornment & ShapeStateAdornment.DropCorrect) > ShapeStateAdornment.Default)
			{
				SetPictogramFromShapeState(shapeStates, "Drop Correct", ref pictogram);
			}
			if ((adornment & ShapeStateAdornment.DropIncorrect) > ShapeStateAdornment.Default)
			{
				SetPictogramFromShapeState(shapeStates, "Drop Incorrect", ref pictogram);
			}
			if ((adornment & ShapeStateAdornment.Disabled) > ShapeStateAdornment.Default)
			{
				SetPictogramFromShapeState(shapeStates, "Disabled", ref pictogram);
			}
			return pictogram;
		}

		/// <summary>
		/// Lets the base add its vector data first, then draws the pictogram on top. The shape is
		/// looked up with Highlight added to the paint state. When rendering to a metafile state
		/// with a non-default adornment, a state shape is replaced by the shape its owning shape
		/// gives for that adornment. e.UserData can supply a different button for text and margins,
		/// while buttonShape still supplies the pictogram, alignment and metrics.
		/// </summary>
		public override void AddVectorData(VectorDataArgs e)
		{
			base.AddVectorData(e);
			IButtonShape buttonShape = GetShapeFromPaintState(e.PaintState | PaintState.Highlight) as IButtonShape;
			if (e.MetafileState != null && buttonShape.IsStateShape && e.Adornment != ShapeStateAdornment.Default)
			{
				buttonShape = ((IShapeState)buttonShape.Slide).Shape.GetShapeFromAdornment(e.Adornment) as IButtonShape;
			}
			IButtonShape textShape = buttonShape;
			if (e.UserData is IButtonShape)
			{
				textShape = (IButtonShape)e.UserData;
			}
			// Gated on the button's own pictogram, so a pictogram set only on a state is not drawn
			// when the base pictogram is None.
			if (buttonShape != null && buttonShape.Pictogram != Pictogram.None)
			{
				// Holds the shape's PictogramLock for the whole resolve, load and convert
				// sequence, so two renders of this shape that use the same lock do not overlap.
				lock (buttonShape.PictogramLock)
				{
					Pictogram pictogramFromAdornment = GetPictogramFromAdornment(buttonShape, e.Adornment);
					// Requests the image with forceReload and disposes it in the finally block
					// below after every use. A null image skips drawing entirely.
					Image pictogram = UI.Pictograms.GetPictogram(pictogramFromAdornment, forceReload: true);
					if (pictogram != null)
					{
						DrawingTheme drawingTheme = ((bwDisplayObject)e.StageObject).DrawingTheme;
						Color pictogramColorFromAdornment = GetPictogramColorFromAdornment(buttonShape, e.Adornment, drawingTheme);
						try
						{
							RectangleF contentBounds = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(e.Bounds);
							// The default position is 12 units inside the left edge; the alignment
							// branches below overwrite it where they apply.
							float pictogramLeft = contentBounds.Left + 12f;
							// Text is chosen in priority order: e.Text if it is non-empty, then
							// the display text for the publish language when AiCourseTranslation
							// is available, otherwise the plain display text. The chosen text
							// feeds both the pictogram metrics and the natural width.
							string text = ((!string.IsNullOrEmpty(e.Text)) ? e.Text : ((!Features.AiCourseTranslation.IsAvailable(false)) ? textShape.GetDisplayText(drawingTheme) : textShape.GetDisplayTextForLanguage(e.Service.PublishSettings.Language, drawingTheme)));
							IPictogramMetrics pictogramMetrics = buttonShape.GetPictogramMetrics(text);
							int pictogramSize = pictogramMetrics.PictogramSize;
							PictogramAlign pictogramAlign = buttonShape.PictogramAlign;
							HorizontalAlignment contentAlignment = pictogramMetrics.ContentAlignment;
							IMargins textMargins = textShape.GetTextMargins();
							// A centred icon is centred on its own when there is no plain
							// text or the text is hidden; otherwise the Center bit falls
							// through to the Right/LeftBeforeText/RightAfterText checks.
							if ((pictogramAlign & PictogramAlign.Center) > PictogramAlign.Left && (string.IsNullOrEmpty(textShape.PlainText) || textShape.HideText))
							{
								// For example, a content width of 100 and a pictogram size of 20
								// put the icon at Left + 40.
								pictogramLeft = contentBounds.Left + (contentBounds.Width - (float)pictogramSize) / 2f;
							}
							else if (pictogramAlign == PictogramAlign.Right)
							{
								// Flush right with the same 12-unit gap; for example, Right 200
								// and size 20 give 168.
								pictogramLeft = contentBounds.Right - (float)(pictogramSize + 12);
							}
							else if (pictogramAlign == PictogramAlign.LeftBeforeText)
							{
								// Places the icon before the text so that icon, 12-unit gap and
								// text form one group. Horizontal text centres the group but
								// clamps it to Left + 12. For example, Left 0, width 200, natural
								// width 100 and size 20 give max((200 - 132) / 2, 12) = 34. A
								// natural width of 190 gives -11, which is clamped to 12.
								int naturalWidth = textShape.GetNaturalWidth(text);
								if (textShape.TextDirection == TextDirection.Horizontal)
								{
									pictogramLeft = Math.Max(contentBounds.Left + (contentBounds.Width - (float)(naturalWidth + 12 + pictogramSize)) / 2f, contentBounds.Left + 12f);
								}
								else if (textShape.TextDirection == TextDirection.Vertical)
								{
									// Vertical text with VerticalAlign 0 keeps the default Left +
									// 12. Top pushes the group against the right edge, without
									// halving the spare width. Any other value centres the group,
									// clamped as above.
									if (textShape.VerticalAlign != 0)
									{
										pictogramLeft = ((textShape.VerticalAlign == VerticalAlign.Top) ? Math.Max(contentBounds.Left + (contentBounds.Width - (float)(naturalWidth + 12 + pictogramSize)), contentBounds.Left + 12f) : Math.Max(contentBounds.Left + (contentBounds.Width - (float)(naturalWidth + 12 + pictogramSize)) / 2f, contentBounds.Left + 12f));
									}
								}
								else if (textShape.TextDirection == TextDirection.Vertical270 && textShape.VerticalAlign != VerticalAlign.Top)
								{
									// Vertical270 with Top keeps the default Left + 12. A nonzero
									// VerticalAlign centres the group, and 0 pushes it against the
									// right edge; both are clamped to Left + 12.
									pictogramLeft = ((textShape.VerticalAlign != 0) ? Math.Max(contentBounds.Left + (contentBounds.Width - (float)(naturalWidth + 12 + pictogramSize)) / 2f, contentBounds.Left + 12f) : Math.Max(contentBounds.Left + (contentBounds.Width - (float)(naturalWidth + 12 + pictogramSize)), contentBounds.Left + 12f));
								}
								// Right-aligned content overrides all of the above: the icon sits
								// 12 units before the text, which ends at the right text margin.
								// Because contentBounds itself is deflated, the vertical centring
								// later also uses the margin-reduced box.
								if (contentAlignment == HorizontalAlignment.Right)
								{
									contentBounds = textMargins.Deflate(contentBounds);
									pictogramLeft = contentBounds.Right - (float)naturalWidth - 12f - (float)pictogramSize;
								}
							}
							else if (pictogramAlign == PictogramAlign.RightAfterText)
							{
								// Places the icon after the text, mirroring LeftBeforeText, and
								// caps it at Right - (size + 12). With the same numbers as before,
								// 200 - 34 - 20 = 146 and min(146, 168) = 146, which is the group
								// start 34 plus text 100 plus gap 12.
								int naturalWidth = textShape.GetNaturalWidth(text);
								if (textShape.TextDirection == TextDirection.Horizontal)
								{
									pictogramLeft = Math.Min(contentBounds.Right - (contentBounds.Width - (float)(naturalWidth + 12 + pictogramSize)) / 2f - (float)pictogramSize, contentBounds.Right - (float)(pictogramSize + 12));
								}
								else if (textShape.TextDirection == TextDirection.Vertical)
								{
									// Vertical Top places the icon flush right. A nonzero value
									// centres the group. VerticalAlign 0 reduces to Left +
									// naturalWidth + 12, placing the icon right after left-aligned
									// text. Every case is capped at Right - (size + 12).
									if (textShape.VerticalAlign == VerticalAlign.Top)
									{
										pictogramLeft = contentBounds.Right - (float)(pictogramSize + 12);
									}
									else
									{
										pictogramLeft = ((textShape.VerticalAlign != 0) ? Math.Min(contentBounds.Right - (contentBounds.Width - (float)(naturalWidth + 12 + pictogramSize)) / 2f - (float)pictogramSize, contentBounds.Right - (float)(pictogramSize + 12)) : Math.Min(contentBounds.Right - (contentBounds.Width - (float)(naturalWidth + 12 + pictogramSize)) - (float)pictogramSize, contentBounds.Right - (float)(pictogramSize + 12)));
									}
								}
								else if (textShape.TextDirection == TextDirection.Vertical270)
								{
									// Vertical270 Top uses the after-left-aligned-text formula. A
									// nonzero value centres the group, and 0 places the icon flush
									// right.
									if (textShape.VerticalAlign == VerticalAlign.Top)
									{
										pictogramLeft = Math.Min(contentBounds.Right - (contentBounds.Width - (float)(naturalWidth + 12 + pictogramSize)) - (float)pictogramSize, contentBounds.Right - (float)(pictogramSize + 12));
									}
									else
									{
										pictogramLeft = ((textShape.VerticalAlign != 0) ? Math.Min(contentBounds.Right - (contentBounds.Width - (float)(naturalWidth + 12 + pictogramSize)) / 2f - (float)pictogramSize, contentBounds.Right - (float)(pictogramSize + 12)) : (contentBounds.Right - (float)(pictogramSize + 12)));
									}
								}
								// Left-aligned content overrides the branches above: the icon sits
								// 12 units past the text's natural width, measured from the left
								// text margin, and the deflated box is also used for vertical
								// centring.
								if (contentAlignment == HorizontalAlignment.Left)
								{
									contentBounds = textMargins.Deflate(contentBounds);
									pictogramLeft = contentBounds.Left + (float)naturalWidth + 12f;
								}
							}
							GraphicsUnit pageUnit = GraphicsUnit.Pixel;
							// Reads the image's own bounds in pixels; these bounds are the source
							// rectangle for both the fit and the conversion.
							RectangleF boundsSource = pictogram.GetBounds(ref pageUnit);
							// Builds a size-by-size square at the truncated left position, centred
							// vertically in contentBounds, then shrinks the image to fit it. For
							// example, Top 0, height 40 and size 20 give a Y of 10.
							RectangleF rectFDest = Zaldaren.Drawing.DrawingHelper.ShrinkImageToFit(new System.Drawing.Rectangle((int)pictogramLeft, (int)(contentBounds.Top + (contentBounds.Height - (float)pictogramSize) / 2f), pictogramSize, pictogramSize), boundsSource, pictogram);
							e.VectorData.CreateShape(false, 1f);
							float rotation = 0f;
							// Rotation comes from the pictogram's attribute and stays 0 when the
							// pictogram has none.
							PictogramAttribute pictogramAttribute = PictogramAttribute.GetPictogram(pictogramFromAdornment);
							if (pictogramAttribute != null)
							{
								rotation = pictogramAttribute.Rotation;
							}
							// The image is passed as a Metafile and tinted with the adornment
							// colour while being written into the shape created just above.
							new ConvertPictogramToVectorData(e.VectorData, pictogram as Metafile, rectFDest, boundsSource, rotation, pictogramColorFromAdornment).Convert();
							// The text-shadow setting also adds a shadow with fixed parameters to
							// the pictogram shape.
							if (buttonShape.TextShadow)
							{
								e.VectorData.CreateShapeShadow(3f, 45f, 0, 30, 2, 2, 1, 1, false, 1f);
							}
						}
						finally
						{
							pictogram.Dispose();
						}
					}
				}
			}
		}

		/// <summary>
		/// The path is built in normalized bounds and filled and outlined there. It is transformed
		/// to e.Bounds only afterwards, so the stored path carries the transform while the fill and
		/// outline drawing uses the untransformed geometry.
		/// </summary>
		public override void OnPaintAppearance(PaintLayerEventArgs e)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			RectangleF bounds = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(e.Bounds);
			AddToPath(graphicsPath, bounds);
			FillAndOutlinePath(e, graphicsPath, bounds);
			TransformPath(graphicsPath, e.Bounds);
			SetPath(graphicsPath);
		}

		/// <summary>
		/// Adds nothing when the normalized width or height is zero or negative. Pill buttons
		/// return early with their own closed outline; every other case ends at CloseAllFigures
		/// below.
		/// </summary>
		public override void AddToPath(GraphicsPath path, RectangleF bounds)
		{
			RectangleF normalizedBounds = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
			if (!(normalizedBounds.Width <= 0f) && !(normalizedBounds.Height <= 0f))
			{
				IButtonShape buttonShape = Shape as IButtonShape;
				if (buttonShape.IsPill)
				{
					// Pill ends are half-ellipses 36 units wide, or narrower on a smaller shape,
					// spanning the full height. For example, a 100 by 30 shape gets arcs at Left
					// and at Right - 36, each 36 by 30, joined by straight top and bottom edges
					// when the figure is closed.
					float pillWidth = Math.Min(36f, normalizedBounds.Width);
					if (pillWidth <= 0f)
					{
						path.AddRectangle(normalizedBounds);
						return;
					}
					path.AddArc(normalizedBounds.Left, normalizedBounds.Top, pillWidth, normalizedBounds.Height, 90f, 180f);
					path.AddArc(normalizedBounds.Right - pillWidth, normalizedBounds.Top, pillWidth, normalizedBounds.Height, 270f, 180f);
					path.CloseAllFigures();
					return;
				}
				// The corner radius scales with the renderer's Scale. A radius of near zero,
				// within 1E-05, or an IsRect button gives a plain rectangle.
				float cornerRadius = 5f * Scale;
				if (FloatingPointHelper.Equal(cornerRadius, 0.0, 1E-05) || buttonShape.IsRect)
				{
					path.AddRectangle(normalizedBounds);
				}
				else if (cornerRadius >= Math.Min(normalizedBounds.Width, normalizedBounds.Height) / 2f)
				{
					if (normalizedBounds.Width > normalizedBounds.Height)
					{
						float height = normalizedBounds.Height;
						SizeF arcSize = new SizeF(height, height);
						RectangleF arcRect = new RectangleF(normalizedBounds.Location, arcSize);
						path.AddArc(arcRect, 90f, 180f);
						arcRect.X = normalizedBounds.Right - height;
						path.AddArc(arcRect, 270f, 180f);
					}
					else if (normalizedBounds.Width < normalizedBounds.Height)
					{
						float width = normalizedBounds.Width;
						SizeF arcSize = new SizeF(width, width);
						RectangleF arcRect = new RectangleF(normalizedBounds.Location, arcSize);
						path.AddArc(arcRect, 180f, 180f);
						arcRect.Y = normalizedBounds.Bottom - width;
						path.AddArc(arcRect, 0f, 180f);
					}
					else
					{
						path.AddEllipse(normalizedBounds);
					}
				}
				else
				{
					// Corner arcs are 2r square. The right and bottom arc boxes are shifted one
					// extra unit inward. For example, bounds 0,0,100,40 with r 5 give right = 89
					// and bottom = 29, so the arcs end at 99 and 39. The arcs run from top-right
					// clockwise.
					float arcWidth = cornerRadius * 2f;
					float arcHeight = cornerRadius * 2f;
					float left = normalizedBounds.Left;
					float right = normalizedBounds.Left + (normalizedBounds.Width - (arcWidth + 1f));
					float top = normalizedBounds.Top;
					float bottom = normalizedBounds.Top + (normalizedBounds.Height - (arcHeight + 1f));
					path.AddArc(right, top, arcWidth, arcHeight, 270f, 90f);
					path.AddArc(right, bottom, arcWidth, arcHeight, 360f, 90f);
					path.AddArc(left, bottom, arcWidth, arcHeight, 90f, 90f);
					path.AddArc(left, top, arcWidth, arcHeight, 180f, 90f);
				}
				// Closes the capsule, ellipse, rectangle or rounded-rectangle figure, so the gaps
				// between arcs become straight edges.
				path.CloseAllFigures();
			}
		}

		/// <summary>
		/// Builds the dictionary on first access and returns the same instance afterwards.
		/// </summary>
		private static Dictionary<Guid, ButtonStyle> QuickStyleToButtonStyleDictionary
		{
			get
			{
				return quickStyleToButtonStyleDictionary ?? (quickStyleToButtonStyleDictionary = CreateQuickStyleToButtonStyleDictionary());
			}
		}

		/// <summary>
		/// Maps every Dark1, Light1, Accent1 to Accent6 and Custom1 variant of a quick-style family
		/// to that family's single ButtonStyle: 12 families of 9 entries, 108 in all. Index
		/// initializers assign through the setter, so a repeated GUID would overwrite the earlier
		/// entry instead of throwing.
		/// </summary>
		private static Dictionary<Guid, ButtonStyle> CreateQuickStyleToButtonStyleDictionary()
		{
			return new Dictionary<Guid, ButtonStyle>
			{
				[QuickStyles.ButtonFlatDark1] = ButtonStyle.Flat,
				[QuickStyles.ButtonFlatLight1] = ButtonStyle.Flat,
				[QuickStyles.ButtonFlatAccent1] = ButtonStyle.Flat,
				[QuickStyles.ButtonFlatAccent2] = ButtonStyle.Flat,
				[QuickStyles.ButtonFlatAccent3] = ButtonStyle.Flat,
				[QuickStyles.ButtonFlatAccent4] = ButtonStyle.Flat,
				[QuickStyles.ButtonFlatAccent5] = ButtonStyle.Flat,
				[QuickStyles.ButtonFlatAccent6] = ButtonStyle.Flat,
				[QuickStyles.ButtonFlatCustom1] = ButtonStyle.Flat,
				[QuickStyles.ButtonStyle1Dark1] = ButtonStyle.Style1,
				[QuickStyles.ButtonStyle1Light1] = ButtonStyle.Style1,
				[QuickStyles.ButtonStyle1Accent1] = ButtonStyle.Style1,
				[QuickStyles.ButtonStyle1Accent2] = ButtonStyle.Style1,
				[QuickStyles.ButtonStyle1Accent3] = ButtonStyle.Style1,
				[QuickStyles.ButtonStyle1Accent4] = ButtonStyle.Style1,
				[QuickStyles.ButtonStyle1Accent5] = ButtonStyle.Style1,
				[QuickStyles.ButtonStyle1Accent6] = ButtonStyle.Style1,
				[QuickStyles.ButtonStyle1Custom1] = ButtonStyle.Style1,
				[QuickStyles.ButtonStyle2Dark1] = ButtonStyle.Style2,
				[QuickStyles.ButtonStyle2Light1] = ButtonStyle.Style2,
				[QuickStyles.ButtonStyle2Accent1] = ButtonStyle.Style2,
				[QuickStyles.ButtonStyle2Accent2] = ButtonStyle.Style2,
				[QuickStyles.ButtonStyle2Accent3] = ButtonStyle.Style2,
				[QuickStyles.ButtonStyle2Accent4] = ButtonStyle.Style2,
				[QuickStyles.ButtonStyle2Accent5] = ButtonStyle.Style2,
				[QuickStyles.ButtonStyle2Accent6] = ButtonStyle.Style2,
				[QuickStyles.ButtonStyle2Custom1] = ButtonStyle.Style2,
				[QuickStyles.ButtonStyle3Dark1] = ButtonStyle.Style3,
				[QuickStyles.ButtonStyle3Light1] = ButtonStyle.Style3,
				[QuickStyles.ButtonStyle3Accent1] = ButtonStyle.Style3,
				[QuickStyles.ButtonStyle3Accent2] = ButtonStyle.Style3,
				[QuickStyles.ButtonStyle3Accent3] = ButtonStyle.Style3,
				[QuickStyles.ButtonStyle3Accent4] = ButtonStyle.Style3,
				[QuickStyles.ButtonStyle3Accent5] = ButtonStyle.Style3,
				[QuickStyles.ButtonStyle3Accent6] = ButtonStyle.Style3,
				[QuickStyles.ButtonStyle3Custom1] = ButtonStyle.Style3,
				[QuickStyles.PillFlatDark1] = ButtonStyle.PillFlat,
				[QuickStyles.PillFlatLight1] = ButtonStyle.PillFlat,
				[QuickStyles.PillFlatAccent1] = ButtonStyle.PillFlat,
				[QuickStyles.PillFlatAccent2] = ButtonStyle.PillFlat,
				[QuickStyles.PillFlatAccent3] = ButtonStyle.PillFlat,
				[QuickStyles.PillFlatAccent4] = ButtonStyle.PillFlat,
				[QuickStyles.PillFlatAccent5] = ButtonStyle.PillFlat,
				[QuickStyles.PillFlatAccent6] = ButtonStyle.PillFlat,
				[QuickStyles.PillFlatCustom1] = ButtonStyle.PillFlat,
				[QuickStyles.PillStyle1Dark1] = ButtonStyle.PillStyle1,
				[QuickStyles.PillStyle1Light1] = ButtonStyle.PillStyle1,
				[QuickStyles.PillStyle1Accent1] = ButtonStyle.PillStyle1,
				[QuickStyles.PillStyle1Accent2] = ButtonStyle.PillStyle1,
				[QuickStyles.PillStyle1Accent3] = ButtonStyle.PillStyle1,
				[QuickStyles.PillStyle1Accent4] = ButtonStyle.PillStyle1,
				[QuickStyles.PillStyle1Accent5] = ButtonStyle.PillStyle1,
				[QuickStyles.PillStyle1Accent6] = ButtonStyle.PillStyle1,
				[QuickStyles.PillStyle1Custom1] = ButtonStyle.PillStyle1,
				[QuickStyles.PillStyle2Dark1] = ButtonStyle.PillStyle2,
				[QuickStyles.PillStyle2Light1] = ButtonStyle.PillStyle2,
				[QuickStyles.PillStyle2Accent1] = ButtonStyle.PillStyle2,
				[QuickStyles.PillStyle2Accent2] = ButtonStyle.PillStyle2,
				[QuickStyles.PillStyle2Accent3] = ButtonStyle.PillStyle2,
				[QuickStyles.PillStyle2Accent4] = ButtonStyle.PillStyle2,
				[QuickStyles.PillStyle2Accent5] = ButtonStyle.PillStyle2,
				[QuickStyles.PillStyle2Accent6] = ButtonStyle.PillStyle2,
				[QuickStyles.PillStyle2Custom1] = ButtonStyle.PillStyle2,
				[QuickStyles.PillStyle3Dark1] = ButtonStyle.PillStyle3,
				[QuickStyles.PillStyle3Light1] = ButtonStyle.PillStyle3,
				[QuickStyles.PillStyle3Accent1] = ButtonStyle.PillStyle3,
				[QuickStyles.PillStyle3Accent2] = ButtonStyle.PillStyle3,
				[QuickStyles.PillStyle3Accent3] = ButtonStyle.PillStyle3,
				[QuickStyles.PillStyle3Accent4] = ButtonStyle.PillStyle3,
				[QuickStyles.PillStyle3Accent5] = ButtonStyle.PillStyle3,
				[QuickStyles.PillStyle3Accent6] = ButtonStyle.PillStyle3,
				[QuickStyles.PillStyle3Custom1] = ButtonStyle.PillStyle3,
				[QuickStyles.RectFlatDark1] = ButtonStyle.RectFlat,
				[QuickStyles.RectFlatLight1] = ButtonStyle.RectFlat,
				[QuickStyles.RectFlatAccent1] = ButtonStyle.RectFlat,
				[QuickStyles.RectFlatAccent2] = ButtonStyle.RectFlat,
				[QuickStyles.RectFlatAccent3] = ButtonStyle.RectFlat,
				[QuickStyles.RectFlatAccent4] = ButtonStyle.RectFlat,
				[QuickStyles.RectFlatAccent5] = ButtonStyle.RectFlat,
				[QuickStyles.RectFlatAccent6] = ButtonStyle.RectFlat,
				[QuickStyles.RectFlatCustom1] = ButtonStyle.RectFlat,
				[QuickStyles.RectStyle1Dark1] = ButtonStyle.RectStyle1,
				[QuickStyles.RectStyle1Light1] = ButtonStyle.RectStyle1,
				[QuickStyles.RectStyle1Accent1] = ButtonStyle.RectStyle1,
				[QuickStyles.RectStyle1Accent2] = ButtonStyle.RectStyle1,
				[QuickStyles.RectStyle1Accent3] = ButtonStyle.RectStyle1,
				[QuickStyles.RectStyle1Accent4] = ButtonStyle.RectStyle1,
				[QuickStyles.RectStyle1Accent5] = ButtonStyle.RectStyle1,
				[QuickStyles.RectStyle1Accent6] = ButtonStyle.RectStyle1,
				[QuickStyles.RectStyle1Custom1] = ButtonStyle.RectStyle1,
				[QuickStyles.RectStyle2Dark1] = ButtonStyle.RectStyle2,
				[QuickStyles.RectStyle2Light1] = ButtonStyle.RectStyle2,
				[QuickStyles.RectStyle2Accent1] = ButtonStyle.RectStyle2,
				[QuickStyles.RectStyle2Accent2] = ButtonStyle.RectStyle2,
				[QuickStyles.RectStyle2Accent3] = ButtonStyle.RectStyle2,
				[QuickStyles.RectStyle2Accent4] = ButtonStyle.RectStyle2,
				[QuickStyles.RectStyle2Accent5] = ButtonStyle.RectStyle2,
				[QuickStyles.RectStyle2Accent6] = ButtonStyle.RectStyle2,
				[QuickStyles.RectStyle2Custom1] = ButtonStyle.RectStyle2,
				[QuickStyles.RectStyle3Dark1] = ButtonStyle.RectStyle3,
				[QuickStyles.RectStyle3Light1] = ButtonStyle.RectStyle3,
				[QuickStyles.RectStyle3Accent1] = ButtonStyle.RectStyle3,
				[QuickStyles.RectStyle3Accent2] = ButtonStyle.RectStyle3,
				[QuickStyles.RectStyle3Accent3] = ButtonStyle.RectStyle3,
				[QuickStyles.RectStyle3Accent4] = ButtonStyle.RectStyle3,
				[QuickStyles.RectStyle3Accent5] = ButtonStyle.RectStyle3,
				[QuickStyles.RectStyle3Accent6] = ButtonStyle.RectStyle3,
				[QuickStyles.RectStyle3Custom1] = ButtonStyle.RectStyle3
			};
		}

		/// <summary>
		/// Looks the style up by its Guid; any GUID not in the table falls back to
		/// ButtonStyle.Flat.
		/// </summary>
		public static ButtonStyle QuickStyleToButtonStyle(IQuickStyle quickStyle)
		{
			if (QuickStyleToButtonStyleDictionary.TryGetValue(quickStyle.Guid, out ButtonStyle buttonStyle))
			{
				return buttonStyle;
			}
			return ButtonStyle.Flat;
		}

		/// <summary>
		/// Passes the shape and model straight to the base renderer; this class keeps no
		/// per-instance state of its own.
		/// </summary>
		public ButtonShapeRenderer(IShape shape, TModel model)
			: base(shape, model)
		{
		}

		/// <summary>
		/// Rebuilds the renderer from serialized data through the base constructor.
		/// </summary>
		protected ButtonShapeRenderer(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
