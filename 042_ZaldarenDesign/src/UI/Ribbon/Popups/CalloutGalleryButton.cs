/*
 * A large gallery button that previews one of four callout shapes (rectangle, rounded rectangle,
 * oval or cloud), with or without a pointer, filled with the current project's default callout
 * appearance. DrawContent picks the shape by the index given at construction, and each shape
 * method builds a GraphicsPath and passes it to DrawCallout; the cloud repeats the same steps
 * inline. When the appearance shows a shadow, a blurred shadow bitmap is rendered from the path,
 * kept in a field for that shape and drawn offset and resized beneath the fill on each paint. When
 * no project is current, nothing is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Design.Commands;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Imaging.Filters;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
	public sealed class CalloutGalleryButton : RibbonGalleryButton
	{
		private readonly ShapeButtonAction _action;
		/// <summary>
		/// Selects the shape in DrawContent: 0 is the rectangle, 1 the rounded rectangle, 2 the
		/// oval, and any other value the cloud.
		/// </summary>
		private readonly int _index;

		public CalloutGalleryButton(ICommand command, int index, bool showVertex, ShapeButtonAction action) : base(command)
		{
			_action = action;
			_index = index;
			_showvertex = showVertex;
			InitializeComponent();
		}

        private void InitializeComponent() => ShowText = false;

		public ShapeButtonAction Action => _action;
		protected override void DrawBackground(RenderingContext context)
		{
			if (base.ParentItem is RibbonGallery)
			{
				this.GetHighlightInformation(out var x, out var angle);
				this.DrawHighlight(context, base.Bounds, x, angle);
				return;
			}
			base.DrawBackground(context);
		}

		/// <summary>
		/// When true, the shape gets a pointer; the constructor always replaces the initial value.
		/// </summary>
		private readonly bool _showvertex = true;

		/// <summary>
		/// Null when no project is current, which makes each Draw*Callout method draw nothing;
		/// otherwise the project's default callout appearance, or the quick style loaded under the
		/// CalloutColoredFillAccent1 key when the project has none.
		/// </summary>
		private IAppearance DefaultAppearance
		{
			get
			{
				if (ProjectProvider.Current == null)
					return null;
				return ProjectProvider.Current.GetDefaultShapeAppearance("Callout") ?? QuickStyles.Load()[QuickStyles.CalloutColoredFillAccent1];
			}
		}
		/// <summary>
		/// Padding is subtracted from 179x159, so with a padding of 2 on each side this returns
		/// 175x155.
		/// </summary>
		protected override Size MeasureCore(RenderingContext context) => new Size(179 - this.Padding.Horizontal, 159 - this.Padding.Vertical);
		protected override Size MeasureContent() => new Size(175, 150);

		/// <summary>
		/// Blur radius handed to GaussianBlur, and also the margin by which the shadow bitmap
		/// reaches past the shape's rectangle on the left and top.
		/// </summary>
		const int blur = 10;

		/// <summary>
		/// Shadow bitmaps for each shape, built only while the field is null, so later paints reuse
		/// the first one built.
		/// </summary>
		Bitmap rectangleshadowbitmap;
		Bitmap roundedshadowbitmap;
		Bitmap ovalshadowbitmap;
		Bitmap cloudshadowbitmap;

		/// <summary>
		/// Fills the path in an opaque shadow colour on a transparent canvas that is 2 * blur wider
		/// and 4 * blur taller than r (170x108 for a 150x68 rectangle), then returns the blurred
		/// image that ProcessImage produces; the canvas itself is disposed when the using block
		/// ends.
		/// </summary>
		private static Bitmap GetShadowBitmap(GraphicsPath path, IAppearance a, RectangleF r, Color shadowColor)
		{
			// Alpha is forced to 255 here, and the shadow colour's own alpha is applied later
			// through the colour matrix.
			var color = Color.FromArgb(255, shadowColor);
			var newShadowSize = new Size((int)r.Width + (blur * 2), (int)r.Height + (blur * 4));
			using (var result = new Bitmap(newShadowSize.Width, newShadowSize.Height, PixelFormat.Format32bppArgb))
			{
				using (var g = Graphics.FromImage(result))
				using (var brush = new SolidBrush(color))
				{
					// Shifts the drawing so r's top-left corner lands at (blur, blur), leaving
					// room for the blur to spread.
					g.TranslateTransform(-r.Left + blur, (-r.Top + blur));
					g.FillPath(brush, path);
				}

				GaussianBlur blur1 = new GaussianBlur(CalloutGalleryButton.blur) { BlurType = BlurType.Diffuse };

				return blur1.ProcessImage(result);
			}
		}

		private void DrawRectangleCallout(RenderingContext context, DrawState state)
		{
			IAppearance a = DefaultAppearance;

			if (a != null)
			{
				Graphics g = context.Graphics;
				Rectangle b = base.Bounds;
				g.SmoothingMode = SmoothingMode.AntiAlias;

				int width = 150;
				int height = 68;
				// A 150x68 rectangle centred in the button bounds.
				Rectangle r = new Rectangle(b.Left + (b.Width - width) / 2, b.Top + (b.Height - height) / 2, width, height);
				using (GraphicsPath path = new GraphicsPath())
				{
					if(!_showvertex)
						path.AddRectangle(r);
					else
					{
						// The pointer breaks the bottom edge between Right - 30 and Right - 15,
						// dropping to a tip 15 pixels below the bottom at Right - 15.
						path.AddPolygon(new[]
						{
							new PointF(r.Left, r.Top),
							new PointF(r.Left, r.Bottom),
							new PointF(r.Right - 30, r.Bottom),
							new PointF(r.Right - 15, r.Bottom + 15),
							new PointF(r.Right - 15, r.Bottom),
							new PointF(r.Right, r.Bottom),
							new PointF(r.Right, r.Top),
						});
					}

					DrawCallout(ref rectangleshadowbitmap, a, path, r, g);
				}
			}
		}

		private void DrawRoundedRectangleCallout(RenderingContext context, DrawState state)
		{
			IAppearance a = DefaultAppearance;

            if (a != null)
			{
				Graphics g = context.Graphics;
				Rectangle b = base.Bounds;
				g.SmoothingMode = SmoothingMode.AntiAlias;

				int width = 150;
				int height = 68;
				Rectangle r = new Rectangle(b.Left + (b.Width - width) / 2, b.Top + (b.Height - height) / 2, width, height);
				// width and height are reused as the 8x8 corner arc box; arcs sit 9 pixels in, so
				// for the 150x68 rectangle right = left + 141 and bottom = top + 59.
				width = 8;
				height = 8;
				int left = r.Left;
				int right = left + (r.Width - (width + 1));
				int top = r.Top;
				int bottom = top + (r.Height - (height + 1));
				using (GraphicsPath path = new GraphicsPath())
				{
					if (!_showvertex)
					{
						path.AddArc(right, top, width, height, 270, 90);
						path.AddArc(right, bottom, width, height, 360, 90);
						path.AddArc(left, bottom, width, height, 90, 90);
						path.AddArc(left, top, width, height, 180, 90);
					}
					else
					{
						path.AddArc(right, top, width, height, 270, 90);
						path.AddArc(right, bottom, width, height, 360, 90);
						// The pointer is inserted between the bottom-right and bottom-left
						// corners; the points use Bottom - 1 because the bottom arcs end at top +
						// 59 + 8, one pixel above r.Bottom.
						path.AddLines(new []
						{
							new PointF(r.Right - 15, r.Bottom - 1),
							new PointF(r.Right - 15, r.Bottom + 15),
							new PointF(r.Right - 30, r.Bottom - 1)
						});
						path.AddArc(left, bottom, width, height, 90, 90);
						path.AddArc(left, top, width, height, 180, 90);
					}
					path.CloseAllFigures();
					DrawCallout(ref roundedshadowbitmap, a, path, r, g);
				}
			}
		}

		private void DrawOvalCallout(RenderingContext context, DrawState state)
		{
			IAppearance a = DefaultAppearance;

            if (a != null)
            {
                Graphics g = context.Graphics;
                Rectangle b = base.Bounds;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                // A 150x115 rectangle centred in the bounds; the oval is first built in an 8x8 box
                // at the origin and scaled onto it later.
                int width = 150;
                int height = 115;
                Rectangle r = new(b.Left + (b.Width - width) / 2, b.Top + (b.Height - height) / 2, width, height);
                width = 8;
                height = 8;
                using (GraphicsPath path = new GraphicsPath())
                {
                    var min = (float)Math.Min(width, height);
                    var rect = new RectangleF(0, 0, min, min);
                    // pointA (8, 8) is the box's bottom-right corner and Cen (4, 4) is its centre,
                    // so atan2(-4, -4) gives -135 degrees, and adding 180 gives 45, the direction
                    // from the centre toward pointA.
                    var pointA = new PointF(8, 8);
                    var Cen = new PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
                    float xDiff = Cen.X - pointA.X;
                    float angle = ImagingHelper.Radian2Degree((float)Math.Atan2(Cen.Y - pointA.Y, xDiff)) + 180;
                    angle = ImagingHelper.NormalizeAngle(angle);
                    if (rect.Width != 0 && rect.Height != 0)
                    {
                        if (!_showvertex)
                            path.AddEllipse(rect);
                        else
                        {
                            // The arc starts 15 degrees past the pointer direction and sweeps 330,
                            // ending at 30 degrees and leaving a 30-degree gap centred on 45; the
                            // line to pointA and CloseAllFigures turn that gap into the pointer.
                            path.AddArc(rect, angle + 15, 360 - 30);


                            ImagingHelper.LineIntersectCircle(
                                Cen,
                                Math.Max(width, height),
                                Cen.X,
                                Cen.Y,
                                pointA.X,
                                pointA.Y);
                            path.AddLines(new PointF[] { pointA, pointA });
                            path.CloseAllFigures();
                        }


                        // Scales the 8x8 box onto r: for 150x115, scaleW = 18.75 and scaleH =
                        // 14.375. Translate prepends by default, so the offset is applied before
                        // scaling, which is why it is divided by the scales.
                        var scaleW = (float)r.Width / rect.Width;
                        var scaleH = (float)r.Height / rect.Height;
                        using (var transform = new Matrix(scaleW, 0, 0, scaleH, 0, 0))
                        {
                            transform.Translate(r.Left / scaleW, r.Top / scaleH);
                            path.Transform(transform);
                        }
                    }

                    DrawCallout(ref ovalshadowbitmap, a, path, r, g);
                }
            }
        }

        /// <summary>
        /// Draws the shadow when the appearance shows one, then fills the path and centres "Abc" in
        /// r; the bitmap argument is the caller's cache field and is filled through ref on first
        /// use.
        /// </summary>
        private static void DrawCallout(ref Bitmap bitmap, IAppearance a, GraphicsPath path, RectangleF r, Graphics g)
        {
            if (a.Shadow.Visible)
            {
                Color foreColor;
                int alpha;
                Bitmap shadowBitmap;

                var color = a.Shadow.Color;
                
                foreColor = color.ToColor(ProjectProvider.DrawingTheme);

                // The cached bitmap is opaque, so the shadow colour's alpha is kept here to fade
                // it through the colour matrix.
                alpha = foreColor.A;

                if (bitmap == null) 
                    bitmap = GetShadowBitmap(path, a, r, foreColor);

                shadowBitmap = bitmap;

                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                using (var current = new ImageAttributes())
                {
                    // Starts at the bitmap's own size, placed blur pixels up and to the left so
                    // the blurred shape lines up with r.
                    RectangleF r3 = new RectangleF(r.Left - CalloutGalleryButton.blur, r.Top - CalloutGalleryButton.blur, shadowBitmap.Width, shadowBitmap.Height);

                    float angle = a.Shadow.Angle;
                    float distance = 4f;
                    Point center = new Point(0, 0);
                    // A 4-pixel offset in the direction of the shadow angle.
                    Point point = ImagingHelper.RotatePoint(new Point((int)distance, 0), center, angle);

                    float shadowSize = a.Shadow.Size;
                    // A size of 0 counts as 100%. Size 120 gives growth = 0.2, which grows the
                    // shadow rectangle by 20%.
                    if ((shadowSize == 0f))
                        shadowSize = 100f;
                    float growth = ((float)shadowSize - 100f) / 100f;

                    // The growth is added to width and height only, so the shadow grows to the
                    // right and downward from its top-left corner.
                    float width = r3.Width * growth;
                    float height = r3.Height * growth;

                    r3.Width = r3.Width + width;
                    r3.Height = r3.Height + height;
                    r3.Offset(point.X, point.Y);

                    // Destination top-left, top-right and bottom-left corners, so DrawImage
                    // stretches the whole bitmap onto r3.
                    PointF[] points = new PointF[]
                    {
                        new PointF(r3.Left, r3.Top), new PointF(r3.Left + r3.Width, r3.Top), new PointF(r3.Left, r3.Bottom)
                    };
                    // An identity matrix except for the alpha row, which scales alpha by alpha /
                    // 255; a shadow alpha of 128 draws the bitmap at about half opacity.
                    ColorMatrix newColorMatrix = new ColorMatrix(new float[][]
                    {
                        new float[] {1, 0, 0, 0, 0},  //R
                        new float[] {0, 1, 0, 0, 0},  // G
                        new float[] {0, 0, 1, 0, 0},  //B
                        new float[] {0, 0, 0, alpha / 255f, 0},  //Alpha
                        new float[] {0, 0, 0, 0, 1}
                    });
                    current.SetColorMatrix(newColorMatrix);
                    g.DrawImage(shadowBitmap, points, new RectangleF(0f, 0f, shadowBitmap.Width, shadowBitmap.Height), GraphicsUnit.Pixel, current);
                }
            }

			var theme = ProjectProvider.DrawingTheme;
			// The fill is painted after the shadow so that it covers the shadow.
			a.Paint(new PaintLayerEventArgs(theme), g, r, path, 0f, AppearanceDrawState.All, null);
			using (var format = new StringFormat(StringFormatFlags.NoWrap) { HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None, Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, })
			using (var typeface = Fonts.CreateDefaultFont(ProjectProvider.CurrentThemeFonts.MajorFontName, 8.25f, FontStyle.Regular, 1))
			{
				var foreColor = a.GetForeColorValue(theme);

				typeface.DrawString(g, "Abc", foreColor, r, format);
			}
		}

		private void DrawCloudCallout(RenderingContext context, DrawState state)
		{
			IAppearance a = DefaultAppearance;

            if (a != null)
			{
				Graphics g = context.Graphics;
				Rectangle b = base.Bounds;


                g.SmoothingMode = SmoothingMode.AntiAlias;

                // Cloud coordinates come from a 314x118 grid (cw, ch) and are halved to width x
                // height, while r is 157 wide but 120 tall.
                int width = 157; //314
                int height = 59; //118
                Rectangle r = new(b.Left + (b.Width - width) / 2, b.Top + (b.Height - 120) / 2, width, 120);
                using (GraphicsPath path = new GraphicsPath())
                {
                    // Winding fill makes the overlapping figures fill together; the default
                    // alternate mode would leave their overlaps empty.
                    path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                    if (_showvertex)
					{
						// The pointer is two circles, 16 and 8 pixels wide, placed from the
						// bounds' bottom rather than from r.
						path.AddEllipse(r.Right - 60, b.Bottom - 46, 16, 16);
						path.AddEllipse(r.Right - 48, b.Bottom - 28, 8, 8);
					}

                    float cw = 314;
                    float ch = 118;
                    // Each arc box is a grid rectangle scaled by width / cw and height / ch: this
                    // first one starts 104 / 314 * 157 = 52 pixels right of r.Left and is 85 wide
                    // and about 60 tall.
                    RectangleF r2 = new(r.Left + width * (104 / cw), r.Top + height * (3 / ch), width * (170 / cw), height * (120 / ch));
                    path.AddArc(r2, 270, 360 - 272);

                    r2 = new RectangleF(r.Left + width * (218 / cw), r.Top + height * (62 / ch), width * (95 / cw), height * (82 / ch));
                    path.AddArc(r2, 282, 360 - 204);

                    r2 = new RectangleF(r.Left + width * (160 / cw), r.Top + height * (115 / ch), width * (114 / cw), height * (53 / ch));
                    path.AddArc(r2, 3, 360 - 260);

                    r2 = new RectangleF(r.Left + width * (155 / cw), r.Top + height * (130 / ch), width * (57 / cw), height * (57 / ch));
                    path.AddArc(r2, 25, 360 - 208);

                    r2 = new RectangleF(r.Left + width * (96 / cw), r.Top + height * (126 / ch), width * (87 / cw), height * (34 / ch));
                    path.AddArc(r2, 80, 360 - 265);

                    r2 = new RectangleF(r.Left + width * (0 / cw), r.Top + height * (57 / ch), width * (130 / cw), height * (90 / ch));
                    path.AddArc(r2, 90, 360 - 212);

                    r2 = new RectangleF(r.Left + width * (39 / cw), r.Top + height * (30 / ch), width * (79 / cw), height * (52 / ch));
                    // cw / width is 2 for a width of 157, so this arc sweeps 161 degrees, and the
                    // last arc starts at 199 and sweeps 71 to end at 270, where the first arc
                    // began.
                    path.AddArc(r2, 175, 360 - 201 + cw / width);

                    r2 = new RectangleF(r.Left + width * (104 / cw), r.Top + height * (3 / ch), width * (170 / cw), height * (120 / ch));
                    path.AddArc(r2, 197 + cw / width, 90 - (17 + cw / width));

                    path.CloseAllFigures();

                    // Same shadow steps as in DrawCallout, with the bitmap kept in
                    // cloudshadowbitmap.
                    if (a.Shadow.Visible)
                    {
                        Color foreColor;
                        int alpha;
                        Bitmap shadowBitmap;

                        var color = a.Shadow.Color;
                        
                        foreColor = color.ToColor(ProjectProvider.DrawingTheme);

                        alpha = foreColor.A;

                        if (cloudshadowbitmap == null)
                        {
                            cloudshadowbitmap = GetShadowBitmap(path, a, r, foreColor);
                        }

                        shadowBitmap = cloudshadowbitmap;

                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        using (var current = new ImageAttributes())
                        {
                            RectangleF r3 = new RectangleF(r.Left - blur, r.Top - blur, shadowBitmap.Width, shadowBitmap.Height);

                            float angle = a.Shadow.Angle;
                            float distance = 4f;
                            Point center = new Point(0, 0);
                            Point point = ImagingHelper.RotatePoint(new Point((int)distance, 0), center, angle);

                            float shadowSize = a.Shadow.Size;
                            if ((shadowSize == 0f))
                                shadowSize = 100f;
                            float growth = ((float)shadowSize - 100f) / 100f;

                            float width1 = r3.Width * growth;
                            float height1 = r3.Height * growth;

                            r3.Width = r3.Width + width1;
                            r3.Height = r3.Height + height1;
                            r3.Offset(point.X, point.Y);

                            PointF[] points = new PointF[]
                            {
                                new PointF(r3.Left, r3.Top), new PointF(r3.Left + r3.Width, r3.Top), new PointF(r3.Left, r3.Bottom)
                            };
                            ColorMatrix newColorMatrix = new ColorMatrix(new float[][]
                            {
                                new float[] {1, 0, 0, 0, 0},  //R
                                new float[] {0, 1, 0, 0, 0},  // G
                                new float[] {0, 0, 1, 0, 0},  //B
                                new float[] {0, 0, 0, alpha / 255f, 0},  //Alpha
                                new float[] {0, 0, 0, 0, 1}
                            });
                            current.SetColorMatrix(newColorMatrix);
                            g.DrawImage(shadowBitmap, points, new RectangleF(0f, 0f, shadowBitmap.Width, shadowBitmap.Height), GraphicsUnit.Pixel, current);
                        }
                    }

					var theme = ProjectProvider.DrawingTheme;
					var rr = r;
					// Paint receives a rectangle cut to 93 pixels high, not r's full 120.
					rr.Height = 93;
					a.Paint(new PaintLayerEventArgs(theme), g, rr, path, 0f, AppearanceDrawState.All, null);
					// Moves the text box 10 pixels right and 12 up before "Abc" is centred in it.
					r.Offset(10, -12);
                    
					using (var format = new StringFormat(StringFormatFlags.NoWrap) { HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None, Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, })
                    using (var typeface = Fonts.CreateDefaultFont(ProjectProvider.CurrentThemeFonts.MajorFontName, 8.25f, FontStyle.Regular, 1))
                    {
                        var foreColor = a.GetForeColorValue(theme);

                        typeface.DrawString(g, "Abc", foreColor, r, format);
                    }
				}
			}
		}

		protected override void DrawContent(RenderingContext context, DrawState state)
		{
			if (_index == 0)
				DrawRectangleCallout(context, state);
            else if (_index == 1)
				DrawRoundedRectangleCallout(context, state);
            else if (_index == 2)
				DrawOvalCallout(context, state);
			else DrawCloudCallout(context, state);
		}
	}
}
