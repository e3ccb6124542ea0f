/*
 * Strip layout designer for status bar strips, with AllowPlaceInStrip set to false.
 */
using Zaldaren.Ribbon.Items.Containers;

namespace Zaldaren.Ribbon.Design
{
    internal class StatusBarStripDesigner : StripLayoutDesigner
    {
        public StatusBarStripDesigner() : base()
        {
            this.AllowPlaceInStrip = false;
        }
    }
}
