/*
 * Adds a ribbon button that removes the pictogram by setting it to None. The button is always
 * visible and enabled.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictogramNoneCommand : BaseCommand
{
    internal RibbonPictogramNoneCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.BlankWindow_16x);
        QuickAccessKey = "R";
    }

    public override string Text => Properties.Resources.RemoveIcon;

    public override string ToolTipTitle => Properties.Resources.RemoveIconToolTip;

    protected override void OnExecute(params object[] values)
    {
        // Choosing None stands for removal; no undo group is opened here.
        FormatterContext.Pictogram = Enums.Pictogram.None;
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
    }
}
