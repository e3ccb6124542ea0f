/*
 * Provides the ribbon's account menu entry, showing the shared account image and localized label;
 * running it does nothing itself.
 */
using Zaldaren.Design.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands;

internal sealed class AccountMenuItemCommand : RibbonAccountSessionCommandBase
{
    public AccountMenuItemCommand()
    {
        Image = SR.GetSharedImage(SharedImages.Account);
    }

    public override string Text => Resources.AccountMenuItem;
    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }
}
