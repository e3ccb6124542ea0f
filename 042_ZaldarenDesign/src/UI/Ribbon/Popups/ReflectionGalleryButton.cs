/*
 * A gallery button that previews one reflection option and reports it to its shape-effects popup
 * when selected. It draws a small rounded tile and, unless the option is None, a reflected copy of
 * that tile below it. The option and the owning popup are fixed in the constructor and only read
 * afterwards. OnSelected forwards the option to the popup before the base handling runs, and the
 * tooltip is built from the option's description on first read and then cached on the base.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class ReflectionGalleryButton : RibbonGalleryButton
    {
        private void InitializeComponent()
        {
            ShowText = false;
        }

        /// <summary>
        /// Set once by the constructor. None draws a single centred tile with no reflection; any
        /// other value draws the tile near the top with its reflection below.
        /// </summary>
        readonly ReflectionType type = ReflectionType.None;
        readonly ShapeEffectsRibbonPopup popup;

        public ReflectionGalleryButton(ShapeEffectsRibbonPopup popup, ReflectionType type)
        {
            InitializeComponent();

            this.popup = popup;
            this.type = type;
        }

        protected override bool SupportsLivePreview => true;

        protected override System.Drawing.Size MeasureContent() => new System.Drawing.Size(58, 58);

        /// <summary>
        /// The overall size is 66x66 including padding. For example, with 4 px of padding on every
        /// side, 66 - 8 = 58, which matches the content size.
        /// </summary>
        protected override System.Drawing.Size MeasureCore(Zaldaren.Ribbon.Rendering.RenderingContext context) => new System.Drawing.Size(66 - Padding.Horizontal, 66 - Padding.Vertical);

        protected override void DrawContent(Zaldaren.Ribbon.Rendering.RenderingContext context, DrawState state)
        {
            var contentBounds = ContentBounds;
            context.Graphics.FillRectangle(System.Drawing.Brushes.White, contentBounds);

            // The tile is 26x25. For None it is centred: in 58x58 content the offset is (58-26)/2
            // = 16 and (58-25)/2 = 16 (integer division). Otherwise it sits at (17,5), which
            // leaves room underneath for the reflection.
            var imageBounds = new System.Drawing.Rectangle(contentBounds.Left, contentBounds.Top, 26, 25);
            if (Type == ReflectionType.None)
                imageBounds.Offset((contentBounds.Width-imageBounds.Width)/2, (contentBounds.Height-imageBounds.Height)/2);
            else
                imageBounds.Offset(17,5);

            // An ARGB bitmap keeps the pixels outside the rounded path transparent, so only the
            // tile shape is drawn onto the white background.
            using (var bitmap = new System.Drawing.Bitmap(imageBounds.Width, imageBounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (var g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    using (var path = new System.Drawing.Drawing2D.GraphicsPath())
                    {
                        var radius = 4f;
                        var width = radius * 2f;
                        var height = radius * 2f;
                        var x = 0f;
                        var y = 0f;
                        // Each corner arc uses an 8x8 box. With a 26x25 bitmap, right = 26 - 9 =
                        // 17 and bottom = 25 - 9 = 16. The extra 1 keeps the right and bottom
                        // edges of the outline inside the bitmap.
                        var right = x + (imageBounds.Width - (width + 1));
                        var bottom = y + (imageBounds.Height - (height + 1));
                        // The arcs run clockwise from the top-right corner, and CloseAllFigures
                        // joins them into one rounded rectangle.
                        path.AddArc(right, y, width, height, 270, 90);
                        path.AddArc(right, bottom, width, height, 0, 90);
                        path.AddArc(x, bottom, width, height, 90, 90);
                        path.AddArc(x, y, width, height, 180, 90);
                        path.CloseAllFigures();
                        using (var lgb = new Zaldaren.Drawing.Drawing2D.LinearBrush(path.GetBounds(), System.Drawing.Color.FromArgb(254, 254, 255), System.Drawing.Color.FromArgb(213, 228, 252), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal))
                            g.FillPath(lgb.Brush, path);

                        using (var p = new System.Drawing.Pen(System.Drawing.Color.FromArgb(107, 142, 198)))
                            g.DrawPath(p, path);


                        // The upright tile is drawn first because the same bitmap is then passed
                        // to ReflectImage and drawn a second time as the reflection.
                        context.Graphics.DrawImage(bitmap, imageBounds, new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.GraphicsUnit.Pixel);
                        if (Type != ReflectionType.None)
                        {
                            var reflectionType = ReflectionAttribute.GetReflection(Type);
                            AppearancePainter.ReflectImage(bitmap, reflectionType.Spread);

                            int offset = reflectionType.Offset;
                            // The reflection is placed directly below the tile, shifted down by
                            // the offset the reflection attribute gives for this option.
                            context.Graphics.DrawImage(bitmap, new System.Drawing.Rectangle(imageBounds.Left, imageBounds.Bottom + offset, imageBounds.Width, imageBounds.Height), new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.GraphicsUnit.Pixel);
                        }
                    }
                }
            }
        }

        protected override bool OnSelected(ActivateEventArgs e)
        {
            // The popup is notified of the chosen option before the base selection handling runs.
            this.popup.NotifyReflectionSelected(this.type);
            return base.OnSelected(e);
        }


        public ReflectionType Type => this.type;
        public ShapeEffectsRibbonPopup Popup => this.popup;

        public override Zaldaren.Ribbon.ToolTips.SuperToolTip ToolTip
        {
            get
            {
                // The tooltip is created only when none has been set, and it is stored on the base
                // so later reads reuse it.
                var tip = base.ToolTip;
                if (tip == null)
                {
                    ReflectionAttribute.GetReflection(type);
                    tip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(ReflectionTypeInfo.GetDescription(type));
                    base.ToolTip = tip;
                }
                return tip;
            }
            set { base.ToolTip = value; }
        }
    }
}
