/*
 * Opens a fixed account profile link through CommonUtils.OpenLink. Visibility follows the base
 * class's account-menu availability.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using ElbeLia.Shared;
using Zaldaren;

namespace ElbeLia.Commands;

/// <summary>
/// It has no shortcut and uses the My_Account shared image.
/// </summary>
internal sealed class RibbonAccountViewOnlineCommand : RibbonAccountSessionCommandBase
{
    public RibbonAccountViewOnlineCommand()
    {
        Shortcut = Shortcut.None;

        Image = SR.GetSharedImage(SharedImages.My_Account);
    }

    public override string Text => Resources.AccountViewOnline;

    public override string ToolTipTitle => Resources.AccountViewOnlineToolTip;

    protected override void OnExecute(params object[] values)
    {
        CommonUtils.OpenLink("https://account.example/profile");
    }
}
