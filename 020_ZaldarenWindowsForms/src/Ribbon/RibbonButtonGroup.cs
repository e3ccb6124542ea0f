/*
 * Sealed subclass of ButtonGroup that adds no members of its own.
 */
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers.Strips;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public sealed class RibbonButtonGroup : ButtonGroup
    {
        public RibbonButtonGroup()
        {
        }
    }
}
