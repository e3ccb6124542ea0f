using ApiModels = Zaldaren.ThreeSixty.Model.AI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Drawing;
using ElbeLia.AI.Chat.Workflows.QwenImageEdit;
using ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using Newtonsoft.Json.Linq;
using Serilog;
using SdImage = System.Drawing.Image;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit;

/// <summary>
/// Edits a picture with the Qwen image editing model guided by an enhanced prompt, reviews the
/// model result and edits it again when the review fails.
/// </summary>
internal sealed class QwenImageEditWorkflow : IQwenImageEditWorkflow
{
    internal const int PreviewMaxEdge = 1024;

    private const string ModelId = "qwen-image-2.1";
    private const string ReviewAgentResourceName =
        "ElbeLia.AI.Chat.Workflows.QwenImageEdit.Agents.QwenImageEditReviewAgent.yaml";
    private const string Resolution = "1K";
    private const int ReferenceMaxEdge = 1344;
    private const int VisibleAlpha = 16;
    private const double MinSeeThroughShare = 0.01;
    private const int ContentPercent = 1;

    private readonly IQwenPromptEnhancer promptEnhancer;
    private readonly IChatClient chatClient;
    private readonly TokenUsageRecorder tokenUsageRecorder;
    private readonly IAiConnect aiConnect;
    private readonly AiConnectImagesHelper imagesHelper;
    private readonly ILogger logger;

    public QwenImageEditWorkflow(
        IQwenPromptEnhancer promptEnhancer,
        IChatClient chatClient,
        IAiConnect aiConnect,
        AiConnectImagesHelper imagesHelper,
        TokenUsageRecorder tokenUsageRecorder,
        ILogger logger)
    {
        this.promptEnhancer = promptEnhancer;
        this.chatClient = chatClient;
        this.tokenUsageRecorder = tokenUsageRecorder;
        this.aiConnect = aiConnect;
        this.imagesHelper = imagesHelper;
        this.logger = logger.ForContext<QwenImageEditWorkflow>();
    }

    public async Task<QwenImageEditResult> EditAsync(QwenImageEditRequest request, CancellationToken cancellationToken)
    {
        string? errors = null;
        var hasTransparency = SeeThroughPixels.ShareOf(request.Picture) > 0;
        // Without an aspect ratio, or when extending to it leaves the picture size unchanged, the
        // result size stays null and the model sizes the result from the frame.
        var extendedSize = request.AspectRatio is null
            ? request.Picture.Size
            : QwenImageFrame.ExtendToAspectRatio(request.Picture.Size, request.AspectRatio);
        var resultSize = extendedSize == request.Picture.Size
            ? (Size?)null
            : QwenImageFrame.FitToAspectRatio(extendedSize, request.AspectRatio!);
        var fittedFrame = QwenImageFrame.Fit(request.Picture.Size);
        // With a result size the frame is exactly the fitted picture with no margin, so nothing is
        // cut from the result afterwards.
        var frame = resultSize is null
            ? fittedFrame
            : new QwenImageFrame(fittedFrame.Picture.Size, new Rectangle(Point.Empty, fittedFrame.Picture.Size));
        // The prompt gets the aspect ratio only when it actually changes the result size.
        var detectedAspectRatio = resultSize is null ? null : request.AspectRatio;

        var prompt = await WritePromptAsync(
            request, hasTransparency, detectedAspectRatio, null, cancellationToken).ConfigureAwait(false);
        var edit = await EditOnceAsync(
            request, frame, resultSize, hasTransparency, prompt, cancellationToken).ConfigureAwait(false);

        // Only a returned edit is reviewed; a null review or a passing review ends the workflow
        // after one edit.
        if (edit.HasValue &&
            (errors = await ReviewAsync(request, prompt, edit.Value.Bytes, cancellationToken).ConfigureAwait(false))
            is not null)
        {
            logger.Warning("The Qwen image edit review failed the result; editing again");
            // The retry prompt carries the previous instruction and the review errors so the
            // enhancer can correct them.
            prompt = await WritePromptAsync(
                request, hasTransparency, detectedAspectRatio, new { prompt = prompt.Instruction, errors },
                cancellationToken).ConfigureAwait(false);
            // When the second edit returns nothing, the first, failed result is kept instead of
            // losing it; the second edit is never reviewed.
            edit = await EditOnceAsync(
                request, frame, resultSize, hasTransparency, prompt, cancellationToken).ConfigureAwait(false) ?? edit;
        }

        if (edit is not { } result)
        {
            return null;
        }
        using var outputStream = new MemoryStream(result.Bytes);
        return new QwenImageEditResult(outputStream.ToBitmapImage(), result.Bytes, result.RemoteUrl);
    }

    /// <summary>
    /// Edits the picture once and returns the result bytes on the picture's canvas and the remote URL of
    /// the model image; <c>null</c> when nothing is returned.
    /// </summary>
    private async Task<(byte[] Bytes, string RemoteUrl)?> EditOnceAsync(
        QwenImageEditRequest request,
        QwenImageFrame frame,
        Size? resultSize,
        bool hasTransparency,
        QwenImageEditPrompt prompt,
        CancellationToken cancellationToken)
    {
        var imagePrompt = QwenPromptEnhancer.ToImagePrompt(prompt);
        // The framed picture always comes first among the base images, followed by the references
        // in request order.
        var referenceImages = new[] { CreateFramedDataUri(request.Picture, frame, prompt.Transparent) }
            .Concat(request.References.Select(CreateReferenceDataUri)).ToArray();
        var razorRequest = new AiConnectImageEditRequest
        {
            ModelId = ModelId,
            ImagePrompt = imagePrompt,
            BaseImages = referenceImages,
            ImageSize = resultSize is { } size
                ? FormattableString.Invariant($"{size.Width}x{size.Height}")
                : null,
            ShouldAutoDetectImageRatio = resultSize is null,
            ImageResolution = Resolution,
            ProduceTransparentImage = prompt.Transparent,
            Metadata = new AiConnectMetadata { ResourceId = request.ResourceId }
        };

        logger.Debug(
            "Editing a {Width}x{Height} picture in a {FrameWidth}x{FrameHeight} frame into a {ResultSize} " +
            "result with {ModelId}, {ReferenceCount} references, picture transparent {HasTransparency}, " +
            "result transparent {Transparent}: {Prompt}",
            request.Picture.Width, request.Picture.Height, frame.Size.Width, frame.Size.Height,
            razorRequest.ImageSize ?? "frame-sized", ModelId, request.References.Count, hasTransparency,
            prompt.Transparent, imagePrompt);
        var imageStopwatch = Stopwatch.StartNew();
        var imageResponse = await aiConnect.PostImageEditAsync(razorRequest, cancellationToken)
            .ConfigureAwait(false);
        logger.Information("{ModelId} answered the image edit in {ElapsedMs} ms", ModelId,
            imageStopwatch.ElapsedMilliseconds);

        if (imageResponse?.Outputs?.FirstOrDefault(output => !string.IsNullOrEmpty(output)) is not { } url)
        {
            return null;
        }
        if ((await imagesHelper.DownloadImageAsync(url, cancellationToken).ConfigureAwait(false)).Item2
            is not { Length: > 0 } resultBytes)
        {
            return null;
        }
        // Without a result size the model drew the frame, so the picture part is cut out; with a
        // result size a transparent result is shifted to line up with the picture's empty edges,
        // and an opaque result is kept as returned.
        var bytes = resultSize is null
            ? CutToPicture(resultBytes, frame)
            : prompt.Transparent
                ? AlignToPicture(resultBytes, request.Picture)
                : resultBytes;
        // An opaque result for a transparent edit is only logged and still returned.
        if (prompt.Transparent && IsOpaque(bytes))
        {
            logger.Warning("{ModelId} returned an opaque result for a transparent edit", ModelId);
        }
        return (bytes, url);
    }

    private Task<QwenImageEditPrompt> WritePromptAsync(
        QwenImageEditRequest request,
        bool hasTransparency,
        string aspectRatio,
        object previousAttempt,
        CancellationToken cancellationToken) =>
        promptEnhancer.EnhanceAsync(new QwenPromptEnhancerRequest(
            request.Picture, request.References, request.Request, request.Details,
            hasTransparency, request.TransparencyRequested, aspectRatio, previousAttempt), cancellationToken);

    /// <summary>
    /// Reviews the preview of the model <paramref name="imageBytes"/>; returns the errors or <c>null</c>
    /// when the review passes.
    /// </summary>
    private async Task<string> ReviewAsync(
        QwenImageEditRequest request, QwenImageEditPrompt prompt, byte[] imageBytes,
        CancellationToken cancellationToken)
    {
        // The review agent is loaded on every review; a missing resource throws instead of
        // silently passing the result.
        var agent = WorkflowAgent.LoadFromYaml(ReviewAgentResourceName) ??
                    throw new InvalidOperationException("The Qwen image edit review agent is missing.")
                        { Data = { ["ResourceName"] = ReviewAgentResourceName } };
        using var stream = new MemoryStream(imageBytes);
        using var result = SdImage.FromStream(stream);
        var chatMessages = new List<ApiModels.ChatMessage>(2)
        {
            ApiModels.ChatMessage.CreateSystemMessage(agent.Instructions),
            ApiModels.ChatMessage.CreateMultiImageMessage(
                [
                    CreatePreviewDataUri(imagesHelper, request.Picture, PreviewMaxEdge),
                    CreatePreviewDataUri(imagesHelper, result, PreviewMaxEdge)
                ],
                JsonHelper.SerializeToJson(new { request = request.Request, transparent = prompt.Transparent }))
        };
        ChatResponse<QwenImageEditReview> chatResponse;
        using (tokenUsageRecorder.Begin("ImageEdit.Qwen.Review"))
        {
            chatResponse = await chatClient
                .CompleteAsync<QwenImageEditReview>(chatMessages, agent.Options, cancellationToken)
                .ConfigureAwait(false);
        }
        var review = chatResponse?.Value;
        // A failing review with no errors still yields an empty string so the caller retries; a
        // missing response counts as a pass.
        return review is not null && !review.Pass ? review.Errors ?? string.Empty : null;
    }

    /// <summary>
    /// The reference sent to the model: the picture placed in its frame over a transparent background
    /// when the result is transparent and over magenta otherwise, as PNG.
    /// </summary>
    private string CreateFramedDataUri(SdImage picture, QwenImageFrame frame, bool isTransparent)
    {
        // the frame expressed in picture pixels
        var scaleX = (float)picture.Width / frame.Picture.Width;
        var scaleY = (float)picture.Height / frame.Picture.Height;
        var pictureUv = new RectangleF(
            -frame.Picture.X * scaleX, -frame.Picture.Y * scaleY,
            frame.Size.Width * scaleX, frame.Size.Height * scaleY);
        using var framed = Draw(picture, pictureUv, frame.Size, new Rectangle(Point.Empty, frame.Size),
            isTransparent ? Color.Transparent : Color.Magenta);
        return imagesHelper.GetImageDataUri(framed.ToByteArray(System.Drawing.Imaging.ImageFormat.Png),
            System.Drawing.Imaging.ImageFormat.Png);
    }

    /// <summary>
    /// A reference shrunk to the model limits, as PNG when it keeps transparency and otherwise as JPEG.
    /// </summary>
    private string CreateReferenceDataUri(SdImage reference)
    {
        var fit = reference.Size.ShrinkToFit(new Size(ReferenceMaxEdge, ReferenceMaxEdge));
        using var flattened = Draw(reference, fit, new Rectangle(Point.Empty, fit), Color.Transparent);
        // Only references that keep a see-through pixel pay for PNG; opaque ones are sent as
        // smaller JPEG.
        var format = flattened.HasTransparency(0) ? System.Drawing.Imaging.ImageFormat.Png
            : System.Drawing.Imaging.ImageFormat.Jpeg;
        return imagesHelper.GetImageDataUri(flattened.ToByteArray(format), format);
    }

    /// <summary>
    /// The image shrunk to fit <paramref name="maxEdge"/> and flattened over a magenta background, as the
    /// JPEG data URI of a review preview.
    /// </summary>
    internal static string CreatePreviewDataUri(AiConnectImagesHelper imagesHelper, SdImage image, int maxEdge)
    {
        var fit = image.Size.ShrinkToFit(new Size(maxEdge, maxEdge));
        // JPEG has no alpha, so the preview is flattened over magenta to keep see-through areas
        // visible to the reviewer.
        using var flattened = Draw(image, fit, new Rectangle(Point.Empty, fit), Color.Magenta);
        return imagesHelper.GetImageDataUri(flattened.ToByteArray(System.Drawing.Imaging.ImageFormat.Jpeg),
            System.Drawing.Imaging.ImageFormat.Jpeg);
    }

    /// <summary>
    /// The whole image drawn at the destination over a background, mirrored where the source runs past
    /// its border, on a 32 bit-per-pixel ARGB bitmap.
    /// </summary>
    private static Bitmap Draw(SdImage image, Size size, Rectangle destination, Color background) =>
        Draw(image, new RectangleF(0, 0, image.Width, image.Height), size, destination, background);

    /// <summary>
    /// The image source drawn at the destination over a background, mirrored where the source runs past
    /// its border, on a 32 bit-per-pixel ARGB bitmap.
    /// </summary>
    private static Bitmap Draw(SdImage image, RectangleF source, Size size, Rectangle destination, Color background)
    {
        var output = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        using var graphics = Graphics.FromImage(output);
        using var attributes = new System.Drawing.Imaging.ImageAttributes();
        // TileFlipXY mirrors the image at its borders so the edges of a scaled draw, and any
        // source beyond the image, are filled instead of fading to the background.
        attributes.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
        // The background is cleared first so areas outside the destination and see-through pixels
        // show it.
        graphics.Clear(background);
        graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
        graphics.DrawImage(image, destination, source.X, source.Y, source.Width, source.Height,
            GraphicsUnit.Pixel, attributes);
        return output;
    }

    /// <summary>
    /// Crops the model image down to the picture placed in its frame; the bytes are returned unchanged
    /// when nothing is cut.
    /// </summary>
    internal static byte[] CutToPicture(byte[] resultBytes, QwenImageFrame frame)
    {
        using var resultStream = new MemoryStream(resultBytes);
        using var resultImage = new Bitmap(resultStream);
        var crop = frame.PictureIn(resultImage.Size);
        // A crop covering the whole image leaves the bytes untouched and avoids re-encoding.
        if (crop.Size == resultImage.Size)
        {
            return resultBytes;
        }
        using var cropped = resultImage.Clone(crop, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        return AiConnectImagesHelper.CreateAssetBytes(cropped);
    }

    /// <summary>
    /// Shifts the model image so that its empty edges line up with the picture's, bounded by the model
    /// image's own empty edges. The bytes are returned unchanged when the picture is not a bitmap, either
    /// image has no visible content or no shift is needed.
    /// </summary>
    internal static byte[] AlignToPicture(byte[] resultBytes, SdImage picture)
    {
        // Only a Bitmap can be locked to measure its edges; any other picture, or one with no
        // content, leaves the result as returned.
        if (picture is not Bitmap { } pictureBitmap ||
            FindEmptyEdges(pictureBitmap, ContentPercent) is not { } pictureGaps)
        {
            return resultBytes;
        }
        using var resultStream = new MemoryStream(resultBytes);
        using var resultImage = new Bitmap(resultStream);
        // The result needs both measures: the 1 percent gaps to align against the picture, and the
        // 0 percent gaps to bound how far it may move.
        if (FindEmptyEdges(resultImage, ContentPercent) is not { } resultGaps ||
            FindEmptyEdges(resultImage, 0) is not { } reach)
        {
            return resultBytes;
        }
        // Each shift comes from the gaps at 1 percent content and is clamped to the gaps at 0
        // percent, so the image never moves by more than its fully empty margin and no visible
        // pixel is pushed off the canvas.
        var shift = new Point(
            Math.Clamp(QwenImageFrame.AlignShift(pictureGaps.Left, pictureGaps.Right, resultGaps.Left,
                resultGaps.Right), -reach.Left, reach.Right),
            Math.Clamp(QwenImageFrame.AlignShift(pictureGaps.Up, pictureGaps.Down, resultGaps.Up,
                resultGaps.Down), -reach.Up, reach.Down));
        if (shift.IsEmpty)
        {
            return resultBytes;
        }
        // The image is redrawn at the same size, offset by the shift, over a transparent
        // background.
        using var aligned = Draw(resultImage, resultImage.Size,
            new Rectangle(shift, resultImage.Size), Color.Transparent);
        return AiConnectImagesHelper.CreateAssetBytes(aligned);
    }

    /// <summary>
    /// Whether the share of see-through pixels in the image stays below the minimum.
    /// </summary>
    private static bool IsOpaque(byte[] imageBytes)
    {
        using var stream = new MemoryStream(imageBytes);
        using var image = new Bitmap(stream);
        // Below MinSeeThroughShare, one percent of the pixels, the image counts as opaque.
        return SeeThroughPixels.ShareOf(image) < MinSeeThroughShare;
    }

    /// <summary>
    /// The numbers of rows and columns at the left, top, right and bottom edges in which fewer than
    /// <paramref name="contentPercent"/> percent of the pixels are visible; <c>null</c> when no row or
    /// column has content. With 0 percent any visible pixel counts as content.
    /// </summary>
    private static (int Left, int Up, int Right, int Down)? FindEmptyEdges(Bitmap image, int contentPercent)
    {
        var rows = new int[image.Height]; // visible pixels per row
        var columns = new int[image.Width]; // visible pixels per column
        var bits = image.LockBits(new Rectangle(Point.Empty, image.Size), System.Drawing.Imaging.ImageLockMode.ReadOnly,
            System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        try
        {
            var row = new int[image.Width];
            for (var y = 0; y < image.Height; y++)
            {
                // Rows are copied one at a time from Scan0 plus y times Stride because a locked
                // row can be padded past Width pixels.
                System.Runtime.InteropServices.Marshal.Copy(bits.Scan0 + (y * bits.Stride), row, 0, row.Length);
                for (var x = 0; x < row.Length; x++)
                {
                    // The top byte of a 32 bit ARGB pixel is alpha; pixels with alpha below
                    // VisibleAlpha count as empty, so faint fringes do not shift the edges.
                    if ((uint)row[x] >> 24 >= VisibleAlpha)
                    {
                        rows[y]++;
                        columns[x]++;
                    }
                }
            }
        }
        finally
        {
            image.UnlockBits(bits);
        }
        // A line counts as content only when it has at least one visible pixel and its visible
        // count reaches contentPercent percent of its length; with 0 percent any visible pixel
        // qualifies, with 1 percent a 500-pixel row needs 5 visible pixels.
        bool EmptyLine(int count, int length) => count > 0 && count * 100 >= length * contentPercent;
        var up = Array.FindIndex(rows, count => EmptyLine(count, image.Width));
        var left = Array.FindIndex(columns, count => EmptyLine(count, image.Height));
        // Left and up are the indices of the first content column and row; right and down count
        // the empty lines after the last content column and row, so a 100-pixel-wide image whose
        // last content column is 89 gives a right gap of 10.
        return up < 0 || left < 0
            ? null
            : (left, up, image.Width - 1 - Array.FindLastIndex(columns, count => EmptyLine(count, image.Height)),
                image.Height - 1 - Array.FindLastIndex(rows, count => EmptyLine(count, image.Width)));
    }
}
