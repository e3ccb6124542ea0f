/*
 * Shows one slide as a focusable card: a frame, the slide's thumbnail scaled to fit and an "index.
 * title" caption along the bottom. The frame has three states, checked in this order: selected,
 * hovered, normal. A mouse press sets Selected and raises OnSlideSelected with the slide; if the
 * press lands on the 16×16 play area in the lower-right corner, it also raises OnPlaySlide. Mouse
 * moves switch the tooltip between the play hint and the caption. The panel only ever sets
 * Selected to true, so clearing it is left to whoever owns the panels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Audio.Dialogs;
using Zaldaren.Resources;
using Zaldaren.Drawing;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio
{
	using DrawingRectangle = Rectangle;

    [ToolboxItem(false)]
    internal sealed class AudioSlidePanel : Panel
    {
        #region Constructor
        public event SlideSelectedEventHandler OnSlideSelected;
        public event SlideSelectedEventHandler OnPlaySlide;

        /// <summary>
        /// UserPaint, AllPaintingInWmPaint and DoubleBuffer together let OnPaint draw the whole
        /// card in one buffered pass. Selectable with TabStop lets the card take focus. The slide
        /// is stored last and may be null; SlideIndexTitle and DrawSlideImage both handle that
        /// case.
        /// </summary>
        public AudioSlidePanel(Design.AudioSlide slide)
            : base()
        {
            //Improve drawing performance
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, true);

            BackColor = Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.WindowColor;
            TabStop = true;
            this.Font = (Font)new DeviceIndependentFont(Zaldaren.Windows.Forms.Metro.MetroTheme.Fontname, 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            Slide = slide;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Fills the resource format string with the slide's Index and Title. With no slide it
        /// returns an empty string, so both the caption and the fallback tooltip are blank.
        /// </summary>
        private string SlideIndexTitle
        {
            get
            {
                if (Slide == null)
                    return string.Empty;
                return string.Format(Zaldaren.Audio.Properties.Resources.SlideNumberDotSlideTitle, Slide.Index, Slide.Title);
            }
        }

        public Design.AudioSlide Slide { get; set; }

        bool selected = false;
        /// <summary>
        /// The setter invalidates even when the value is unchanged, so the next paint always
        /// reflects the current state (frame and play glyph).
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.selected;
            }
            set
            {
                this.selected = value;
                this.Invalidate();
            }
        }

        string tooltip = string.Empty;
        /// <summary>
        /// The setter stores the text, then passes it to the provider only outside design mode and
        /// only when a provider is set.
        /// </summary>
        public string Tooltip
        {
            get
            {
                return this.tooltip;
            }
            set
            {
                this.tooltip = value;
                if (!Zaldaren.Configuration.IDE.DesignMode && ToolTipProvider != null)
                    ToolTipProvider.SetToolTip(this, value, false);
            }
        }

        /// <summary>
        /// Starts as the application-wide provider, read when the panel is created. Setting it to
        /// null stops tooltips from reaching any provider.
        /// </summary>
        Zaldaren.Windows.Forms.IToolTipProvider tooltipprovider = Zaldaren.Windows.Forms.ZaldarenApplication.ToolTipProvider;
        public Zaldaren.Windows.Forms.IToolTipProvider ToolTipProvider
        {
            get
            {
                return this.tooltipprovider;
            }
            set
            {
                this.tooltipprovider = value;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Selected is set before either event fires, so handlers already see the card as selected.
        /// Because of this, a first press on the play corner raises both events, even though the
        /// play glyph is drawn only once the card is selected.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Selected = true;

            if (OnSlideSelected != null)
                OnSlideSelected(new AudioSlideSelectedEventArgs(Slide));
            Rectangle rect = new Rectangle(e.X, e.Y, 1, 1);
            if (rect.IntersectsWith(PlaySlideRectangle) && OnPlaySlide != null)
                OnPlaySlide(new AudioSlideSelectedEventArgs(Slide));
        }

        /// <summary>
        /// The rectangle is 16×16 and sits 22 px in from the right and bottom edges. At the default
        /// 145×120 size that gives (123, 98, 16, 16). The same rectangle is used for hit testing
        /// and for drawing the glyph.
        /// </summary>
        private Rectangle PlaySlideRectangle
        {
            get
            {
                return new Rectangle(ClientRectangle.Width - 22, ClientRectangle.Bottom - 22, 16, 16);
            }
        }

        /// <summary>
        /// Repainting on enter and leave makes OnPaint evaluate Hot again, which adds or drops the
        /// hover outline.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Invalidate();
        }

        /// <summary>
        /// A 1×1 rectangle at the cursor intersects PlaySlideRectangle exactly when the cursor is
        /// inside it. The play hint appears only while the card is selected, which matches where
        /// the glyph is drawn.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Rectangle rect = new Rectangle(e.X, e.Y, 1, 1);
            if (rect.IntersectsWith(PlaySlideRectangle) && this.Selected)
                this.Tooltip = Zaldaren.Audio.Properties.Resources.PlaySlide;
            else
                this.Tooltip = this.SlideIndexTitle;
        }
        #endregion

        /// <summary>
        /// WindowFromPoint returns the window under the cursor, so this is true only when this
        /// panel itself is the topmost window at that point.
        /// </summary>
        private bool Hot
        {
            get
            {
                return this.Handle == user32.WindowFromPoint(new POINT(MousePosition));
            }
        }

        #region Method/Function
        protected override Size DefaultSize
        {
            get
            {
                return new Size(145, 120);
            }
        }
        
        private void DrawPlayZoomButtons(Graphics graphics)
        {
            graphics.DrawImage(StockResources.GetSharedImage(StockImages.PlaySound),
            PlaySlideRectangle,
            0,
            0,
            16,
            16,
            GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Fills the entire client area with the window colour so that borders from a previous
        /// state do not survive into the new paint.
        /// </summary>
        private void ClearSlideArea(Graphics graphics)
        {
            using (System.Drawing.SolidBrush backbrush = new System.Drawing.SolidBrush(Windows.Forms.Metro.MetroTheme.ColorTable.WindowColor))
                graphics.FillRectangle(backbrush, this.ClientRectangle);
        }

        /// <summary>
        /// The frame is inset 3 px from the left and top and 5 px from the right and bottom. At
        /// 145×120 that is FromLTRB(3, 3, 140, 115).
        /// </summary>
        void PaintNormal(Graphics graphics)
        {
            DrawingRectangle rect = DrawingRectangle.FromLTRB(this.ClientRectangle.Left + 3, this.ClientRectangle.Top + 3, this.ClientRectangle.Right - 5, this.ClientRectangle.Bottom - 5);
            using (Pen pen = new Pen(((Zaldaren.Windows.Forms.Metro.ICaptionColors)Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable).CaptionGlyphNormalColor))
                graphics.DrawRectangle(pen, rect);
        }

        /// <summary>
        /// Draws the normal frame, then a 2 px outline in the hover colour just inside the edges,
        /// then the play glyph. This is the only state that shows the glyph.
        /// </summary>
        void PaintSelected(Graphics graphics)
        {
            PaintNormal(graphics);
            DrawingRectangle rect = DrawingRectangle.FromLTRB(this.ClientRectangle.Left + 1, this.ClientRectangle.Top + 1, this.ClientRectangle.Right - 2, this.ClientRectangle.Bottom - 2);
            using (Pen pen = new Pen(Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.ButtonDefaultColor.Hover(), 2))
            {
                graphics.DrawRectangle(pen, rect);
            }
            DrawPlayZoomButtons(graphics);
        }

        /// <summary>
        /// Adds a 1 px hover outline over the normal frame but no play glyph.
        /// </summary>
        void PaintHovered(Graphics graphics)
        {
            PaintNormal(graphics);
            DrawingRectangle rect = DrawingRectangle.FromLTRB(this.ClientRectangle.Left + 1, this.ClientRectangle.Top + 1, this.ClientRectangle.Right - 3, this.ClientRectangle.Bottom - 3);
            using (Pen pen = new Pen(Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.ButtonDefaultHoverColor, 1))
            {
                graphics.DrawRectangle(pen, rect);
            }
        }

        /// <summary>
        /// Order matters: clear, then frame, then thumbnail, then caption. The thumbnail area is
        /// inset 6 px, so it does not cover the frames, and the caption is drawn last in the 16 px
        /// strip kept free below the image.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            ClearSlideArea(e.Graphics);
            if (this.Selected)
                PaintSelected(e.Graphics);
            else if (Hot)
                PaintHovered(e.Graphics);
            else
                PaintNormal(e.Graphics);
            
            DrawSlideImage(e.Graphics, ClientRectangle);
            this.PaintText(e.Graphics);
        }
    
        /// <summary>
        /// The caption is a single line with ellipsis, in a 20 px band starting 25 px above the
        /// bottom. When selected, the width drops to Width−30 so the text stops before the play
        /// glyph. At 145 px that is 115 px wide, ending at x=120, before the glyph at x=123.
        /// </summary>
        private void PaintText(Graphics graphics)
        {
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.FormatFlags = StringFormatFlags.NoWrap;
                Rectangle textRect = new Rectangle(this.ClientRectangle.Left + 5, this.ClientRectangle.Bottom - 25, Selected ? this.ClientRectangle.Width - 30 : this.ClientRectangle.Width - 12, 20);
                using (SolidBrush forebrush = new SolidBrush(Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.RibbonTabText))
                {
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    graphics.DrawString(this.SlideIndexTitle, this.Font, forebrush, textRect, format);
                }
            }
        }

        /// <summary>
        /// At 145×120, inflating by −6 gives (6, 6, 133, 108), and removing 16 px for the caption
        /// leaves a height of 92. A 200×100 image is wide, so Height = 133×100/200 = 66; centring
        /// adds (92−66)/2 = 13, drawing it at (6, 19, 133, 66). Tall images derive Width from the
        /// height instead. Math.Min clamps the derived side to the box. After clamping, the else
        /// branches add (equal−equal)/2 = 0. With no thumbnail, the area is filled white.
        /// </summary>
        void DrawSlideImage(Graphics g, Rectangle rect)
        {
            rect.Inflate(-6, -6);
            rect.Height = rect.Height - 16;
            Image image = this.Slide != null ? this.Slide.ThumbNail : null;
            if (image != null)
            {
                int X = rect.X;
                int Y = rect.Y;
                int Width = rect.Width;
                int Height = rect.Height;

                if (image.Width >= image.Height)
                    Height = rect.Width * image.Height / image.Width;
                else
                    Width = rect.Height * image.Width / image.Height;
                Height = Math.Min(Height, rect.Height);
                Width = Math.Min(Width, rect.Width);
                if (rect.Width > Width)
                    X += (rect.Width - Width) / 2;
                else
                    X += (Width - rect.Width) / 2;
                if (rect.Height > Height)
                    Y += (rect.Height - Height) / 2;
                else
                    Y += (Height - rect.Height) / 2;

                g.DrawImage(image, new Rectangle(X, Y, Width, Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            }
            else
                g.FillRectangle(Brushes.White, rect);
        }
        #endregion
    }

    /// <summary>
    /// Carries the slide plus two flags. multi defaults to false and select defaults to true;
    /// AudioSlidePanel always passes only the slide.
    /// </summary>
    public sealed class AudioSlideSelectedEventArgs : EventArgs
    {
        public bool Selected { get; }
        public Design.AudioSlide Slide { get; }
        public bool MultiSelect { get; }

        public AudioSlideSelectedEventArgs(Design.AudioSlide slide, bool multi = false, bool select = true)
            : base()
        {
            this.Slide = slide;
            this.MultiSelect = multi;
            this.Selected = select;
        }
    }
}
