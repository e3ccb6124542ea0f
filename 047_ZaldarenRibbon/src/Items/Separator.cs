using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items
{
    /// <summary>
    /// Represents a separator of the same orientation as the widget it belongs to.
    /// </summary>
    public class Separator : WidgetBase
    {
        /// <summary>
        /// The length along the line. The thickness is fixed at 2 px by MeasureCore.
        /// </summary>
        private int size = 18;

        /// <summary>
        /// Creates a new <see cref="Zaldaren.Ribbon.Items.Separator"/> object.
        /// </summary>
        public Separator()
        {
        }

        /// <inheritdoc/>
        protected override Size MeasureCore(RenderingContext context)
        {
            // In a vertical strip the separator is horizontal, size wide and 2 tall. Under any
            // other parent, or with no parent, it is vertical, 2 wide and size tall.
            StripLayout strip = this.ParentItem as StripLayout;

            if (strip != null && strip.LayoutDirection == LayoutDirection.Vertical)
            {
                return new Size(this.size, 2);
            }
            else
            {
                return new Size(2, this.size);
            }
        }

        /// <inheritdoc/>
        protected override void DrawForeground(RenderingContext context)
        {
            base.DrawForeground(context);
            context.Renderer.DrawSeparator(context, this.BoundsWithoutPadding);
        }

        protected override void OnParentChanged()
        {
            base.OnParentChanged();
            // Orientation depends on the parent, so a move must re-measure.
            this.InvalidateMeasure();
        }

        protected override WidgetEdges DefaultMargin
        {
            get
            {
                // 1 px margin on every side.
                return new WidgetEdges(1);
            }
        }

        /// <summary>
        /// Gets or sets the size of the separator, a.k.a. its length.
        /// </summary>
        /// <value>The default value is 18.</value>
        /// <exception cref="ArgumentOutOfRangeException">The value assigned is less than 2.</exception>
        [Category("Layout")]
        [DefaultValue(18)]
        [Description("Indicates the size of the separator.")]
        public int Size
        {
            get
            {
                return this.size;
            }
            set
            {
                // Values below 2 throw. 2 matches the fixed thickness.
                if (value < 2)
                {
                    throw new System.ArgumentOutOfRangeException("value");
                }

                if (value != this.size)
                {
                    this.size = value;
                    this.InvalidateMeasure();
                }
            }
        }

        /// <inheritdoc/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            // Hidden from the designer and never serialized. DrawForeground draws only the line,
            // so Text has no visible effect.
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the tooltip a tooltip to this widget.
        /// This property is inherited from <see cref="Zaldaren.Ribbon.Items.WidgetBase"/>,
        /// but is not used by <see cref="Zaldaren.Ribbon.Items.Separator"/>.
        /// </summary>
        [Browsable(false)]
        public override ToolTips.SuperToolTip ToolTip
        {
            get
            {
                return base.ToolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }

        /// <summary>
        /// Gets or sets the image of the item. This property is inherited from
        /// <see cref="Zaldaren.Ribbon.Items.WidgetBase"/>, but is not used by
        /// <see cref="Zaldaren.Ribbon.Items.Separator"/>.
        /// </summary>
        [Browsable(false)]
        public override Image Image
        {
            // Hidden from the designer. The separator draws no image.
            get
            {
                return base.Image;
            }
            set
            {
                base.Image = value;
            }
        }

        /// <summary>
        /// Gets or sets the shortcut for this widget.
        /// This property is inherited from <see cref="Zaldaren.Ribbon.Items.WidgetBase"/>.
        /// </summary>
        [Browsable(false)]
        public override Keys Shortcut
        {
            get
            {
                return base.Shortcut;
            }
            set
            {
                base.Shortcut = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to draw the text in the
        /// <see cref="Zaldaren.Ribbon.Items.WidgetBase.ForeColor"/>.
        /// This property is inherited from <see cref="Zaldaren.Ribbon.Items.WidgetBase"/>.
        /// </summary>
        [Browsable(false)]
        public override bool UseForeColor
        {
            get
            {
                return base.UseForeColor;
            }
            set
            {
                base.UseForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the widget.
        /// This property is inherited from <see cref="Zaldaren.Ribbon.Items.WidgetBase"/>.
        /// </summary>
        [Browsable(false)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets an accellerator for this widget.
        /// This property is inherited from <see cref="Zaldaren.Ribbon.Items.WidgetBase"/>.
        /// </summary>
        [Browsable(false)]
        public override string QuickAccessKey
        {
            get
            {
                return base.QuickAccessKey;
            }
            set
            {
                base.QuickAccessKey = value;
            }
        }
    }
}
