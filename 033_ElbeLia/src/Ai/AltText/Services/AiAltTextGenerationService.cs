using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Design;
using Zaldaren.Design.Ai.AltText.Services;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Web;
using Zaldaren.Windows.Forms;
using DesignResources = Zaldaren.Design.Properties.Resources;
using SharedResources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Ai.AltText.Services;

/// <summary>
/// Alt text from AI Connect's image captions, in their screen-reader form; keeps the assets whose
/// alt text is being made, so checkers and import do not ask twice.
/// </summary>
public sealed class AiAltTextGenerationService : IAiAltTextGenerationService
{
    /// <summary>
    /// The longest edge of the picture sent, as the asset items scale theirs.
    /// </summary>
    private const int MaxAltTextImageDimension = 512;

    private readonly IAiConnect aiConnect;
    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly ConcurrentDictionary<Guid, byte> pendingAssets = new();

    public AiAltTextGenerationService(IAiConnect aiConnect, JoinableTaskFactory joinableTaskFactory)
    {
        this.aiConnect = aiConnect;
        this.joinableTaskFactory = joinableTaskFactory;
    }

    public async Task<string> GenerateAiAltTextAsync(IThumbnailFactory thumbnailFactory, CancellationToken cancellationToken = default)
    {
        using IThumbnail thumbnail = await Task.Run(() => thumbnailFactory.GetThumbnail(MaxAltTextImageDimension, Guid.NewGuid()), cancellationToken).ConfigureAwait(false);
        return await GenerateAiAltTextAsync(thumbnail.Image, cancellationToken).ConfigureAwait(false);
    }

    public async Task<string> GenerateAiAltTextAsync(Image image, CancellationToken cancellationToken = default)
    {
        string imageDataUri = HttpUtility.GetImageDataUri(image.ToByteArray(ImageFormat.Png), "png");
        AiConnectImageCaption caption = await aiConnect.PostImageCaptionAsync(imageDataUri, AiConnectImageCaptionMode.Accessible, cancellationToken).ConfigureAwait(false);
        return caption?.Caption?.Trim() ?? string.Empty;
    }

    /// <summary>
    /// Asks once before the checker sends every picture of the project on launch; the question
    /// stays on unless the user ticks the box and answers Yes.
    /// </summary>
    public async Task<bool> UserAgreesToUploadInBulkOnLaunchAsync()
    {
        if (!Workspace.ShowAiAltTextUploadImageInBulkOnLaunchPrompt)
        {
            return true;
        }

        await joinableTaskFactory.SwitchToMainThreadAsync();
        bool dontAskAgain = false;
        if (MessageBoxEx.Show(DesignResources.AiAltTextBulkUploadImageMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question, ref dontAskAgain, SharedResources.DontAskAgain) != DialogResult.Yes)
        {
            return false;
        }

        Workspace.ShowAiAltTextUploadImageInBulkOnLaunchPrompt = !dontAskAgain;
        return true;
    }

    public void MarkAssetAltTextGenerationPending(Guid assetGuid) => pendingAssets[assetGuid] = 0;

    public void ClearAssetAltTextGenerationPending(Guid assetGuid) => pendingAssets.TryRemove(assetGuid, out _);

    public bool IsAssetAltTextGenerationPending(Guid assetGuid) => pendingAssets.ContainsKey(assetGuid);
}
