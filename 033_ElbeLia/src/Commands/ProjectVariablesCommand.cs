/*
 * Ribbon reference entry for project variables. Its image, text and tooltip are set once in the
 * constructor; the get-only properties cannot change afterwards.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Design = Zaldaren.Design.Properties.Resources;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

internal class ProjectVariablesCommand : RibbonReferenceCommand
{
    public override string Text { get; }

    public override string ToolTipTitle { get; }

    public ProjectVariablesCommand()
    {
        Image = StockResources.GetImage(StockImages.VariablesMedium32);
        Text = Resources.ResourcesMenuAllVariablesDotDotDot;
        ToolTipTitle = Zaldaren.Design.Properties.Resources.TriggersManagerButtonVariablesTooltip;
    }
}
