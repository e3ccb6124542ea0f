/*
 * A gallery button that shows a live preview of one quick style. The first DrawContent with no
 * Image renders OnDrawQuickStyle into a 48x48 bitmap and keeps it as Image. That preview is a
 * rounded square with an optional blurred shadow, the style's own paint and sample text.
 * ClearImage drops the cached bitmap so the next draw renders again. Selecting the button applies
 * the style to FormatterContext inside one undo group, then reports it to the owning gallery
 * popup. The tooltip is built on first request from the style's name.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing.Theme;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Drawing.Imaging.Filters;
using Zaldaren.Drawing.Text;
using Zaldaren.Ribbon.Items;
using ImagingHelper = Zaldaren.Drawing.Imaging.ImagingHelper;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public class QuickStyleGalleryButton : RibbonGalleryButton
{
    private readonly IQuickStyle quickstyle;
    private readonly IQuickStylesGallery popup;

    public QuickStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle)
    {
        InitializeComponent();
        this.popup = popup;
        this.quickstyle = quickStyle;
    }

    private void InitializeComponent() {
        ShowText = false;
    }
    protected override bool SupportsLivePreview {
        get { return true; }
    }

    protected override Size MeasureContent()
    {
        // The preview bitmap made in DrawContent is this same 48x48 size.
        return new Size(48, 48);
    }
    protected override Size MeasureCore(Zaldaren.Ribbon.Rendering.RenderingContext context) {
        // The padding is taken off a 56x56 cell, so the button stays 56x56 whatever its padding;
        // the popup sizes its viewport in 56-pixel rows.
        return new Size(56 - Padding.Horizontal, 56 - Padding.Vertical);
    }

    protected virtual string GetShapeAppearanceKeyName { get { return "DrawingShape"; } }

    /// <summary>
    /// Passes the style to the project provider under the key from GetShapeAppearanceKeyName, so
    /// subclasses can target a different appearance key.
    /// </summary>
    protected internal virtual void SetDefaultShapeAppearance() {
        ProjectProvider.Current.SetDefaultShapeAppearance(GetShapeAppearanceKeyName, QuickStyle);
    }

    protected virtual void OnDrawQuickStyle(System.Drawing.Graphics g, Rectangle bounds) {
        if (g == null) throw new ArgumentNullException("g");
        if (QuickStyle == null) throw new ArgumentNullException("quickStyle");
        g.FillRectangle(System.Drawing.Brushes.White, bounds); 
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        // Centres a 38x38 square in bounds; for 48x48 bounds both insets are (48 - 38) / 2 = 5,
        // giving x 5..43.
        Rectangle rect = new Rectangle(bounds.Left + (bounds.Width - 38) / 2, bounds.Top + (bounds.Height - 38) / 2, 38, 38);
        int pw = 8; int ph = 8;
        // left and top are the origins of the right and bottom corner arcs: 5 + (38 - 9) = 34, so
        // an 8x8 arc there ends at 42.
        int x = rect.Left; int left = x + (rect.Width - (pw + 1)); int y = rect.Top; int top = y + (rect.Height - (ph + 1));

        // The four 90-degree arcs go top-right, bottom-right, bottom-left, top-left.
        // CloseAllFigures joins them with straight edges into a rounded rectangle, which is used
        // for both the shadow and the style paint.
        using (GraphicsPath gp = new GraphicsPath()) {
            gp.AddArc(left, y, pw, ph, 270, 90);
            gp.AddArc(left, top, pw, ph, 360, 90);
            gp.AddArc(x, top, pw, ph, 90, 90);
            gp.AddArc(x, y, pw, ph, 180, 90);
            gp.CloseAllFigures(); 

            if (QuickStyle.Shadow.Visible) {
                // The blur value, cut to an int, is both the blur radius and the margin added
                // around the shadow bitmap.
                int offset= (int)QuickStyle.Shadow.Blur;
                Color shadowcol = QuickStyle.Shadow.Color.ToColor(ProjectProvider.DrawingTheme);
                // The colour's alpha is saved and the shape is filled opaque. The alpha is applied
                // back through the colour matrix when the blurred image is drawn.
                int alpha = shadowcol.A;
                shadowcol = Color.FromArgb(255, shadowcol);
                // The bitmap grows by offset on every side so the blur can spread past the shape;
                // with blur 4 it is 46x46.
                Size size = new Size(rect.Width + offset * 2, rect.Height + offset * 2); 
                using (Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb)) {
                    using (Graphics bg = System.Drawing.Graphics.FromImage(bmp)) { 
                            // The bitmap is cleared to white, the same colour the preview bounds
                            // were filled with.
                            bg.Clear(Color.White); 
                            using (Brush brush = new SolidBrush(shadowcol)) {
                                // Shifts the path so the square's top-left corner falls at
                                // (offset, offset) inside the bitmap.
                                bg.TranslateTransform(-rect.Left + offset, -rect.Top + offset); 
                                bg.FillPath(brush, gp);
                            }
                        
                        GaussianBlur gb = new GaussianBlur(offset);
                        gb.BlurType = BlurType.Both;
                        using (Bitmap imgProcessed = gb.ProcessImage(bmp)) {
                            g.InterpolationMode = InterpolationMode.HighQualityBicubic; 

                            using (System.Drawing.Imaging.ImageAttributes attr = new ImageAttributes()) {
                                // Places the blurred bitmap back over rect, with its margin
                                // extending offset pixels beyond each side.
                                RectangleF destinationRectangle = new RectangleF(rect.Left - offset, rect.Top - offset, imgProcessed.Width, imgProcessed.Height);

                                float angle = QuickStyle.Shadow.Angle;
                                float angledist = QuickStyle.Shadow.Distance;
                                Point p1 = new Point(0, 0);
                                // Rotates the point (distance, 0) about the origin by the shadow
                                // angle to get the shadow's x/y displacement.
                                Point p2 = ImagingHelper.RotatePoint(new Point((int)angledist, 0), p1, angle);

                                float s = QuickStyle.Shadow.Size;
                                // Size is a percentage where 0 counts as 100. For size 110, f =
                                // 0.1, so a 46-wide image grows by 4.6 to 50.6. The top-left
                                // corner stays put, so the growth goes right and down.
                                float f = ((s == 0 ? 100 : s) - 100) / 100f;
                                float dw = destinationRectangle.Width * f;
                                float dh = destinationRectangle.Height * f;
                                destinationRectangle.Width = destinationRectangle.Width + dw;
                                destinationRectangle.Height = destinationRectangle.Height + dh;
                                destinationRectangle.Offset(p2.X, p2.Y);

                                // DrawImage takes the upper-left, upper-right and lower-left
                                // corners of the target; these three describe the scaled, offset
                                // rectangle.
                                PointF[] destinationPoints = new PointF[] {
                            new PointF(destinationRectangle.Left, destinationRectangle.Top),
                            new PointF(destinationRectangle.Left+destinationRectangle.Width, destinationRectangle.Top),
                            new PointF(destinationRectangle.Left, destinationRectangle.Bottom) };
                                // Identity for RGB and scales every pixel's alpha by the saved
                                // shadow alpha / 255, making the opaque blurred shadow
                                // translucent.
                                ColorMatrix cm = new ColorMatrix(new float[][]
                                {new float[] { 1.0f, 0.0f, 0.0f, 0.0f, 0.0f},
                            new float[] { 0.0f, 1.0f, 0.0f, 0.0f, 0.0f},
                            new float[] { 0.0f, 0.0f,1.0f,0.0f,0.0f},
                            new float[] { 0.0f, 0.0f,0.0f,alpha/255.0f,0.0f},
                            new float[] { 0.0f, 0.0f,0.0f,0.0f,1.0f}});
                                attr.SetColorMatrix(cm);

                                g.DrawImage(imgProcessed, destinationPoints, new RectangleF(0, 0, imgProcessed.Width, imgProcessed.Height), GraphicsUnit.Pixel, attr);
                            } 
                        }
                    }
                } 
            }
            DrawingTheme theme = ProjectProvider.DrawingTheme;
            // The style paints over the shadow, inside rect and along the rounded path.
            quickstyle.Paint(new PaintLayerEventArgs(theme), g, rect, gp);
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap)) {
                sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                // Sample text "Abc" is drawn in the theme's major font at 8.25 pt, centred without
                // wrapping, in the style's fore colour. HotkeyPrefix None keeps ampersands
                // literal.
                using (GdiFont font = Fonts.CreateDefaultFont(ProjectProvider.CurrentThemeFonts.MajorFontName, 8.25F, FontStyle.Regular)) {  
                    Color txtcol = QuickStyle.GetForeColorValue(theme);
                    font.DrawString(g, "Abc", txtcol, rect, sf); 
                }
            }
  
        }
    }

    /// <summary>
    /// Image is set to null before the old bitmap is disposed, so the next DrawContent renders a
    /// fresh preview. The popup calls this when the theme colours or fonts change.
    /// </summary>
    public virtual void ClearImage() {
        var oldimg = Image;
        Image = null;
        if (oldimg != null)
            oldimg.Dispose();
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        // Exceptions from rendering are discarded. If one occurs before Image is assigned, Image
        // stays null and the next draw tries again.
        try
        {
            if (Image == null)
            {
                // The format has no alpha channel; the preview background is the opaque white
                // fill.
                Bitmap image = new Bitmap(48, 48, PixelFormat.Format32bppRgb);


                using (Graphics g = Graphics.FromImage(image))
                {
                    Rectangle rect = new Rectangle(0, 0, 48, 48);
                    // OnDrawQuickStyle draws into the off-screen buffer, and Render then copies
                    // the result onto the bitmap's Graphics in one step.
                    using (BufferedGraphics buffer = BufferedGraphicsManager.Current.Allocate(g, rect))
                    {
                        Graphics memoryGraphics = buffer.Graphics; 
                        OnDrawQuickStyle(memoryGraphics, rect);
                        buffer.Render();
                    } 
                }


                Image = image;
            }

            // The base class draws the cached Image.
            base.DrawContent(context, state);
        }
        catch (Exception)
        {

        }
    }
     
    /// <summary>
    /// The style is applied to FormatterContext first, then the popup raises its QuickStyleSelected
    /// event, then the base selection logic runs.
    /// </summary>
    protected override bool OnSelected(ActivateEventArgs e)
    {
        PerformQuickStyleSelection();
        this.popup.NotifyQuickStyleSelected(quickstyle);
        return base.OnSelected(e);
    }

    protected virtual void PerformQuickStyleSelection()
    {
        // Wrapping the assignment makes the style change one undo step, labelled with the
        // ShapeStyle resource text.
        using (FormatterContext.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ShapeStyle))
        {
            FormatterContext.QuickStyle = QuickStyle;
        }
    }

    public IQuickStyle QuickStyle
    {
        get { return this.quickstyle; }
    }

    public IQuickStylesGallery Popup
    {
        get { return this.popup; }
    }

    public override SuperToolTip ToolTip
    {
        get
        {
            // The tooltip is created once and stored in the base class. Assigning null makes the
            // next read build a new one from the style name.
            SuperToolTip tool = base.ToolTip;
            if (tool == null)
            {
                tool = new SuperToolTip(this.quickstyle.Name);
                base.ToolTip = tool;
            }
            return tool;
        }
        set
        {
            base.ToolTip = value;
        }
    }
}
