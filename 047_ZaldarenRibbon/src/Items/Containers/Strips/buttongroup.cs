using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Rendering;
using System.Drawing.Design;
using System.ComponentModel.Design;
using static Zaldaren.Ribbon.Controls.RibbonManager;
using Zaldaren.Ribbon.Design;

namespace Zaldaren.Ribbon.Items.Containers.Strips
{
    /// <summary>
    /// A button group which can contain a list of <see cref="Button"/> widgets.
    /// </summary>
    [Designer(typeof(ButtonGroupDesigner))]
    [Description("Button Group")]
    public class ButtonGroup : StripLayout
    {
        public ButtonGroup()
        {
            // A 1-pixel gap between buttons leaves room for the light and dark edge lines drawn in
            // DrawBackground.
            ItemSpacing = 1;
            SeparatorSize = 4;
        }

        /// <summary>
        /// Gets the default padding for a ButtonGroup instance.
        /// </summary>
        protected override WidgetEdges DefaultPadding
        {
            get
            {
                return new WidgetEdges(1, 1, 1, 1);
            }
        }

        /// <summary>
        /// Draws the background of the widget.
        /// </summary>
        protected override void DrawBackground(RenderingContext context)
        {
            base.DrawBackground(context);
            // draw groups
            int startLeft = -1;
            int endRight = 0;
            foreach (WidgetBase child in Items)
            {
                if (!child.Visible || child.HiddenFromCurrentView)
                {
                    continue;
                }
                if (startLeft == -1)
                {
                    // Each strip extends one pixel past the outer edge of its first and last
                    // child; in right-to-left layout the children run from right to left, so the
                    // start is on the right.
                    startLeft = (RightToLeft) ? child.Bounds.Right + 1 : child.Bounds.Left - 1;
                }
                // A NewGroup child ends the previous strip at the last child's edge and starts a
                // new one. NewGroup on the first visible child is ignored, as no strip precedes
                // it.
                if (child.NewGroup && endRight != 0)
                {
                    context.Renderer.DrawButtonStripBackground(context, new Rectangle(RightToLeft ? endRight : startLeft, Bounds.Y, RightToLeft ? startLeft - endRight : endRight - startLeft, Bounds.Height));
                    startLeft = (RightToLeft) ? child.Bounds.Right + 1 : child.Bounds.Left - 1;
                }
                endRight = (RightToLeft) ? child.Bounds.Left - 1 : child.Bounds.Right + 1;
            }
            if (endRight != 0)
            {
                context.Renderer.DrawButtonStripBackground(context, new Rectangle(RightToLeft ? endRight : startLeft, Bounds.Y, RightToLeft ? startLeft - endRight : endRight - startLeft, Bounds.Height));
            }

            // Each visible button gets a faint white line on its left edge and a darker line on
            // its right, so adjacent buttons show a divider.
            using (Pen pLight = new Pen(Color.FromArgb(40, Color.White)))
            {
                using (Pen pDark = new Pen(Color.FromArgb(100, context.Renderer.ColorTable.ButtonGroupEdge1)))
                {
                    foreach (WidgetBase child in Items)
                    {
                        if (!child.Visible || child.HiddenFromCurrentView)
                        {
                            continue;
                        }
                        Rectangle childBounds = child.Bounds;
                        context.Graphics.DrawLine(pLight, childBounds.
                            X, childBounds.Y, childBounds.X, childBounds.Bottom - 1);
                        context.Graphics.DrawLine(pDark, childBounds.
                            Right, childBounds.Y, childBounds.Right, childBounds.Bottom - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a value that indicates whether the item is permitted to be parented by the instance.
        /// </summary>
        protected internal sealed override bool CanParentItem(WidgetBase item)
        {
            // Sealed, so derived groups still accept only Button children.
            return item is Button && base.CanParentItem(item);
        }

        /// <summary>
        /// Gets child type suggestions for the children editor.
        /// </summary>
        public override Type[] SuggestedChildTypes
        {
            get
            {
                return new Type[] { typeof(Button) };
            }
        }

        /// <summary>
        /// Gets or sets the space between each item in the widget.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(1)]
        public override int ItemSpacing
        {
            get
            {
                return base.ItemSpacing;
            }
            set
            {
                base.ItemSpacing = value;
            }
        }
    }
}
