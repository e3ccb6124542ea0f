/*
 * Gallery button that shows one background style as a thumbnail and reports selection to its
 * owning BackgroundStylesRibbonPopup. On its first draw it paints the style into a 48×48 bitmap.
 * During that Paint call it acts as the style's IAppearanceCallback. It then caches the bitmap as
 * the button image. The callback members mostly return null or defaults, and supply only the theme
 * colors, the style's color scheme and fill support.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    
    public sealed class BackgroundStyleGalleryButton : RibbonGalleryButton, IAppearanceCallback
    {
        private readonly IBackgroundStyle backgroundstyle;
        private readonly BackgroundStylesRibbonPopup popup;

        private void InitializeComponent()
        {
            this.ShowText = false;
        }

        /// <summary>
        /// Opts this button into the ribbon's live preview support.
        /// </summary>
        protected override bool SupportsLivePreview
        {
            get { return true; }
        }

        protected override Size MeasureContent()
        {
            return new Size(72, 54);
        }

        /// <summary>
        /// The outer size is 80×62 minus padding; with 4 pixels on each side, Padding.Horizontal is
        /// 8 and the result is 72×54, matching MeasureContent.
        /// </summary>
        protected override Size MeasureCore(RenderingContext context)
        {
            return new Size(80 - Padding.Horizontal, 62 - Padding.Vertical);
        }

        /// <summary>
        /// Paints the style over a white base, then draws a dark outline with a white line just
        /// inside it.
        /// </summary>
        private void DrawBackgroundStyle(Graphics g, Rectangle bounds, IBackgroundStyle backgroundStyle)
        {
            g.FillRectangle(Brushes.White, bounds);

            g.SmoothingMode = SmoothingMode.None;

            Rectangle r = bounds;
            // The style reads its context from this callback while painting; the finally block
            // detaches it even if Paint throws, so the style keeps no reference to the button.
            backgroundStyle.Callback = this;
            try
            {
                backgroundStyle.Paint(new PaintLayerEventArgs(ProjectProvider.DrawingTheme.UpdateColorScheme(backgroundStyle.ColorScheme)), g, r, AppearanceDrawState.All, null);
            }
            finally
            {
                backgroundStyle.Callback = null;
            }
            g.SmoothingMode = SmoothingMode.None;
            // DrawRectangle covers Width+1 by Height+1 pixels, so for the 48×48 bitmap the outline
            // shrinks to 47×47 and lands on pixels 0 to 47, not past the edge.
            r.Width--;
            r.Height--;
            using (Pen pen = new Pen(Color.FromArgb(98, 108, 129)))
            {
                g.DrawRectangle(pen, r);
            }

            // Inflating by -1 moves the white line one pixel inward, covering pixels 1 to 46.
            r.Inflate(-1, -1);

            g.DrawRectangle(Pens.White, r);
        }

        /// <summary>
        /// The thumbnail is rendered only while Image is null, so later paints reuse the cached
        /// bitmap; a fresh look needs a new button, which the popup creates when it rebuilds the
        /// gallery.
        /// </summary>
        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            Rectangle bounds = ContentBounds;

            if (Image == null)
            {
                Bitmap bitmap = new Bitmap(48, 48, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    this.DrawBackgroundStyle(g, new Rectangle(0, 0, 48, 48), this.BackgroundStyle);
                }
                Image = bitmap;
            }

            base.DrawContent(context, state);
        }

        /// <summary>
        /// A direct selection always reports applyToAll as true; the apply-to-selected path exists
        /// only in the popup's context menu.
        /// </summary>
        protected override bool OnSelected(ActivateEventArgs e)
        {
            popup.NotifyBackgroundStyleSelected(backgroundstyle, true);
            return base.OnSelected(e);
        }

        public IBackgroundStyle BackgroundStyle
        {
            get { return backgroundstyle; }
        }

        public BackgroundStylesRibbonPopup Popup
        {
            get { return popup; }
        }

        /// <summary>
        /// The tooltip is created lazily from the style name and stored through the base setter, so
        /// later reads return the same instance until it is replaced.
        /// </summary>
        public override SuperToolTip ToolTip
        {
            get
            {
                SuperToolTip tip = base.ToolTip;
                if (tip == null)
                {
                    tip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(this.backgroundstyle.Name);
                    base.ToolTip = tip;
                }
                return tip;
            }
            set
            {
                base.ToolTip = value;
            }
        }

        public BackgroundStyleGalleryButton(BackgroundStylesRibbonPopup popup, IBackgroundStyle backgroundStyle)
        {
            InitializeComponent();
            this.popup = popup;
            this.backgroundstyle = backgroundStyle;
        }
        /// <summary>
        /// The callback members give the style a minimal context: no undo manager, assets, slide or
        /// default appearances, an empty slide size, centered pens and cap types passed through
        /// unchanged.
        /// </summary>
        public Zaldaren.Undo.IUndoManager UndoManager => null;
        public IAssets Assets => null;
        public IAppearance GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
        {
            return null;
        }
        IAppearance IAppearanceCallback.SlideAppearance => null;
        Size IAppearanceCallback.SlideSize => Size.Empty;
        ISlideBase IAppearanceCallback.Slide => null;
        /// <summary>
        /// Only the fill effect is reported as supported while a thumbnail is painted.
        /// </summary>
        bool IAppearanceCallback.SupportsEffect(VisualEffect effect)
        {
            return effect == VisualEffect.Fill;
        }
        /// <summary>
        /// Theme colors come from the current project, so a thumbnail reflects the theme that is
        /// active when it is first drawn.
        /// </summary>
        public Zaldaren.Drawing.Theme.IThemeColors ThemeColors => ProjectProvider.CurrentThemeColors;
        PenAlignment IAppearanceCallback.PenAlignment => PenAlignment.Center;
        bool IAppearanceCallback.IsShapeStateAppearance => false;
        Zaldaren.Enums.CapType IAppearanceCallback.GetCapType(Zaldaren.Enums.CapType capType)
        {
            return capType;
        }
        public Zaldaren.Enums.ThemeColorScheme ColorScheme => this.BackgroundStyle.ColorScheme;
        public void OnAppearanceChanging(AppearanceChangeEventArgs e){ }
        public void OnAppearanceChanged(AppearanceChangeEventArgs e) { }
    }
}
