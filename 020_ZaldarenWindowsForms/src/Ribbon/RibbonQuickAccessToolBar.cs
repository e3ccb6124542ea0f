/*
 * Quick access toolbar for the custom ribbon that removes all default padding and margin and
 * spaces its items 4 pixels apart. It keeps the owning ribbon passed to its constructor.
 */
using System.Windows.Forms;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;

using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public sealed class RibbonQuickAccessToolBar : QuickAccessToolBar
    {
        readonly CustomRibbon ribbon;


        protected override WidgetEdges DefaultPadding
        {
            get
            {
                return WidgetEdges.Empty;
            }
        }

        protected override WidgetEdges DefaultMargin
        {
            get
            {
                return WidgetEdges.Empty;
            }
        }
        /// <summary>
        /// The getter always reports the empty default margin, whatever was last assigned. The
        /// setter still hands the value to the base.
        /// </summary>
        public override WidgetEdges Margin
        {
            get
            {
                return DefaultMargin;
            }
            set
            {
                base.Margin = value;
            }
        }


        public RibbonQuickAccessToolBar(CustomRibbon ribbon)
        {
            this.ribbon = ribbon;

            ItemSpacing = 4;
        }
    }
}
