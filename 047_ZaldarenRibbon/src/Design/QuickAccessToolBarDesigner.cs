/*
 * Designer for the quick access toolbar: a strip layout with its border adornment turned off.
 */
using Zaldaren.Ribbon.Items.Containers;

namespace Zaldaren.Ribbon.Design
{
    internal class QuickAccessToolBarDesigner : StripLayoutDesigner
    {
        public QuickAccessToolBarDesigner()
        {
            DrawBorder = false;
        }
    }
}
