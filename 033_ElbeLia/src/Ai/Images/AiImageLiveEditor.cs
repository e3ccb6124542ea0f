using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;
using ElbeLia.AI.Utils;
using Zaldaren.Wpf;
using Microsoft.VisualStudio.Threading;
using Serilog;
using Size = System.Drawing.Size;

namespace ElbeLia.Ai.Images
{
    /// <summary>
    /// The editor for painted areas: it plans and cuts out the part of the picture being edited,
    /// sends it to the model as tries at once, checks the tries against each other, and keeps the best one or sends the best back with what is wrong, as many times
    /// as it was set to go round, layering every try for the designer to flick through.
    /// </summary>
    internal sealed class AiImageLiveEditor : IAiImageLiveEditor
    {
        /// <summary>How far beyond the part the model is shown, as a share of the part's own size, so an edit that needs to see what is around it can.</summary>
        private const double ContextShare = 0.1;

        /// <summary>The longest side, in pixels, an area's thumbnail is made.</summary>
        private const int ThumbnailMaxEdge = 96;

        /// <summary>How far past the drawn area its thumbnail reaches, as a share of the area's own size.</summary>
        private const double ThumbnailMargin = 0.15;

        /// <summary>The longest side, in pixels, a remembered version's thumbnail is made.</summary>
        private const int VersionThumbnailMaxEdge = 240;

        /// <summary>The shortest a part is sent in, so a part too small to draw and read is sent bigger.</summary>
        private const int MinimumPartPixels = 512;

        /// <summary>The longest side, in pixels, of the picture the model is shown to plan the edit.</summary>
        private const int PreviewMaxEdge = 512;

        /// <summary>The most pixels the pictures the tries are checked at can have.</summary>
        private const int ReviewMaxPixels = 1024 * 1024;

        /// <summary>The quality the part sent to be edited is saved at, so the model can read small detail back off it.</summary>
        private const int JpegQuality = 95;

        /// <summary>The quality the pictures the model is shown to plan an edit are saved at.</summary>
        private const int PreviewJpegQuality = 85;

        /// <summary>How see-through the fill is over the area being edited, so the detail under it can still be read.</summary>
        private const byte AreaPreviewFillAlpha = 80;

        /// <summary>How thick the outline is over the area being edited, in pixels of the rendered picture.</summary>
        private const double AreaPreviewOutline = 3;

        /// <summary>The level at and above which a mask pixel is treated as part of the area being edited.</summary>
        private const byte MaskThreshold = 128;

        /// <summary>How many bytes a pixel takes in a Bgra32 buffer.</summary>
        private const int BytesPerPixel = 4;

        /// <summary>Where an alpha value stands in a Bgra32 pixel.</summary>
        private const int AlphaOffset = 3;

        /// <summary>The most pixels the whole picture is shown at when the model plans an edit.</summary>
        private const int WholeMaxPixels = 1_000_000;

        /// <summary>How much of the part's detail the whole picture has to keep for it to be sent instead of the part.</summary>
        private const double WholeDetailShare = 0.6;

        /// <summary>The alpha at and above which a pixel counts as drawn when a layer is trimmed.</summary>
        private const byte TrimAlpha = 4;

        /// <summary>The alpha below which a pixel counts as transparent.</summary>
        private const byte TransparentAlpha = 250;

        /// <summary>The share of the part, as a percentage, the area being edited has to cover for the edit to be kept whole rather than slimmed.</summary>
        private const int WholePercent = 95;

        /// <summary>How far the mask is faded out, as a share of its longest side.</summary>
        private const double MaskFadeShare = 0.1;

        /// <summary>How close two DPI values have to be to count as the same, past floating point error.</summary>
        private const double DpiTolerance = 0.01;

        /// <summary>The picture sizes to choose the part from, all with sides the model accepts and all holding the same number of pixels at most, so the image costs the same to send whatever the part's shape.</summary>
        private static readonly IReadOnlyList<Size> ModelSizes = new[]
        {
            new Size(1024, 1024),
            new Size(1184, 864),
            new Size(864, 1184),
            new Size(1248, 832),
            new Size(832, 1248),
            new Size(1344, 768),
            new Size(768, 1344)
        };

        /// <summary>The colour the areas being edited are filled and outlined in on the pictures the model is shown.</summary>
        private static readonly Color AreaPreviewColor = (Color)ColorConverter.ConvertFromString("#FF2D3D");

        private static readonly Brush AreaPreviewFill = CreateFrozenBrush(Color.FromArgb(AreaPreviewFillAlpha, AreaPreviewColor.R, AreaPreviewColor.G, AreaPreviewColor.B));
        private static readonly Pen AreaPreviewPen = CreateFrozenPen(CreateFrozenBrush(AreaPreviewColor), AreaPreviewOutline);

        private readonly IImageLiveEditWorkflow workflow;
        private readonly AiConnectImagesHelper imagesHelper;
        private readonly string resourceId;
        private readonly string runName;
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly ILogger logger;

        public AiImageLiveEditor(
            IImageLiveEditWorkflow workflow,
            AiConnectImagesHelper imagesHelper,
            string resourceId,
            string runName,
            JoinableTaskFactory joinableTaskFactory,
            ILogger logger)
        {
            this.workflow = workflow;
            this.imagesHelper = imagesHelper;
            this.resourceId = resourceId;
            this.runName = runName;
            this.joinableTaskFactory = joinableTaskFactory;
            this.logger = logger.ForContext<AiImageLiveEditor>();
        }

        /// <inheritdoc/>
        public async Task<AiImageAreaPlan> PlanAsync(AiImageAreaEdit edit, CancellationToken cancellationToken)
        {
            var stopwatch = Stopwatch.StartNew();
            var pictureWidth = edit.Image.PixelWidth;
            var pictureHeight = edit.Image.PixelHeight;
            var picture = new Rect(0, 0, edit.Image.Width, edit.Image.Height);

            // First the part is measured from the areas alone, and the picture is rendered over that one measure, so the mask and the previews the model
            // sees are the same part.
            var (measuredBounds, measuredSize, measuredEdges) = MeasurePart(edit);
            // The part, the mask and the previews are all rendered from the one measured bounds
            // and size, so the model plans against the same pixels the mask covers.
            var measured = RenderPart(edit, measuredBounds, measuredSize);
            var measuredRender = RenderPreviews(edit, measuredBounds, measuredSize);
            // The part reaches all four edges only when it already is the whole picture. The
            // separate whole view is then left out, since it would repeat the part.
            var showsWholePicture = measuredEdges == (AiImageEditSides.Left | AiImageEditSides.Top | AiImageEditSides.Right | AiImageEditSides.Bottom);
            // Scales the whole picture down to at most WholeMaxPixels, never up. A 4000x3000
            // picture holds 12,000,000 pixels, so the scale is sqrt(1/12) ≈ 0.289 and the picture
            // is shown at 1155x866.
            var wholeScale = Math.Min(1, Math.Sqrt(WholeMaxPixels / (double)(pictureWidth * pictureHeight)));
            var whole = showsWholePicture
                ? null
                : Render(edit.Picture, picture, Math.Max(1, (int)Math.Round(pictureWidth * wholeScale)), Math.Max(1, (int)Math.Round(pictureHeight * wholeScale)), area: edit.Area);

            logger.Debug(
                "Cut out a {Width}x{Height} part of the {ImageWidth}x{ImageHeight} picture for a {Kind} edit in {ElapsedMs} ms",
                measuredSize.Width, measuredSize.Height, pictureWidth, pictureHeight, edit.Kind, stopwatch.ElapsedMilliseconds);

            // Rendering the picture runs on the main thread, and everything from here runs on the thread pool.
            await TaskScheduler.Default;

            // The model plans the edit from small previews of the part, one of them with the areas drawn over it.
            var request = new ImageAreaEditRequest(
                edit.Kind,
                ToJpegDataUri(measuredRender.Preview, PreviewJpegQuality),
                ToJpegDataUri(measuredRender.Area, PreviewJpegQuality),
                edit.Words ?? string.Empty,
                MeasureAreaPercent(measured.Area))
            {
                WholeDataUri = whole is null ? null : ToJpegDataUri(whole, PreviewJpegQuality)
            };

            var plan = await workflow.PlanAreaEditAsync(request, cancellationToken).ConfigureAwait(false);

            // The whole picture is only sent for an edit that has to fit something the part cannot hold, and only when the part is not the whole picture
            // already.
            if (plan.NeedsWholePicture && !showsWholePicture)
            {
                // Rendering through WPF drawing needs the main thread again, so the part is
                // re-rendered there before going back to the pool.
                await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

                (measuredBounds, measuredSize, measuredEdges) = ToPart(edit.Image, new Int32Rect(0, 0, pictureWidth, pictureHeight));
                measured = RenderPart(edit, measuredBounds, measuredSize);
                measuredRender = RenderPreviews(edit, measuredBounds, measuredSize);

                await TaskScheduler.Default;

                request = request with
                {
                    ImageDataUri = ToJpegDataUri(measuredRender.Preview, PreviewJpegQuality),
                    PreviewDataUri = ToJpegDataUri(measuredRender.Area, PreviewJpegQuality),
                    AreaPercent = MeasureAreaPercent(measured.Area)
                };

                logger.Debug("Sending the whole {Width}x{Height} picture for a {Kind} edit, which has to fit something outside the part", measuredSize.Width, measuredSize.Height, edit.Kind);
            }

            // The mask is faded after any switch to the whole picture, so the fade is sized to the
            // part that is actually sent.
            var mask = FadeOutMask(measured.Mask);

            // The transparent view is only kept when the edit can end in transparency, or the picture already has some, so an edit with nothing to do with
            // it is not forced around one.
            var transparentPart = measured.TransparentPart is not null && (plan.MakesTransparent || HasTransparency(measured.TransparentPart))
                ? measured.TransparentPart
                : null;

            // HasTransparency is set from whether the transparent view was kept. Later steps
            // choose PNG over JPEG, and the transparent cut-out, by this flag.
            return new AiImageAreaPlan(measuredBounds, measured.Part, mask, request with { HasTransparency = transparentPart is not null }, plan, measured.Area)
            {
                TransparentPart = transparentPart,
                Tries = edit.Tries,
                Edges = measuredEdges,
                CanBeSaved = edit.CanBeSaved
            };
        }

        /// <inheritdoc/>
        public async Task<AiImageLiveResult> MakeAsync(AiImageAreaPlan plan, IProgress<AiImageLiveLayer> progress, CancellationToken cancellationToken)
        {
            // Everything below runs on the thread pool; the first try is shown as soon as it is ready.
            await TaskScheduler.Default;

            // A colour-only plan is cleared for every kind but a shape edit, so later steps never
            // treat another kind as colour only.
            if (plan.Request.Kind != ImageAreaEditKind.Shape && plan.Plan.ColorOnly)
            {
                // Only a shape edit can be a change of colour alone.
                plan = plan with { Plan = plan.Plan with { ColorOnly = false } };
            }

            // The model size is chosen from the part's shape. The part, mask and area are all
            // scaled to it, so their pixels line up.
            var modelSize = ChooseModelSize(plan.Part.PixelWidth, plan.Part.PixelHeight);
            var kind = plan.Request.Kind;

            // The part is sent with its transparency where it has some, scaled to the model's size.
            var part = ScaleTo(plan.TransparentPart ?? plan.Part, modelSize);

            // The mask the model sees is the faded one, in shades of grey.
            var mask = new FormatConvertedBitmap(ScaleTo(plan.Mask, modelSize), PixelFormats.Gray8, null, 0);
            // It is frozen so the bitmap can be read from the thread-pool threads the tries are
            // cut out on.
            mask.Freeze();

            // The outline is only drawn over the part when the plan chose it as the marker.
            var chosenMarker = plan.Plan.ChooseMarker(plan.Request);
            var markOutline = chosenMarker == ImageAreaMarker.Outline;

            var partUploadDataUri = ToUploadDataUri(part);
            // The mask is always sent as PNG, because JPEG would blur the grey levels of its fade.
            var maskUploadDataUri = imagesHelper.GetImageDataUri(Encode(new PngBitmapEncoder(), mask), System.Drawing.Imaging.ImageFormat.Png);
            var outlinedUploadDataUri = markOutline ? ToUploadDataUri(AiImageEditBlend.DrawOutline(part, ScaleTo(plan.Area, modelSize))) : null;

            var setup = new TrySetup(
                partUploadDataUri,
                maskUploadDataUri,
                outlinedUploadDataUri,
                new Size(part.PixelWidth, part.PixelHeight),
                plan.Area,
                ToReviewSize(plan.Part.PixelWidth, plan.Part.PixelHeight),
                plan.Request.HasTransparency);

            // The part as it was, at the review size, so each round's tries can be checked against it.
            var firstTryDataUri = ToJpegDataUri(ScaleTo(plan.Part, setup.ReviewSize), PreviewJpegQuality);

            var layers = new List<AiImageLiveLayer>();
            var checks = new List<string>();
            AiImageLiveEditor.Attempt best = null;
            System.Exception failure = null;
            // This is set to 1 by the first try shown, through Interlocked. Tries are cut out in
            // parallel, so only one of them wins.
            var shown = 0;
            var instruction = plan.Plan.Instruction;
            var label = kind.ToString().ToLowerInvariant();
            // At least one try is asked for, even when AtOnce is zero or negative.
            var count = Math.Max(1, plan.Tries.AtOnce);

            // There are one round plus the retries, with negative retries counted as none. For
            // example, Retries = 2 gives rounds 1, 2 and 3.
            for (var round = 1; round <= 1 + Math.Max(0, plan.Tries.Retries); round++)
            {
                var attempts = await MakeTriesAsync(plan, setup, instruction, $"{label}-{round}", count, OnShown, cancellationToken).ConfigureAwait(false);
                var made = attempts.Where(attempt => attempt.Layer is not null).ToList();
                // Only the first failure seen across all rounds is kept. It is rethrown if no
                // round ever yields a try.
                failure ??= attempts.FirstOrDefault(attempt => attempt.Failure is not null)?.Failure;

                if (made.Count == 0)
                {
                    checks.Add($"Round {round}: every try failed.");

                    // Once an earlier round has a best try, a round where every try failed ends
                    // the loop and keeps that try rather than throwing.
                    if (best is not null)
                    {
                        break;
                    }

                    // ExceptionDispatchInfo rethrows the original failure with its own stack
                    // trace. The made-up exception is only used when no failure was recorded.
                    ExceptionDispatchInfo.Capture(failure ?? new System.InvalidOperationException("No try at the edit was made.")).Throw();
                }

                var review = await ReviewAsync(
                    plan,
                    instruction,
                    round,
                    firstTryDataUri,
                    made.Select(attempt => attempt.AfterDataUri).ToList(),
                    made[0].Folder,
                    cancellationToken).ConfigureAwait(false);

                // The review's Best is counted from 1. It is clamped into the tries made, and a
                // missing review picks the first. For example, Best = 5 with three tries picks try
                // 3.
                var bestReported = Math.Clamp(review?.Best ?? 1, 1, made.Count);
                // The mistakes are non-empty only when a review came back and reported some. So
                // from the check below on, review is never null.
                var mistakes = review?.HasMistakes == true ? review.Mistakes : Array.Empty<string>();
                // The layers are records, so the picked try is replaced with a copy that carries
                // the mistakes. That copy is the instance added to layers and kept as best.
                made[bestReported - 1] = made[bestReported - 1] with { Layer = made[bestReported - 1].Layer with { Mistakes = mistakes } };

                layers.AddRange(made.Select(attempt => attempt.Layer));

                // The check is <=, so a later round that ties on the number of mistakes replaces
                // the earlier best. Fewer mistakes always wins.
                if (best is null || mistakes.Count <= best.Mistakes.Count)
                {
                    best = new AiImageLiveEditor.Attempt(made[bestReported - 1].Layer, mistakes, round, bestReported);
                }

                // The current best is reported after every round, so the designer's preview
                // follows the best try so far.
                progress?.Report(best.Layer);

                checks.Add(review is null
                    ? $"Round {round}, {made.Count} tries: not checked."
                    : mistakes.Count > 0
                        ? $"Round {round}, {made.Count} tries: picked try {bestReported}. {string.Join(" ", mistakes.Select(mistake => $"{mistake.TrimEnd('.')}."))}"
                        : $"Round {round}, {made.Count} tries: picked try {bestReported}, with no mistakes found.");

                // A round with no mistakes ends the edit early. A round that was not checked also
                // has no mistakes, so it ends the edit too.
                if (mistakes.Count == 0)
                {
                    break;
                }

                // The model chose what to grade next, and that choice is carried into the rounds after it and shown to the designer.
                if (review.Focus is { } graded && !string.Equals(graded, plan.Plan.Focus?.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    checks.Add($"Focus changed to {graded} for the next round.");
                    plan = plan with { Plan = plan.Plan with { Focus = graded } };
                }

                // The next round's tries are made from the review's instruction rather than the
                // plan's own.
                instruction = review.Instruction;
            }

            var checksText = string.Join(Environment.NewLine, checks);
            // Only the chosen layer carries the summary of which try was kept. Every layer carries
            // the full record of the checks.
            var chosen = best.Layer with
            {
                Mistakes = best.Mistakes,
                SentPrompt = $"{best.Layer.SentPrompt}{Environment.NewLine}{Environment.NewLine}Kept try {best.Number} of round {best.Round}.{Environment.NewLine}{checksText}"
            };

            return new AiImageLiveResult(
                chosen,
                layers
                    .Select(layer => !ReferenceEquals(layer, best.Layer)
                        ? layer with { SentPrompt = $"{layer.SentPrompt}{Environment.NewLine}{Environment.NewLine}{checksText}" }
                        : chosen)
                    .ToList());

            // Shows the first try to be made as soon as it is ready, and no later one.
            void OnShown(AiImageLiveLayer layer)
            {
                // This runs on several thread-pool threads at once, and Exchange makes exactly one
                // of them report.
                if (Interlocked.Exchange(ref shown, 1) == 0)
                {
                    progress?.Report(layer);
                }
            }

            // A part with transparency is sent as a PNG so it keeps it.
            string ToUploadDataUri(BitmapSource image)
            {
                // JPEG has no alpha channel, so only a part without transparency is sent as JPEG,
                // at the high quality.
                return plan.Request.HasTransparency
                    ? imagesHelper.GetImageDataUri(Encode(new PngBitmapEncoder(), image), System.Drawing.Imaging.ImageFormat.Png)
                    : ToJpegDataUri(image, JpegQuality);
            }
        }

        /// <summary>Makes the tries of one round with one call to the model, and cuts each of them out at once.</summary>
        /// <param name="plan">The whole planned edit, with the part on offer.</param>
        /// <param name="setup">The inputs every try is made from.</param>
        /// <param name="instruction">The instruction all of the tries are told the same way.</param>
        /// <param name="label">Marks the tries in the logs and the prompt.</param>
        /// <param name="count">How many tries to make at once.</param>
        /// <param name="show">Is handed each try as soon as it is ready to show.</param>
        /// <param name="cancellationToken">Stops the tries.</param>
        /// <returns>The tries, in the order the model returned them, or a single failed try when the call failed.</returns>
        private async Task<IReadOnlyList<Try>> MakeTriesAsync(AiImageAreaPlan plan, TrySetup setup, string instruction, string label, int count, Action<AiImageLiveLayer> show, CancellationToken cancellationToken)
        {
            var stopwatch = Stopwatch.StartNew();
            ImageEditWorkflowResult result;

            try
            {
                result = await workflow.EditAreaAsync(
                        plan.Request,
                        plan.Plan with { Instruction = instruction },
                        setup.ImageDataUri,
                        setup.MaskDataUri,
                        setup.OutlinedDataUri,
                        setup.UploadSize,
                        resourceId,
                        runName,
                        label,
                        count,
                        plan.CanBeSaved,
                        cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (System.Exception exception) when (exception is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
            {
                logger.Warning(exception, "The tries at round {Label} of a {Kind} area edit failed", label, plan.Request.Kind);
                return new[] { new Try(null, null, null, exception) };
            }

            // Every try is cut out at once, rather than one after the next. They only share the plan, the setup and the result, all of which are only read.
            return await Task.WhenAll(result.Images
                .Select((imageBytes, index) => Task.Run(() => CutOutTry(plan, setup, result, imageBytes, $"{label}-{index + 1}", show, stopwatch), cancellationToken)))
                .ConfigureAwait(false);
        }

        /// <summary>Cuts one try out of what the model handed back, trims it to what was drawn, shows it, and makes the picture it is reviewed by.</summary>
        /// <param name="plan">The planned edit the part was cut out for.</param>
        /// <param name="setup">The setup the tries are made to.</param>
        /// <param name="result">What the model made, with the prompt it was sent.</param>
        /// <param name="imageBytes">The model's output for this try.</param>
        /// <param name="label">So the logs and the prompt can tell one try of the round apart from the rest.</param>
        /// <param name="show">Is handed the layer as soon as it is cut out.</param>
        /// <param name="stopwatch">Started when the call to the model was made, so the logs can say how long the try took once it is cut out.</param>
        private Try CutOutTry(AiImageAreaPlan plan, TrySetup setup, ImageEditWorkflowResult result, byte[] imageBytes, string label, Action<AiImageLiveLayer> show, Stopwatch stopwatch)
        {
            var kind = plan.Request.Kind;

            try
            {
                // Any fault in decoding or cutting out is caught below, so one bad image fails
                // only its own try.
                using var stream = new MemoryStream(imageBytes);

                var edited = stream.ToBitmapImage();
                var (layer, cut, underCut, description) = CutOut(plan, setup, edited);

                var sentPrompt = $"{result.SentPrompt.Instruction}{Environment.NewLine}{Environment.NewLine}Model: {result.ModelName}. Kind: {kind}. Words: {plan.Request.Words}. Try: {label}. {description}";

                // Trimming crops to what was drawn. The layer's bounds move with it, so the layer
                // still sits on the same place in the picture.
                var (trimmedLayer, trimmedCut, bounds) = Trim(layer, cut, plan.Bounds);

                // What was kept under the cut is the cut with its opacity inverted. Both are null
                // when nothing was cut away.
                var showable = new AiImageLiveLayer(trimmedLayer, bounds, sentPrompt) { Cut = trimmedCut, KeptUnderCut = trimmedCut is null ? null : AiImageEditBlend.InvertOpacity(trimmedCut) };

                // Shown as soon as it is cut out, before the picture for the review is made.
                show(showable);

                logger.Information(
                    "Made try {Label} of a {Kind} area edit, cut out in {ElapsedMs} ms after it was asked for; {Look}",
                    label, kind, stopwatch.ElapsedMilliseconds, description);

                // The review sees the try flattened over the part at the review size, the same
                // size as the before picture.
                return new Try(showable, ToJpegDataUri(ScaleTo(underCut, setup.ReviewSize), PreviewJpegQuality), result.Folder, null);
            }
            catch (System.Exception exception)
            {
                logger.Warning(exception, "Try {Label} of a {Kind} area edit failed", label, kind);
                return new Try(null, null, null, exception);
            }
        }

        /// <summary>Cuts one try's layer out of what the model handed back, with what was cut away, the layer flattened over the part for the review, and a description of what was done.</summary>
        private static (BitmapSource Layer, BitmapSource Cut, BitmapSource UnderCut, string Description) CutOut(AiImageAreaPlan plan, TrySetup setup, BitmapSource edited)
        {
            // An area that covers almost the whole part is kept whole rather than slimmed to the pixels that changed.
            var wholeArea = plan.Request.AreaPercent >= WholePercent;
            var reference = setup.IsTransparent
                ? plan.TransparentPart ?? plan.Part
                : plan.Part;

            // The changes are taken through the area's mask; every kind but a change is trimmed to it when the area does not cover the whole part.
            var kept = AiImageEditBlend.TakeChanges(reference, edited, setup.Area, plan.Edges,
                plan.Request.Kind != ImageAreaEditKind.Change
                && (plan.Request.AreaPercent < 100 || ReadGray(setup.Area).Any(value => value < MaskThreshold)));

            var description = "Took the changes.";

            // A shape edit of one thing keeps only the pixels it changed, against the transparent part where the model was sent one.
            if (!wholeArea && plan.Request.Kind == ImageAreaEditKind.Shape && plan.Plan.IsOneThing)
            {
                // cutOut and the edited picture are passed only when the part was sent with
                // transparency. Otherwise both are null.
                var cutOut = setup.IsTransparent ? plan.TransparentPart : null;
                kept = AiImageEditBlend.KeepChanged(plan.Part, kept, plan.Plan.ColorOnly, cutOut, cutOut is null ? null : edited);
                description += " Kept only what changed.";
            }

            BitmapSource cut = null;

            // The transparent view exists and was also sent, so the model's cleared pixels can be
            // kept as transparency.
            if (plan.TransparentPart is not null && setup.IsTransparent)
            {
                // Where the model was sent the part with its transparency, what it cleared is kept as transparency.
                (kept, cut) = AiImageEditBlend.KeepTransparency(plan.Part, edited, kept);

                description += cut is null ? " Kept the model's transparency." : " Kept the model's transparency, and cut away what it cleared.";
            }

            // The review picture is always flattened over the opaque part, whatever was sent.
            return (kept, cut, AiImageEditBlend.Flatten(plan.Part, kept, cut), description);
        }

        /// <inheritdoc/>
        public System.Windows.Media.Imaging.BitmapSource Render(System.Windows.Media.Drawing picture, System.Windows.Media.Imaging.BitmapSource image)
        {
            var layer = Render(picture, new Rect(0, 0, image.Width, image.Height), image.PixelWidth, image.PixelHeight, isOverWhite: false);

            // A picture with no DPI of its own, or with the same DPI as the render within
            // tolerance, returns the render as it is.
            if (image.DpiX <= 0 || image.DpiY <= 0
                || (Math.Abs(image.DpiX - layer.DpiX) < DpiTolerance && Math.Abs(image.DpiY - layer.DpiY) < DpiTolerance))
            {
                return layer;
            }

            var stride = layer.PixelWidth * BytesPerPixel;
            var pixels = new byte[stride * layer.PixelHeight];

            layer.CopyPixels(pixels, stride, 0);

            // The render is always made at 96 DPI. The same pixels are restamped with the
            // picture's DPI, so the layer keeps the picture's size in DIPs.
            var restamped = BitmapSource.Create(layer.PixelWidth, layer.PixelHeight, image.DpiX, image.DpiY, layer.Format, null, pixels, stride);
            restamped.Freeze();

            return restamped;
        }

        /// <inheritdoc/>
        public System.Windows.Media.Imaging.BitmapSource RenderArea(System.Windows.Media.Drawing picture, System.Windows.Media.Imaging.BitmapSource image, Geometry area)
        {
            var bounds = area.Bounds;
            // The margin is a share of the area on each side. For example, a 100x40 area grows by
            // 15 and 6 each way, to 130x52, before it is clipped to the picture.
            bounds.Inflate(bounds.Width * ThumbnailMargin, bounds.Height * ThumbnailMargin);
            bounds.Intersect(new Rect(0, 0, image.Width, image.Height));

            // An area off the picture, or thinner than one unit after clipping, has no thumbnail,
            // and null is returned.
            if (bounds.IsEmpty || bounds.Width < 1 || bounds.Height < 1)
            {
                return null;
            }

            // Only shrinks. For example, a 300x150 area scales by 0.32 to 96x48, and a 50x20 area
            // stays 50x20.
            var scale = Math.Min(1, ThumbnailMaxEdge / Math.Max(bounds.Width, bounds.Height));
            var width = Math.Max(1, (int)Math.Round(bounds.Width * scale));
            var height = Math.Max(1, (int)Math.Round(bounds.Height * scale));

            return Render(picture, bounds, width, height, isOverWhite: false);
        }

        /// <inheritdoc/>
        public System.Windows.Media.Imaging.BitmapSource RenderThumbnail(System.Windows.Media.Drawing picture, System.Windows.Media.Imaging.BitmapSource image)
        {
            // Only shrinks. For example, a 1200x800 picture gives a 240x160 thumbnail.
            var scale = Math.Min(1, VersionThumbnailMaxEdge / Math.Max(image.Width, image.Height));
            var width = Math.Max(1, (int)Math.Round(image.Width * scale));
            var height = Math.Max(1, (int)Math.Round(image.Height * scale));

            return Render(picture, new Rect(0, 0, image.Width, image.Height), width, height, isOverWhite: false);
        }

        /// <summary>Has one round of the edit checked: the model is shown the part as it was, and all of the tries as they came out.</summary>
        /// <param name="plan">The planned edit.</param>
        /// <param name="instruction">The instruction the tries of the round were made from.</param>
        /// <param name="round">Which round of the edit this is, so the prompt says.</param>
        /// <param name="beforeDataUri">The part as it was before the edit.</param>
        /// <param name="afterDataUris">What the tries came out as.</param>
        /// <param name="folder">Where the call that made the tries was kept, so the review is kept there too.</param>
        /// <param name="cancellationToken">Stops the review.</param>
        /// <returns>What the review found, or <see langword="null"/> when it could not be made, so the edit that was sent is kept rather than failing for it.</returns>
        private async Task<ImageAreaReview> ReviewAsync(AiImageAreaPlan plan, string instruction, int round, string beforeDataUri, IReadOnlyList<string> afterDataUris, string folder, CancellationToken cancellationToken)
        {
            var request = new ImageAreaReviewRequest(plan.Request, beforeDataUri, afterDataUris, instruction, round, plan.Plan);

            try
            {
                return await workflow.ReviewAreaEditAsync(request, folder, cancellationToken).ConfigureAwait(false);
            }
            catch (System.Exception exception) when (exception is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
            {
                // A failed review returns null, so the round's first try is kept unchecked rather
                // than the edit failing. A cancellation through this token still propagates.
                logger.Warning(exception, "Checking round {Round} of a {Kind} area edit failed, so its first try is kept as it is", round, plan.Request.Kind);
                return null;
            }
        }

        /// <summary>Renders the part of the picture over white and with its own transparency, and the areas being edited over it as masks, with and without the feather.</summary>
        private static PartImages RenderPart(AiImageAreaEdit edit, Rect bounds, Size pixels)
        {
            // The feather is widened to match how the part's pixels are larger or smaller than the picture's, so the soft edge keeps its width in the part the
            // model is shown rather than shrinking or widening with the part's scale.
            var feather = (int)Math.Round(edit.Feather * pixels.Width / bounds.Width);

            // The opaque and the transparent renders share bounds and size, so either can stand
            // for the part pixel for pixel.
            return new PartImages(
                Render(edit.Picture, bounds, pixels.Width, pixels.Height, isOverWhite: true),
                Render(edit.Picture, bounds, pixels.Width, pixels.Height, isOverWhite: false),
                DrawArea(edit.Area, bounds, pixels.Width, pixels.Height, feather),
                DrawArea(edit.Area, bounds, pixels.Width, pixels.Height, 0));
        }

        private static BitmapSource FadeOutMask(BitmapSource mask)
        {
            // The fade is 10% of the mask's longest side, rounded up. For example, a 1024x768 mask
            // fades over 103 pixels.
            return AiImageEditBlend.FadeOut(mask, (int)Math.Ceiling(Math.Max(mask.PixelWidth, mask.PixelHeight) * MaskFadeShare));
        }

        /// <summary>Renders the part at the size the model is shown it to plan the edit, plain and with the areas being edited drawn over it.</summary>
        private static PartPreviews RenderPreviews(AiImageAreaEdit edit, Rect bounds, Size pixels)
        {
            // Only shrinks. For example, a 1184x864 part previews at 512x374.
            var scale = Math.Min(1, (double)PreviewMaxEdge / Math.Max(pixels.Width, pixels.Height));
            var width = Math.Max(1, (int)Math.Round(pixels.Width * scale));
            var height = Math.Max(1, (int)Math.Round(pixels.Height * scale));

            return new PartPreviews(
                Render(edit.Picture, bounds, width, height, isOverWhite: true),
                Render(edit.Picture, bounds, width, height, area: edit.Area));
        }

        /// <summary>How much of a full size mask is covered by the areas drawn, as a whole percentage.</summary>
        private static int MeasureAreaPercent(BitmapSource mask)
        {
            var gray = ReadGray(mask);
            // This counts the pixels at or above the threshold. For example, 262,144 of 1,048,576
            // pixels gives 25. The mask has to have at least one pixel.
            return (int)Math.Round(100.0 * gray.Count(value => value >= MaskThreshold) / gray.Length);
        }

        /// <summary>The part the picture is sent as for an edit that needs to see it whole, which is the whole picture fitted to one of the model's shapes.</summary>
        private static (Rect Bounds, Size Pixels, AiImageEditSides Edges) MeasureWhole(AiImageAreaEdit edit)
        {
            var image = edit.Image;
            // The kept area is passed so the fitted shape still holds it with its fade. The whole
            // picture is the starting part.
            var shape = FitModelShape(new Int32Rect(0, 0, image.PixelWidth, image.PixelHeight), MeasureKept(edit), image.PixelWidth, image.PixelHeight);

            return ToPart(image, shape);
        }

        /// <summary>Picks the part of the picture an edit is sent as: the bounds of the drawn areas, widened by the feather around them and by a share of the picture's size for context, kept at least as big as the smallest part and inside the picture, and fitted to one of the model's shapes; or the whole picture when that keeps enough of the detail.</summary>
        private static (Rect Bounds, Size Pixels, AiImageEditSides Edges) MeasurePart(AiImageAreaEdit edit)
        {
            var image = edit.Image;
            var picture = new Rect(0, 0, image.Width, image.Height);
            var (scaleX, scaleY) = MeasurePixelSize(image);

            // The part is the kept area widened for context and for the fade at its edges, at least the smallest part size, and moved inside the picture.
            var kept = MeasureKept(edit);
            // The kept area is in the picture's pixels. It is turned into DIPs so it can be
            // widened and clipped against the picture's size in DIPs.
            var rect = new Rect(kept.X * scaleX, kept.Y * scaleY, kept.Width * scaleX, kept.Height * scaleY);
            var fade = AiImageEditBlend.MeasureEdgeFade(image.PixelWidth, image.PixelHeight);

            // The part is widened on each side by the larger of 10% of the picture and the model's
            // edge fade, so context and fade both fit.
            rect.Inflate(Math.Max(image.Width * MaskFadeShare, fade * scaleX), Math.Max(image.Height * MaskFadeShare, fade * scaleY));

            var minimumWidth = MinimumPartPixels * scaleX;
            if (rect.Width < minimumWidth)
            {
                // The part is grown evenly either way up to 512 of the picture's pixels, kept
                // centred on the area.
                rect.Inflate((minimumWidth - rect.Width) / 2, 0);
            }

            var minimumHeight = MinimumPartPixels * scaleY;
            if (rect.Height < minimumHeight)
            {
                rect.Inflate(0, (minimumHeight - rect.Height) / 2);
            }

            // The part is moved back inside only when it is smaller than the picture. A part as
            // large as the picture is left where it is and clipped by the Intersect below.
            rect.X = rect.Width < picture.Width ? Math.Clamp(rect.X, 0, picture.Width - rect.Width) : rect.X;
            rect.Y = rect.Height < picture.Height ? Math.Clamp(rect.Y, 0, picture.Height - rect.Height) : rect.Y;
            rect.Intersect(picture);

            // The bounds are rounded outward to whole pixels, so the part never loses a pixel of
            // the area.
            var left = (int)Math.Floor(rect.Left / scaleX);
            var top = (int)Math.Floor(rect.Top / scaleY);
            var right = Math.Min(image.PixelWidth, (int)Math.Ceiling(rect.Right / scaleX));
            var bottom = Math.Min(image.PixelHeight, (int)Math.Ceiling(rect.Bottom / scaleY));
            // Each side is kept at least one pixel, so the shape fitting never divides by zero.
            var shape = FitModelShape(new Int32Rect(left, top, Math.Max(1, right - left), Math.Max(1, bottom - top)), kept, image.PixelWidth, image.PixelHeight);

            // The whole picture is sent instead when, at the model's size, it keeps enough of the part's detail.
            var whole = MeasureWhole(edit);

            // The whole picture wins when its scale to the model's size is at least 60% of the
            // part's scale. For example, a 4000x3000 picture scales by about 0.288. An 800x600
            // part scales by 1.44, and 60% of that is 0.864, so the part is sent.
            return MeasureUploadScale(whole.Pixels.Width, whole.Pixels.Height) >= MeasureUploadScale(shape.Width, shape.Height) * WholeDetailShare
                ? whole
                : ToPart(image, shape);
        }

        /// <summary>The pixels of the picture the drawn areas and their feather cover.</summary>
        private static Int32Rect MeasureKept(AiImageAreaEdit edit)
        {
            var image = edit.Image;
            var (scaleX, scaleY) = MeasurePixelSize(image);

            // The area being edited is kept whole, so nothing the designer drew is cut away around it.
            var bounds = edit.Area.Bounds;
            bounds.Inflate(edit.Feather, edit.Feather);
            bounds.Intersect(new Rect(0, 0, image.Width, image.Height));

            // An area wholly off the picture cannot be edited, so it throws rather than cutting
            // out an empty part.
            if (bounds.IsEmpty)
            {
                throw new System.InvalidOperationException("The area to edit is not on the picture.");
            }

            // Each side is clamped, so the result is at least one pixel wide and high and lies
            // inside the picture.
            var left = Math.Clamp((int)Math.Floor(bounds.Left / scaleX), 0, image.PixelWidth - 1);
            var top = Math.Clamp((int)Math.Floor(bounds.Top / scaleY), 0, image.PixelHeight - 1);
            var right = Math.Clamp((int)Math.Ceiling(bounds.Right / scaleX), left + 1, image.PixelWidth);
            var bottom = Math.Clamp((int)Math.Ceiling(bounds.Bottom / scaleY), top + 1, image.PixelHeight);

            return new Int32Rect(left, top, right - left, bottom - top);
        }

        /// <summary>Fits a part to the model shape nearest its own for which the kept area, with the fade around it, still fits, placed inside the picture.</summary>
        private static Int32Rect FitModelShape(Int32Rect part, Int32Rect kept, int imageWidth, int imageHeight)
        {
            // Where the fitted length starts along one axis: centred on the part when it grows, otherwise at the end nearer the kept area, then moved to hold
            // the kept area and to stay inside the picture.
            int Place(int start, int length, int fittedLength, int keptStart, int keptLength, int imageLength)
            {
                // This is true when the kept area is as near the start as the end, or nearer the
                // start. A shrunken part then keeps its start edge.
                var towardStart = keptStart - start <= start + length - (keptStart + keptLength);
                // The position is clamped to hold the kept area first, then to stay inside the
                // picture, so where the two clash the picture wins.
                var fitted = Math.Clamp(
                    Math.Clamp(
                        (fittedLength >= length ? start + (length - fittedLength) / 2 : towardStart ? start : start + length - fittedLength),
                        keptStart + keptLength - fittedLength,
                        keptStart),
                    0,
                    imageLength - fittedLength);

                return fitted;
            }

            // The kept area grown by the fade at the edges, inside the picture.
            Int32Rect Grow(Int32Rect rect, int margin, int areaWidth, int areaHeight)
            {
                var left = Math.Max(0, rect.X - margin);
                var top = Math.Max(0, rect.Y - margin);
                var right = Math.Min(areaWidth, rect.X + rect.Width + margin);
                var bottom = Math.Min(areaHeight, rect.Y + rect.Height + margin);

                return new Int32Rect(left, top, right - left, bottom - top);
            }

            var best = part;
            var bestLog = double.MaxValue;

            foreach (var size in ModelSizes)
            {
                var ratio = (double)size.Width / size.Height;

                // The part is widened to the shape, and shrunk again where the picture is too small for it.
                var width = (double)part.Width;
                var height = (double)part.Height;

                // The part is only ever widened along one axis to reach the ratio, never cut.
                if (width / height < ratio)
                {
                    width = height * ratio;
                }
                else
                {
                    height = width / ratio;
                }

                // Where the picture is too small, the shape is shrunk back to fit, keeping the
                // ratio.
                if (width > imageWidth)
                {
                    width = imageWidth;
                    height = width / ratio;
                }

                if (height > imageHeight)
                {
                    height = imageHeight;
                    width = height * ratio;
                }

                // Rounding may push a side one pixel past the picture, and Math.Min caps it.
                var fitted = (Width: Math.Min(imageWidth, (int)Math.Round(width)), Height: Math.Min(imageHeight, (int)Math.Round(height)));
                // The distance between the shape's ratio and the part's ratio, in log ratio. For
                // example, a 1000x700 part against 1184x864 gives |ln(1.370 × 0.7)| ≈ 0.04.
                var log = Math.Abs(Math.Log(ratio * part.Height / part.Width));
                var grown = Grow(kept, AiImageEditBlend.MeasureEdgeFade(fitted.Width, fitted.Height), imageWidth, imageHeight);

                // Only shapes that still hold the kept area with its fade are chosen. When none
                // does, the part comes back unchanged.
                if (fitted.Width >= grown.Width && fitted.Height >= grown.Height && log < bestLog)
                {
                    bestLog = log;
                    best = new Int32Rect(
                        Place(part.X, part.Width, fitted.Width, grown.X, grown.Width, imageWidth),
                        Place(part.Y, part.Height, fitted.Height, grown.Y, grown.Height, imageHeight),
                        fitted.Width,
                        fitted.Height);
                }
            }

            return best;
        }

        /// <summary>Turns a part in the picture's pixels into its bounds in DIPs, its size in pixels, and the edges of the picture it reaches.</summary>
        private static (Rect Bounds, Size Pixels, AiImageEditSides Edges) ToPart(BitmapSource image, Int32Rect part)
        {
            var (scaleX, scaleY) = MeasurePixelSize(image);

            return (
                new Rect(part.X * scaleX, part.Y * scaleY, part.Width * scaleX, part.Height * scaleY),
                new Size(part.Width, part.Height),
                (AiImageEditSides)((part.X > 0 ? 0 : AiImageEditSides.Left)
                                 | (part.Y > 0 ? 0 : AiImageEditSides.Top)
                                 | (part.X + part.Width >= image.PixelWidth ? AiImageEditSides.Right : 0)
                                 | (part.Y + part.Height >= image.PixelHeight ? AiImageEditSides.Bottom : 0)));
        }

        /// <summary>How many device independent pixels each of the picture's own pixels is drawn at, on each axis.</summary>
        private static (double ScaleX, double ScaleY) MeasurePixelSize(BitmapSource image)
            => (image.Width / image.PixelWidth, image.Height / image.PixelHeight);

        /// <summary>Crops the layer, and what was cut away from it, to the pixels drawn on either, and moves its bounds to match.</summary>
        /// <remarks>A pixel counts as drawn when it is drawn on the layer or on what was cut away.</remarks>
        private static (BitmapSource Layer, BitmapSource Cut, Rect Bounds) Trim(BitmapSource layer, BitmapSource cut, Rect bounds)
        {
            static byte[] ReadBgra(BitmapSource image)
            {
                var pixels = new byte[image.PixelWidth * image.PixelHeight * BytesPerPixel];

                new FormatConvertedBitmap(image, PixelFormats.Bgra32, null, 0)
                    .CopyPixels(pixels, image.PixelWidth * BytesPerPixel, 0);

                return pixels;
            }

            var width = layer.PixelWidth;
            var height = layer.PixelHeight;
            var layerPixels = ReadBgra(layer);
            var cutPixels = cut is null ? null : ReadBgra(cut);
            var left = width;
            var top = height;
            var right = -1;
            var bottom = -1;

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    // This is the index of the alpha byte of pixel (x, y) in a tightly packed
                    // Bgra32 buffer.
                    var alpha = (y * width + x) * BytesPerPixel + AlphaOffset;

                    // A pixel counts as drawn when it is drawn on the layer or on the cut, so the
                    // trim keeps both of them.
                    if (layerPixels[alpha] >= TrimAlpha || (cutPixels is not null && cutPixels[alpha] >= TrimAlpha))
                    {
                        left = Math.Min(left, x);
                        right = Math.Max(right, x);
                        top = Math.Min(top, y);
                        bottom = Math.Max(bottom, y);
                    }
                }
            }

            // Nothing was drawn, so the layer, the cut and the bounds are returned as they are,
            // not cropped to nothing.
            if (right < 0)
            {
                return (layer, cut, bounds);
            }

            var trim = new Int32Rect(left, top, right - left + 1, bottom - top + 1);

            BitmapSource Crop(BitmapSource image)
            {
                var cropped = new CroppedBitmap(image, trim);
                cropped.Freeze();

                return cropped;
            }

            // The DIPs per layer pixel, so the crop's offset and size move the bounds by the same
            // amount.
            var scaleX = bounds.Width / width;
            var scaleY = bounds.Height / height;

            return (
                Crop(layer),
                cut is null ? null : Crop(cut),
                new Rect(
                    bounds.X + (left * scaleX),
                    bounds.Y + (top * scaleY),
                    trim.Width * scaleX,
                    trim.Height * scaleY));
        }

        /// <summary>Renders part of a picture into a fresh bitmap, over white or transparency, with the areas being edited drawn over it where they are given.</summary>
        /// <param name="picture">The picture to render from.</param>
        /// <param name="source">The part of the picture to render, in its own units.</param>
        /// <param name="width">Of the bitmap, in pixels of the part.</param>
        /// <param name="height">Of the bitmap, in pixels of the part.</param>
        /// <param name="area">Filled and outlined over the picture in the preview colour, where there is one.</param>
        /// <param name="isOverWhite">Whether the picture is drawn over white rather than over transparency.</param>
        private static BitmapSource Render(System.Windows.Media.Drawing picture, Rect source, int width, int height, Geometry area = null, bool isOverWhite = true)
        {
            var visual = new DrawingVisual();

            RenderOptions.SetBitmapScalingMode(visual, BitmapScalingMode.HighQuality);

            using (var context = visual.RenderOpen())
            {
                if (isOverWhite)
                {
                    context.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));
                }

                // Transforms pushed later apply first, so the source is moved to the origin and
                // then scaled to the bitmap.
                context.PushTransform(new ScaleTransform(width / source.Width, height / source.Height));
                context.PushTransform(new TranslateTransform(-source.X, -source.Y));

                context.DrawDrawing(picture);

                if (area is not null)
                {
                    // The outline is thinned by the scale, so it comes out AreaPreviewOutline
                    // rendered pixels thick whatever the zoom.
                    var pen = CreateFrozenPen(AreaPreviewPen.Brush, AreaPreviewOutline * source.Width / width);

                    context.DrawGeometry(AreaPreviewFill, pen, area);
                }

                context.Pop();
                context.Pop();
            }

            // It is rendered at 96 DPI, so one DIP of the visual is one pixel of the bitmap.
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();

            return bitmap;
        }

        /// <summary>Renders the areas being edited into a mask: white where an area is, widened by a stroke round its edge, and black everywhere else.</summary>
        /// <param name="area">The union of the shapes to render.</param>
        /// <param name="source">The part of the picture the mask is for, in its own units.</param>
        /// <param name="width">Of the bitmap, in pixels of the part.</param>
        /// <param name="height">Of the bitmap, in pixels of the part.</param>
        /// <param name="grow">How far past each edge the white reaches, in pixels of the mask.</param>
        private static BitmapSource DrawArea(Geometry area, Rect source, int width, int height, double grow)
        {
            // Half a pixel's diagonal is added, so every pixel the area touches comes out white.
            var scaleX = source.Width / width;
            var scaleY = source.Height / height;

            // The half diagonal is in the source's units and is turned into mask pixels along x.
            // For example, a square pixel adds about 0.71.
            grow += Math.Sqrt(scaleX * scaleX + scaleY * scaleY) / 2 / scaleX;

            var visual = new DrawingVisual();
            // Aliased edges keep the mask pure black and white, with no grey at its borders.
            RenderOptions.SetEdgeMode(visual, EdgeMode.Aliased);

            using (var context = visual.RenderOpen())
            {
                context.DrawRectangle(Brushes.Black, null, new Rect(0, 0, width, height));

                context.PushTransform(new ScaleTransform(width / (double)source.Width, height / (double)source.Height));
                context.PushTransform(new TranslateTransform(-source.X, -source.Y));

                // A stroke straddles the edge, so its width is twice the grow. That width is
                // turned back into the source's units because it is drawn under the scale.
                context.DrawGeometry(Brushes.White, CreateFrozenPen(Brushes.White, grow * 2 / (width / (double)source.Width)), area);

                context.Pop();
                context.Pop();
            }

            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();

            return bitmap;
        }

        /// <summary>The picture size whose shape is nearest the part's own, in log ratio so a size and its transpose are the same distance either side.</summary>
        private static Size ChooseModelSize(int width, int height)
        {
            // For example, a 1000x700 part has a ratio of 1.43. 1184x864 (1.37) is nearer than
            // 1248x832 (1.5) in log ratio, so it is chosen.
            return ModelSizes.MinBy(size => Math.Abs(Math.Log(size.Width / (double)size.Height * height / width)));
        }

        /// <summary>How much a part is scaled by when it is fitted into the model's size for its shape.</summary>
        private static double MeasureUploadScale(int width, int height)
        {
            var size = ChooseModelSize(width, height);

            // This is the scale that fits the part inside the chosen size. For example, 800x600
            // into 1184x864 gives min(1.48, 1.44) = 1.44.
            return Math.Min(size.Width / (double)width, size.Height / (double)height);
        }

        /// <summary>The picture scaled to the given size, kept as it is when the sizes already match.</summary>
        private static BitmapSource ScaleTo(BitmapSource image, Size size)
        {
            // Matching sizes return the same instance, with no transform added.
            if (image.PixelWidth == size.Width && image.PixelHeight == size.Height)
            {
                return image;
            }

            var transformed = new TransformedBitmap(image, new ScaleTransform((double)size.Width / image.PixelWidth, (double)size.Height / image.PixelHeight));
            transformed.Freeze();

            return transformed;
        }

        /// <summary>The size the part is checked at, with no more pixels than the review allows.</summary>
        private static Size ToReviewSize(int width, int height)
        {
            // Only shrinks. For example, 2048x2048 scales by 0.5 to 1024x1024, and 800x600 is
            // kept.
            var scale = Math.Min(1, Math.Sqrt(ReviewMaxPixels / (double)(width * height)));

            return new Size(Math.Max(1, (int)Math.Round(width * scale)), Math.Max(1, (int)Math.Round(height * scale)));
        }

        private static byte[] ReadGray(BitmapSource image)
        {
            var gray = new FormatConvertedBitmap(image, PixelFormats.Gray8, null, 0);
            var pixels = new byte[gray.PixelWidth * gray.PixelHeight];

            gray.CopyPixels(pixels, gray.PixelWidth, 0);

            return pixels;
        }

        private static bool HasTransparency(BitmapSource image)
        {
            var bgra = new FormatConvertedBitmap(image, PixelFormats.Bgra32, null, 0);
            var bytes = new byte[bgra.PixelWidth * bgra.PixelHeight * BytesPerPixel];

            bgra.CopyPixels(bytes, bgra.PixelWidth * BytesPerPixel, 0);

            // Only the alpha bytes are read, stepping one pixel at a time.
            for (var i = AlphaOffset; i < bytes.Length; i += BytesPerPixel)
            {
                // Any pixel that is not near opaque counts.
                if (bytes[i] < TransparentAlpha)
                {
                    return true;
                }
            }

            return false;
        }

        private static Brush CreateFrozenBrush(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();

            return brush;
        }

        private static Pen CreateFrozenPen(Brush brush, double thickness)
        {
            var pen = new Pen(brush, thickness) { LineJoin = PenLineJoin.Round };
            pen.Freeze();

            return pen;
        }

        private string ToJpegDataUri(BitmapSource image, int quality)
        {
            return imagesHelper.GetImageDataUri(
                Encode(new JpegBitmapEncoder { QualityLevel = quality }, image),
                System.Drawing.Imaging.ImageFormat.Jpeg);
        }

        /// <summary>
        /// The encoder is created new for each call, because it keeps every frame added to it.
        /// </summary>
        private static byte[] Encode(BitmapEncoder encoder, BitmapSource image)
        {
            encoder.Frames.Add(BitmapFrame.Create(image));

            using var stream = new MemoryStream();
            encoder.Save(stream);

            return stream.ToArray();
        }

        /// <summary>The best try so far, with where it came from.</summary>
        /// <param name="Layer">The layer the designer sees.</param>
        /// <param name="Mistakes">What the checks found wrong with it, empty when nothing was or when it was not checked at all.</param>
        /// <param name="Round">The round it was made on.</param>
        /// <param name="Number">Which of that round's tries it was.</param>
        private sealed record Attempt(AiImageLiveLayer Layer, IReadOnlyList<string> Mistakes, int Round, int Number);

        /// <summary>What it made of one of a round's tries.</summary>
        /// <param name="Layer">The layer the designer sees, or <see langword="null"/> when it was not made.</param>
        /// <param name="AfterDataUri">The layer flattened over the part it was edited from, as the review is shown it.</param>
        /// <param name="Folder">The folder the call was kept under, so the review is kept there too.</param>
        /// <param name="Failure">Why it was not made, when it was not.</param>
        private sealed record Try(AiImageLiveLayer Layer, string AfterDataUri, string Folder, System.Exception Failure);

        /// <summary>The part of the picture and the areas over it, rendered once so the model call, the cut out and the review are all of the same part.</summary>
        /// <param name="Part">The part over white.</param>
        /// <param name="TransparentPart">The part with its own transparency rather than over white.</param>
        /// <param name="Mask">The areas being edited as a mask over the part, widened by the feather.</param>
        /// <param name="Area">The areas being edited as a mask over the part, without the feather.</param>
        private sealed record PartImages(BitmapSource Part, BitmapSource TransparentPart, BitmapSource Mask, BitmapSource Area);

        /// <summary>What every try of the edit is made from.</summary>
        /// <param name="ImageDataUri">The part sent to be edited, at the model's size.</param>
        /// <param name="MaskDataUri">The faded mask of the areas being edited, at the model's size.</param>
        /// <param name="OutlinedDataUri">The part with the areas outlined over it, when the plan chose an outline as the marker.</param>
        /// <param name="UploadSize">The size the part is sent at.</param>
        /// <param name="Area">The areas being edited as a mask over the part, the changes are taken through.</param>
        /// <param name="ReviewSize">The size the part and the tries are checked at.</param>
        /// <param name="IsTransparent">Whether the part was sent with its transparency.</param>
        private sealed record TrySetup(string ImageDataUri, string MaskDataUri, string OutlinedDataUri, Size UploadSize, BitmapSource Area, Size ReviewSize, bool IsTransparent);

        /// <summary>The part at the size the model is shown it to plan the edit.</summary>
        /// <param name="Preview">The part over white.</param>
        /// <param name="Area">The same part with the areas being edited drawn over it.</param>
        private sealed record PartPreviews(BitmapSource Preview, BitmapSource Area);
    }
}
