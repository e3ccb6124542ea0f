/*
 * Strip layout that measures to zero size when none of its items is visible, and otherwise
 * measures as its base does.
 */
using System.Drawing;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Windows.Forms.Ribbon
{

    public class RibbonStripLayout : StripLayout
    {

        protected override Size MeasureCore(RenderingContext context)
        {
            // An empty Items collection also measures as Size.Empty, so hidden or empty strips
            // collapse to zero size.
            var hasVisibleItem = false;
            foreach (WidgetBase widget in Items)
            {
                if (widget.Visible)
                {
                    hasVisibleItem = true;
                    break;
                }
            }

            if (!hasVisibleItem)
            {
                return Size.Empty;
            }

            return base.MeasureCore(context);
        }


        #region Constructors

        public RibbonStripLayout(WidgetBase[] items, LayoutDirection layoutDirection)
         : base(items, layoutDirection)
        { }

        public RibbonStripLayout()
        {
        }

        #endregion
    }
}
