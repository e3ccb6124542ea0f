/*
 * Large ribbon spelling button that keeps the base spelling command's update logic but is always
 * visible.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonSpellingCommand : SpellingCommand
{
    internal RibbonSpellingCommand()
    {
        Image = Resources.StockResources.GetSharedImage(StockImages.Q4);
        QuickAccessKey = "SP";
    }

    public override string Text => Properties.Resources.RibbonSpellingCommandText;

    protected override void OnUpdate()
    {
        // The base update runs first so its Enabled state is kept; only Visible is forced on.
        base.OnUpdate();
        Visible = true;
    }
}
