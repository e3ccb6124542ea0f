/*
 * A button labeled with the localized Subscribe text that, when executed, opens the subscription
 * address from IUrls through the URL handler.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.Deployment.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class SubscribeButton : ButtonBase, ISubscribeButton
{
    private readonly IUrlHandler urlHandler;
    private readonly IUrls urls;

    public SubscribeButton(IDispatcher dispatcher, IUrlHandler urlHandler, IUrls urls)
        : base(dispatcher)
    {
        this.urlHandler = urlHandler;
        this.urls = urls;
        Text = Properties.Resources.Subscribe;
    }

    public override void Execute(object parameter)
    {
        // The command parameter is ignored, and every execution opens the same address.
        urlHandler.Open(urls.Subscribe, true);
    }
}
