/*
 * Draws the preview tile for one marker quick style. The tile shows a 28-pixel circle painted by
 * the style, with an optional blurred drop shadow under it and a pictogram on top in the style's
 * fore colour. For built-in pictograms, the image is loaded once and cached in _pictogramimage
 * until ClearImage or Dispose releases it. Setting Pictogram to a different value clears that
 * cache so the next draw reloads it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Attributes;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.IntelPrimitives;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Resources;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class MarkerStyleGalleryButton : QuickStyleGalleryButton
    {
        #region Fields (2) 

        private Pictogram pictogram;
        private Image _pictogramimage;
        #region Constructors (1) 

        public MarkerStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
        {

        }

        #endregion Constructors 

        #endregion Fields 

        #region Properties (2) 

        public Pictogram Pictogram
        {
            get { return pictogram; }
            // Only a real change clears the cached images, so setting the same value again keeps
            // them.
            set
            {
                if (pictogram != value)
                {
                    pictogram = value;
                    ClearImage();
                }

            }
        }

        #endregion Properties 

        #region Methods (5) 

        /// <summary>
        /// Also disposes the cached pictogram image, so the next draw loads it again.
        /// </summary>
        public override void ClearImage()
        {
            base.ClearImage();

            if (_pictogramimage != null)
            {
                _pictogramimage.Dispose();
                _pictogramimage = null;
            }

        }

        protected override string GetShapeAppearanceKeyName => "MarkerIcon";

        protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
        {
            g.FillRectangle(Brushes.White, bounds);
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Default (not set) falls back to the plain marker (None) for the cached image path. The
            // branch below for a pictogram outside the built-in groups still draws with the raw
            // Pictogram value.
            var p = Pictogram == Pictogram.Default ? Pictogram.None : Pictogram;
            // A 28x28 circle area centred in the tile, with float division so odd sizes keep
            // half-pixel centring.
            var x = new RectangleF(bounds.Left + (bounds.Width - 28) / 2.0f, bounds.Top + (bounds.Height - 28) / 2f, 28, 28);

            if (QuickStyle.Shadow.Visible)
            {
                // The shadow is a translucent black copy of the circle, box-filtered with 6 and
                // drawn 3 pixels lower than the circle.
                using (var resultBmp = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppArgb))
                {
                    using (var path = new GraphicsPath())
                    {

                        path.AddEllipse(x);
                        using (Graphics resultG = Graphics.FromImage(resultBmp))
                        {
                            using (var black = new SolidBrush(Color.FromArgb(165, Color.Black)))
                            {
                                resultG.FillPath(black, path);
                            }
                        }



                    }

                    Zaldaren.Drawing.IntelPrimitives.Imaging.FilterBox(resultBmp, 6);

                    g.DrawImage(resultBmp, new Rectangle(bounds.Left, bounds.Top + 3, bounds.Width, bounds.Height), new Rectangle(0, 0, resultBmp.Width, resultBmp.Height), GraphicsUnit.Pixel);



                }


            }


            DrawingTheme dt = ProjectProvider.DrawingTheme;

            using (var path = new GraphicsPath())
            {

                path.AddEllipse(x);

                // Paints the whole style (AppearanceDrawState.All) inside the circle path, over
                // the shadow.
                QuickStyle.Paint(new PaintLayerEventArgs(dt), g, bounds, path, 0f, AppearanceDrawState.All);

            }


            // Shrinks the circle by 6 on each side to a 16x16 pictogram area; drawingPoint is that
            // area moved 2 pixels right and down.
            x.Inflate(-6f, -6f);
            var drawingPoint = x;
            drawingPoint.Offset(2f, 2f);

            var color = QuickStyle.GetForeColorValue(dt);

            var attr = PictogramAttribute.GetPictogram(Pictogram);

            // A pictogram whose attribute group is not a defined PictogramGroup is drawn directly
            // each time without the cache; every other value goes through the cached image.
            if (attr != null && !System.Enum.IsDefined(typeof(PictogramGroup), attr.Group))
            {

                // A bright fore colour gets a faint dark copy behind it, offset by 2 pixels, so it
                // stays visible on a light fill.
                if (color.GetBrightness() > .5f)
                {
                    Pictograms.DrawPictogram(g, drawingPoint, Pictogram, Color.FromArgb(50, 0, 0, 0));
                }
                 Pictograms.DrawPictogram(g, x, Pictogram, color);
            


            }
            else
            {

                // Loaded only once; later draws reuse it until ClearImage nulls it.
                if (_pictogramimage == null)
                    _pictogramimage = Pictograms.GetPictogram(p);

                if (color.GetBrightness() > .5f)
                {
                    Pictograms.DrawPictogram(g, drawingPoint, p, Color.FromArgb(50, 0, 0, 0), _pictogramimage);
                }

                Pictograms.DrawPictogram(g, x, p, color, _pictogramimage);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing && _pictogramimage != null)
            {
                _pictogramimage.Dispose();
                _pictogramimage = null;
            }
        }

        #endregion Methods 


    }
}
