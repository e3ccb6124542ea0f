/*
 * A toolbar button that opens a popup for choosing a shape outline's color, weight and dash, and
 * paints a strip of the current outline color under its image. A mouse press builds the popup on
 * first use and places it below the button, or above it when it would pass the bottom of the
 * screen's working area, raising BeforePopup and AfterPopup around the show. Each pick in the
 * popup writes the matching line setting into Ribbon.FormatterContext and raises OutlineChanged.
 * The Color property reads and writes FormatterContext.LastLineColor, so the swatch reflects that
 * shared value rather than a field of the button. Changing SupportAutomatic or SupportThemes
 * discards the popup so the next press rebuilds it with the new flags.
 */
namespace Zaldaren.Design.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Zaldaren.Configuration;
    using Windows.Forms.Metro;

    public sealed class ShapeOutlineToolButton : MetroToolButton
    {
        /// <summary>
        /// Null until Popup is first read; the SupportAutomatic and SupportThemes setters and
        /// Dispose set it back to null.
        /// </summary>
        private Ribbon.Popups.ShapeOutlineRibbonPopup popup;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private Ribbon.Popups.ShapeOutlineRibbonPopup Popup
        {
            get
            {
                // The popup is built from the current supportthemes and supportAutomatic values
                // and subscribed to its three pick events. It is kept until one of those setters
                // or Dispose clears it.
                if (popup is null)
                {
                    this.popup = new Ribbon.Popups.ShapeOutlineRibbonPopup(Ribbon.FormatterContext.ColorContextOutlineColor, false, false, this.supportthemes, this.supportAutomatic);
                    this.popup.ColorPicked += new Zaldaren.Design.UI.Ribbon.Popups.ThemeColorContextEventHandler(this.popup_ColorPicked);
                    this.popup.WeightSelected += new Zaldaren.Design.UI.Ribbon.Popups.WeightEventHandler(this.popup_WeightSelected);
                    this.popup.DashSelected += new Zaldaren.Design.UI.Ribbon.Popups.DashEventHandler(this.popup_DashSelected);
                }
                return this.popup;
            }
        }

        public event EventHandler OutlineChanged;

        private void OnOutlineChanged()
        {
            if (this.OutlineChanged is not null)
            {
                this.OutlineChanged.Invoke(this, EventArgs.Empty);
            }
        }

        private void popup_ColorPicked(object sender, Zaldaren.Design.UI.Ribbon.Popups.ThemeColorContextEventArgs e)
        {
            // Only picks tagged with the outline color context are applied; picks for any other
            // context are ignored.
            if (e.ColorContext == Ribbon.FormatterContext.ColorContextOutlineColor)
            {
                // The Color setter stores LastLineColor and clears Indeterminate; LineColor is a
                // separate FormatterContext value and is set here as well.
                this.Color = e.Color;
                Ribbon.FormatterContext.LineColor = e.Color;
                this.OnOutlineChanged();
            }
        }

        private void popup_WeightSelected(object sender, Zaldaren.Design.UI.Ribbon.Popups.WeightEventArgs e)
        {
            Ribbon.FormatterContext.LineWeight = e.Weight;
            this.OnOutlineChanged();
        }

        private void popup_DashSelected(object sender, Zaldaren.Design.UI.Ribbon.Popups.DashEventArgs e)
        {
            Ribbon.FormatterContext.LineDashType = e.DashType;
            this.OnOutlineChanged();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        public override bool AllowDown
        {
            get
            {
                // AllowDown always reports true and its setter discards the value.
                return true;
            }
            set
            {
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // In design mode no popup opens, although base.OnMouseDown has already run.
            if (IDE.DesignMode == false)
            {
                // Reading Popup here builds the popup if needed, so its height is known before
                // placing it.
                var height = this.Popup.Bounds.Height;
                Point point = new Point(0, this.Height);
                var screen = this.PointToScreen(point);
                // Example: with button height 24 and popup height 200, the point starts at y 24,
                // just below the button. If that position in screen terms overflows the working
                // area, the offset of -(200 + 24) moves it to y -200, so the popup's bottom edge
                // meets the button's top edge.
                if (screen.Y + height > Screen.GetWorkingArea(this).Bottom)
                {
                    point.Offset(0, -(height + this.Height));
                }
                this.OnBeforePopup(EventArgs.Empty);
                // point stays in the button's own coordinates; the screen conversion above only
                // drives the overflow test.
                this.Popup.ShowStandalone(this, point, false);
                this.OnAfterPopup(EventArgs.Empty);
            }
        }

        public event EventHandler BeforePopup;

        private void OnBeforePopup(EventArgs e)
        {
            if (this.BeforePopup is not null)
            {
                this.BeforePopup.Invoke(this, e);
            }
        }

        public event EventHandler AfterPopup;

        private void OnAfterPopup(EventArgs e)
        {
            if (this.AfterPopup is not null)
            {
                this.AfterPopup.Invoke(this, e);
            }
        }

        private bool indeterminate;
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Indeterminate
        {
            get
            {
                return this.indeterminate;
            }
            set
            {
                // Repaints only when the value actually changes.
                if (this.indeterminate != value)
                {
                    this.indeterminate = value;
                    this.Invalidate();
                }
            }
        }

        protected override Size DefaultSize
        {
            get
            {
                return new Size(41, 24);
            }
        }

        private bool supportAutomatic;
        [DefaultValue(false)]
        public bool SupportAutomatic
        {
            get
            {
                return this.supportAutomatic;
            }
            set
            {
                // Disposing the cached popup forces the next Popup read to rebuild it with the new
                // flag.
                if (this.popup is not null)
                {
                    this.popup.Dispose();
                    this.popup = null;
                }
                this.supportAutomatic = value;
            }
        }

        /// <summary>
        /// Starts as true, matching its DefaultValue attribute.
        /// </summary>
        private bool supportthemes = true;
        [DefaultValue(true)]
        public bool SupportThemes
        {
            get
            {
                return this.supportthemes;
            }
            set
            {
                if (this.popup is not null)
                {
                    this.popup.Dispose();
                    this.popup = null;
                }
                this.supportthemes = value;
            }
        }

        protected override void PaintImage(Graphics graphics, Rectangle bounds)
        {
            base.PaintImage(graphics, bounds);

            if (IDE.DesignMode)
            {
                return;
            }

            // Without an image the swatch fills a 16x16 area. With an image, its rectangle is
            // moved down 12 pixels and cut to 4 high: a 16-pixel image at y 4 gives a strip from y
            // 16 to 20, its bottom four rows.
            var drawglyph = this.GetImageRectangle(graphics, bounds, 16, 16);

            if (this.Image is not null)
            {
                drawglyph = this.GetImageRectangle(graphics, bounds, this.Image.Width, this.Image.Height);
                drawglyph.Offset(0, 12);
                drawglyph.Height = 4;
            }

            // An indeterminate button keeps this light gray.
            var color = System.Drawing.Color.FromArgb(232, 232, 232);

            if (this.Indeterminate == false)
            {
                // Starts empty so nothing is drawn when themes are supported but ThemeColors is
                // null.
                color = System.Drawing.Color.Empty;

                if (this.ThemeColors is not null && this.supportthemes)
                {
                    color = this.Color.ToColor(this.ThemeColors, this.ColorScheme);
                }
                else if (this.supportthemes == false)
                {
                    color = this.Color.Color;
                }

                if (this.supportAutomatic)
                {
                    // A transparent result, including an empty color, is shown as black when the
                    // automatic choice is supported.
                    if (color.A == 0)
                    {
                        color = System.Drawing.Color.Black;
                    }
                }
            }

            // When disabled, a button with an image draws no strip; one without an image draws
            // gray.
            if (this.Enabled == false)
            {
                if (this.Image is not null)
                {
                    color = System.Drawing.Color.Empty;
                }
                else
                {
                    color = System.Drawing.Color.FromArgb(232, 232, 232);
                }
            }

            if (color.IsEmpty == false)
            {
                graphics.SmoothingMode = global::System.Drawing.Drawing2D.SmoothingMode.None;

                using (var brush = new SolidBrush(color))
                {
                    graphics.FillRectangle(brush, drawglyph);
                }

                // Example: white (255, 255, 255) passes and gets a light gray border, while a
                // channel of 240 fails. Width - 1 and Height - 1 keep the outline inside the
                // filled area.
                if (color.R > 245 && color.G > 245 && color.B > 245)
                {
                    // draw a border around colors near to white
                    using (var pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(232, 232, 232)))
                    {
                        pen.Width = 1;
                        graphics.DrawRectangle(pen, drawglyph.Left, drawglyph.Top, drawglyph.Width - 1, drawglyph.Height - 1);
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeColor Color
        {
            get
            {
                // The value lives in FormatterContext, so any code that sets LastLineColor changes
                // what this button paints.
                return Ribbon.FormatterContext.LastLineColor;
            }
            set
            {
                if (Ribbon.FormatterContext.LastLineColor != value)
                {
                    Ribbon.FormatterContext.LastLineColor = value;
                    this.Invalidate();
                }
                // Indeterminate is cleared even when the color is unchanged.
                this.Indeterminate = false;
            }
        }

        private Zaldaren.Drawing.Theme.IThemeColors themecolors;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Zaldaren.Drawing.Theme.IThemeColors ThemeColors
        {
            get
            {
                // In design mode this always returns null. Otherwise, when no value has been set,
                // it falls back to ProjectProvider.CurrentThemeColors.
                if (IDE.DesignMode)
                {
                    return null;
                }
                if (this.themecolors is null)
                {
                    return ProjectProvider.CurrentThemeColors;
                }
                return this.themecolors;
            }
            set
            {
                this.themecolors = value;
            }
        }

        private Zaldaren.Enums.ThemeColorScheme colorscheme;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Zaldaren.Enums.ThemeColorScheme ColorScheme
        {
            get
            {
                if (IDE.DesignMode)
                {
                    return this.colorscheme;
                }
                // None means unset: outside design mode the project's current scheme is used
                // instead.
                if (this.colorscheme == Enums.ThemeColorScheme.None)
                {
                    return ProjectProvider.CurrentThemeColorScheme;

                }
                return this.colorscheme;
            }
            set
            {
                this.colorscheme = value;
            }
        }

        public ShapeOutlineToolButton()
        {
            this.ShowDropArrow = true;
        }

        /// <summary>
        /// The popup is released only on a managed dispose; the base class is disposed in either
        /// case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.popup is not null)
                {
                    this.popup.Dispose();
                    this.popup = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
