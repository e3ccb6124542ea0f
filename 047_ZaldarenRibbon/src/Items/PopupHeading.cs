using System.Windows.Forms;
using Zaldaren.Ribbon.Rendering;
using System.ComponentModel;
using System.Drawing;

namespace Zaldaren.Ribbon.Items
{
    /// <summary>
    /// Represents a headng in a menu, combo box list or gallery.
    /// </summary>
    [Description("Heading")]
    public class PopupHeading : WidgetBase
    {
        /// <summary>
        /// Computed once for all headings from Control.DefaultFont. Later font changes are not
        /// reflected.
        /// </summary>
        private static int popupHeadingHeight;
        private static bool calculatedMetrics;

        /// <summary>
        /// Creates a new <see cref="Zaldaren.Ribbon.Items.PopupHeading"/> object.
        /// </summary>
        public PopupHeading()
        {
        }

        internal static int PopupHeadingHeight
        {
            get
            {
                if (calculatedMetrics == false)
                {
                    CalculateMetrics();
                }

                return popupHeadingHeight;
            }
        }

        private static void CalculateMetrics()
        {
            // The default font height plus 6 px.
            popupHeadingHeight = Control.DefaultFont.Height + 6;
            calculatedMetrics = true;
        }

        /// <inheritdoc/>
        protected override void DrawForeground(RenderingContext context)
        {
            base.DrawForeground(context);

            // An empty heading draws nothing beyond the base foreground.
            if (this.Text.Length == 0)
            {
                return;
            }

            context.Renderer.DrawPopupHeading(context, this.BoundsWithoutPadding, this.Text, this.Font, context.StandardNearsideText, false);
        }

        /// <inheritdoc/>
        protected override Size MeasureCore(RenderingContext context)
        {
            // An empty heading is measured as "|", so it still gets a text width from the
            // renderer.
            string usedText = (this.Text.Length != 0) ? this.Text : "|";

            Size preferred = context.Renderer.MeasurePopupHeadingText(context, usedText, this.Font, context.StandardNearsideText);

            // 16 is the standard size of an icon, and a standard popup heading should not have a space
            // on its right
            preferred.Width += 20;

            // Subtract 1 because popup lists have a white line on each side (top and bottom), and this way the popup heading does not
            // seperate. Please note this would not happen if these line was part of the content of the
            // popup lists, but putting them there would mean windows would need all content during
            // rendering.
            preferred.Height = PopupHeading.PopupHeadingHeight - 1;

            return preferred;
        }

        /// <summary>
        /// Gets or sets the image of the item. This property is inherited from
        /// <see cref="Zaldaren.Ribbon.Items.WidgetBase"/>, but is not used by
        /// <see cref="Zaldaren.Ribbon.Items.PopupHeading"/>.
        /// </summary>
        [Browsable(false)]
        public override Image Image
        {
            get
            {
                return base.Image;
            }
            set
            {
                base.Image = value;
            }
        }

        protected override WidgetEdges DefaultPadding
        {
            get
            {
                // 1 px padding left and right only.
                return new WidgetEdges(1, 0, 1, 0);
            }
        }
    }
}
