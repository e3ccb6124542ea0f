/*
 * Signs the current account out after the user confirms a yes/no warning. It uses the sign-in
 * service resolved in the constructor.
 */
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using ElbeLia.Shared;
using static Zaldaren.Windows.Forms.MessageBoxEx;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using System.Windows.Forms;

namespace ElbeLia.Commands;

internal sealed class RibbonAccountSignOutCommand : RibbonAccountSessionAsyncCommandBase
{
    readonly ISignIn signIn;

    public RibbonAccountSignOutCommand()
    {
        Image = SR.GetSharedImage(SharedImages.SignOut);

        signIn = ContainerFactoryBase.Container.Resolve<ISignIn>();
    }

    public override string Text => Resources.AccountSignOut;

    public override string ToolTipTitle => Resources.AccountSignOutToolTip;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Without a session, or when not signed in, nothing is shown or done.
        if (CurrentSession is null || !IsSignedIn)
        {
            return;
        }

        var message = Resources.AccountSignOutConfirmMessage;

        // Any answer other than Yes cancels the sign-out.
        if (ShowWarning(message, MessageBoxButtons.YesNo) != DialogResult.Yes)
        {
            return;
        }

        // Nothing runs after this await, so resuming off the calling context has no effect here.
        await signIn.SignOutAsync(CurrentSession).ConfigureAwait(false);
    }
}
