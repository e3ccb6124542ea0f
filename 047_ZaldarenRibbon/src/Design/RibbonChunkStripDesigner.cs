/*
 * Designer for the strip of ribbon chunks: it cannot be placed in a strip, and Initialize turns
 * off its arrow and border after base initialization.
 */
using Zaldaren.Ribbon.Items.Containers;

namespace Zaldaren.Ribbon.Design
{
    internal class RibbonChunkStripDesigner : StripLayoutDesigner
    {
        public RibbonChunkStripDesigner()
        {
            AllowPlaceInStrip = false;
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            DrawArrow = false;
            DrawBorder = false;
        }
    }
}
