/*
 * GuidesCommand subclass with a grid icon and its own text and tooltip. The constructor sets
 * Enabled and Visible to true, and the empty OnUpdate override does not recompute them.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShowGridsAndGuidesCommand : GuidesCommand
    {
        public override string Text => Zaldaren.Design.Properties.Resources.GridsAndGuidesCommandText;

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.GridsAndGuidesCommandTooltip;

        public RibbonShowGridsAndGuidesCommand()
        {
            this.Image = StockResources.GetSharedImage(StockImages.Grid);
            this.Enabled = this.Visible = true;
        }

        protected override void OnUpdate()
        {
        }
    }
}
