/*
 * Chooses the eye image for a ToC tree node: the open eye for a visible node, the muted eye for a
 * hidden or null node.
 */
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public static class TocVisibilityButtonHelper
    {
        public static System.Drawing.Image GetVisiblityImage(TocTreeNode node)
        {
            if (node != null && !node.IsHidden)
                return StockResources.GetSharedImage(StockImages.EyeWrite);

            return StockResources.GetSharedImage(StockImages.EyeMute);
        }
    }
}
