/*
 * Picture-change command that takes its replacement image from the AI image dialog. The overridden
 * GetReplacementImageInfoAsync forwards to the explicit interface implementation, which shows the
 * dialog and wraps the first returned image with the result's file name and generation data. After
 * a change, the storyline context is notified that an AI-generated picture replaced the old one.
 * Execution is gated on the AI assistant subscription.
 */
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Ai;
using Zaldaren.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using ElbeLia.Ai.Images.View;
using ElbeLia.Ai.Images.ViewModel;
using ElbeLia.Engagement;
using ElbeLia.Properties;
using Autofac;

namespace ElbeLia.Commands.Ai;

public sealed class ChangePictureFromAiCommand : ChangePictureCommand, IAiImageReplacementInfoProvider
{
    private IStorylineContext? storylineContext;

    public override string Text => Resources.InsertAiImageCommandText;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Resolved from the container on first use and cached in storylineContext.
    /// </summary>
    private IStorylineContext StorylineContext => storylineContext ??= ContainerFactoryBase.Container.Resolve<IStorylineContext>();

    public ChangePictureFromAiCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Ai16);
    }

    protected internal override Task<ReplacementImageInfo?> GetReplacementImageInfoAsync(IAsset? existingAsset = null)
    {
        // Casting to the interface routes the call to the explicit implementation below, so both
        // entry points share one dialog flow.
        return ((IAiImageReplacementInfoProvider)this).GetReplacementImageInfoAsync(existingAsset);
    }

    async Task<ReplacementImageInfo?> IAiImageReplacementInfoProvider.GetReplacementImageInfoAsync(IAsset? existingAsset)
    {
        // ConfigureAwait(true) resumes on the captured context once the dialog closes.
        AiImageResults replacementImages = await AiImageDialog.ShowDialogAsync(MainForm.Handle, true, false, existingAsset).ConfigureAwait(true);
        ReplacementImageInfo? replacementImageInfo;
        // Only the first image is used when several come back; an empty result yields null.
        if (replacementImages.Any())
        {
            replacementImageInfo = new ReplacementImageInfo(new ImageContainer(replacementImages.First().Image), replacementImages.FileName);
            replacementImageInfo.GenerationData = replacementImages.GenerationData;
        }
        else
        {
            replacementImageInfo = null;
        }
        return replacementImageInfo;
    }

    protected override void OnPictureChanged(IChangePicture pictureToChange, ReplacementImageInfo? replacementImageInfo)
    {
        base.OnPictureChanged(pictureToChange, replacementImageInfo);
        StorylineContext.NotifyAiGeneratedPictureReplaced(pictureToChange, replacementImageInfo, null);
    }

    protected override Task OnExecuteAsync(params object?[] values)
    {
        // Runs the base picture change only when the subscription check returns true; otherwise it
        // completes without doing anything.
        if (EngagementWindow.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
        {
            return base.OnExecuteAsync(values);
        }

        return Task.CompletedTask;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Visibility is set after the base update and overrides whatever the base chose.
        Visible = Features.AiAssistantSubscription.IsAvailable();
    }
}
