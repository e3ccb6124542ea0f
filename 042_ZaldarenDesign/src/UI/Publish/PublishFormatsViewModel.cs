/*
 * Copies a target's publish settings into working fields, pushes them into the view and follows
 * the view's change events. Show runs the dialog modally and writes the working values back to the
 * target only when the result is OK, so cancelling leaves the target untouched. The view is wired
 * in the constructor, so the subscriptions exist before Show opens it.
 */
using System;
using System.Windows.Forms;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.UI.Publish;

/// <summary>
///     A view model for publish formats.
/// </summary>
public sealed class PublishFormatsViewModel
{
    private readonly IPublishFormatsView publishFormatsView;
    private readonly IMobileTargetProperties targetProperties;

    public PublishFormatsViewModel(IPublishFormatsView publishFormatsView, IMobileTargetProperties targetProperties)
    {
        this.publishFormatsView = publishFormatsView;
        this.targetProperties = targetProperties;

        // default settings
        allowDownloading = targetProperties.AllowOffline;
        publishFormat = targetProperties.Format;
        useMobilePlayer = targetProperties.UseMobilePlayer;

        // update the publish format dialog
        publishFormatsView.SetState(publishFormat, useMobilePlayer, allowDownloading);
        // SetState and UpdateView run before the handlers are attached, so change events caused by
        // the initial state are not handled, and a non-HTML5 target format throws from the
        // constructor.
        UpdateView();

        // subscribe to publish format changes
        publishFormatsView.AllowDownloadingChanged += (_, args) => allowDownloading = args.Value;
        publishFormatsView.UseMobilePlayerChanged += (_, args) =>
        {
            useMobilePlayer = args.Value;
            UpdateView();
        };
        publishFormatsView.PublishFormatChanged += (_, args) =>
        {
            publishFormat = args.Value;
            UpdateView();
        };
    }

    private bool allowDownloading;

    private PublishFormat publishFormat;
    private bool useMobilePlayer;

    public void Show(IWin32Window parent)
    {
        var result = publishFormatsView.ShowDialog(parent);
        if (result != DialogResult.OK)
        {
            return;
        }
        // All three values are written together. Each comes either from the target at construction
        // or from the latest view event.
        targetProperties.Format = publishFormat;
        targetProperties.UseMobilePlayer = useMobilePlayer;
        targetProperties.AllowOffline = allowDownloading;
    }

    private void UpdateView()
    {
        // Any format other than HTML5 throws; for HTML5 both options are always disabled.
        if (publishFormat != PublishFormat.HTML5)
        {
            throw new ArgumentOutOfRangeException();
        }
        publishFormatsView.UseMobilePlayerEnabled = false;
        publishFormatsView.AllowDownloadingEnabled = false;
    }
}
