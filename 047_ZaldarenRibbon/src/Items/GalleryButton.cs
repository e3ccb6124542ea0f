using Zaldaren.Windows.Forms.Ribbon;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items
{
    /// <summary>
    /// Represents a button item that allows for owner drawing.
    /// </summary>
    [Description("Gallery Button")]
    public class GalleryButton : Button
    {
        /// <summary>
        /// Floor applied by MeasureCore. A button whose text and image measure smaller than this
        /// still takes 64 x 48.
        /// </summary>
        private Size minimumSize = new Size(64, 48);
        /// <summary>
        /// Fraction of the bounds by which Draw grows each side at full highlight. For a 64 x 48
        /// button at factor 1.0, Inflate(4, 3) gives 72 x 54, because 3.84 rounds to 4 and 2.88
        /// rounds to 3.
        /// </summary>
        private double zoomFactor = 0.06;
        private bool zoom;
        private Color background = SystemColors.Window;
        private GalleryButtonBackgroundFillMode fillMode = GalleryButtonBackgroundFillMode.InRibbonOnly;

        /// <summary>
        /// Occurs when the owner draw is required.
        /// </summary>
        public event DrawEventHandler OwnerDraw;

        /// <summary>
        /// Creates a new <see cref="Zaldaren.Ribbon.Items.GalleryButton"/> object.
        /// </summary>
        public GalleryButton()
        {
        }

        /// <summary>
        /// Creates a new <see cref="Zaldaren.Ribbon.Items.GalleryButton"/> object.
        /// </summary>
        /// <param name="text">The text of the button.</param>
        public GalleryButton(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// Sealed, so derived gallery buttons cannot supply a shortcut binding type.
        /// </summary>
        protected internal sealed override Type ShortcutBindingType
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Called to raise the OwnerDraw event.
        /// </summary>
        /// <param name="e">An <see cref="Zaldaren.Ribbon.Items.DrawEventArgs"/> containing the event data.</param>
        protected virtual void OnOwnerDraw(DrawEventArgs e)
        {
            if (this.OwnerDraw != null)
            {
                this.OwnerDraw(this, e);
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureCore(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            // The base size comes first and is then clamped up to MinimumSize in each dimension.
            Size size = base.MeasureCore(context);
            size.Width = Math.Max(size.Width, this.minimumSize.Width);
            size.Height = Math.Max(size.Height, this.minimumSize.Height);
            return size;
        }

        /// <inheritdoc/>
        protected override void DrawForeground(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            // The OwnerDraw handler runs after the standard text and image are drawn, so it paints
            // on top of them.
            base.DrawForeground(context);
            this.OnOwnerDraw(new DrawEventArgs(context));
        }

        /// <inheritdoc/>
        protected override void DrawBackground(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            // The fill comes after the base background, so the solid colour covers it inside
            // BoundsWithoutPadding and leaves the padding ring untouched.
            base.DrawBackground(context);

            // With InRibbonOnly, the fill happens only when the direct parent is a RibbonGallery.
            // Under any other parent, only Always fills.
            if (this.FillMode == GalleryButtonBackgroundFillMode.Always
                || (this.FillMode == GalleryButtonBackgroundFillMode.InRibbonOnly
                    && this.ParentItem is Zaldaren.Ribbon.Items.Containers.RibbonGallery))
            {
                using (SolidBrush brush = new SolidBrush(this.Background))
                {
                    context.Graphics.FillRectangle(brush, this.BoundsWithoutPadding);
                }
            }
        }

        /// <summary>
        /// Gets or sets when the background of the button is filled with the
        /// <see cref="Zaldaren.Ribbon.Items.GalleryButton.Background"/> color.
        /// </summary>
        /// <value>The default value is <see cref="Zaldaren.Ribbon.GalleryButtonBackgroundFillMode.InRibbonOnly"/>.</value>
        [Category("Appearance")]
        [DefaultValue(typeof(GalleryButtonBackgroundFillMode), "InRibbonOnly")]
        [Description("Indicates when the background of the button is filled.")]
        public GalleryButtonBackgroundFillMode FillMode
        {
            get
            {
                return this.fillMode;
            }
            set
            {
                this.fillMode = value;
                this.InvalidateDrawing();
            }
        }

        /// <summary>
        /// Gets or sets the color with which to fill the background if the
        /// <see cref="Zaldaren.Ribbon.Items.GalleryButton.FillMode"/> property is set up with that behavior.
        /// </summary>
        /// <value>The default value is <see cref="System.Drawing.SystemColors.Window"/>.</value>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Window")]
        [Description("The color with which to fill the background.")]
        public Color Background
        {
            get
            {
                return this.background;
            }
            set
            {
                this.background = value;
                this.InvalidateDrawing();
            }
        }

        /// <inheritdoc/>
        protected override Rectangle DrawingBounds
        {
            get
            {
                // Inflate adds each amount on both sides. A 64 x 48 button gives Inflate(68, 51),
                // which is 200 x 150.
                Rectangle result = this.Bounds;
                result.Inflate(
                    Convert.ToInt32(this.Bounds.Width * (1.0 + this.zoomFactor)),
                    Convert.ToInt32(result.Height * (1.0 + this.zoomFactor))
                    );

                return result;
            }
        }

        /// <inheritdoc/>
        internal override void Draw(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            // Items that have not been laid out are skipped entirely, so BeginContainer never
            // receives an empty rectangle.
            if (this.Bounds == Rectangle.Empty)
            {
                return;
            }

            System.Drawing.Drawing2D.GraphicsContainer container = null;
            // The text flag is static and shared by every item, so its value is saved here and
            // restored after the scaled draw.
            bool savedUseGdiPlus = Zaldaren.Ribbon.Rendering.IndependentText.useGdiPlus;

            if (this.zoom == true)
            {
                // Scaling also applies while AnimationContext is set, so the zoom follows the
                // highlight factor rather than only the hot state.
                if (this.Hot == true
                    || AnimationContext != null)
                {
                    double factor;
                    double highlightFactor;

                    this.GetHighlightInformation(out factor, out highlightFactor);

                    // A zero factor means no scale, so no container is opened and the plain draw
                    // path is used.
                    if (factor != 0.0)
                    {
                        Rectangle bounds = this.Bounds;
                        bounds.Inflate(
                            Convert.ToInt32(this.zoomFactor * bounds.Width * factor),
                            Convert.ToInt32(this.zoomFactor * bounds.Height * factor)
                            );

                        // BeginContainer maps Bounds onto the inflated rectangle, so everything
                        // base.Draw paints is scaled. GDI+ text is forced because GDI text output
                        // does not follow the Graphics transform.
                        container = context.Graphics.BeginContainer(bounds, this.Bounds, GraphicsUnit.Pixel);
                        Zaldaren.Ribbon.Rendering.IndependentText.useGdiPlus = true;
                    }
                }
            }

            base.Draw(context);

            // Restoring happens only when a container was opened. The flag is reset before the
            // container is closed.
            if (container != null)
            {
                Zaldaren.Ribbon.Rendering.IndependentText.useGdiPlus = savedUseGdiPlus;
                context.Graphics.EndContainer(container);
            }
        }

        /// <inheritdoc/>
        public override bool TabStop
        {
            get
            {
                // Outside design mode, a button in a gallery shown in the ribbon is never a tab
                // stop. The setter still stores the value, and it applies in other parents.
                if (this.DesignMode == false
                    && ParentItem is Zaldaren.Ribbon.Items.Containers.Gallery
                    && (ParentItem as Zaldaren.Ribbon.Items.Containers.Gallery).InRibbon == true)
                {
                    return false;
                }

                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum size the item will adopt, despite any text and image it might contain.
        /// </summary>
        /// <value>The default value is (64,48).</value>
        /// <exception cref="ArgumentOutOfRangeException">The value assigned is less than 0.</exception>
        [Category("Layout")]
        [DefaultValue(typeof(Size), "64,48")]
        [Description("The minimum size the item will adopt, despite any text and image it might have.")]
        public Size MinimumSize
        {
            get
            {
                return this.minimumSize;
            }
            set
            {
                // Zero is allowed. Any change re-measures the item.
                if (value.Width < 0 || value.Height < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                this.minimumSize = value;
                this.InvalidateMeasure(false);
            }
        }

        protected override WidgetEdges DefaultPadding
        {
            get
            {
                // 4 px padding on every side.
                return new WidgetEdges(4, 4, 4, 4);
            }
        }
    }
}
