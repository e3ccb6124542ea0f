/*
 * Builds the text prompt and image list for an area edit of a picture, sends them to the edit
 * service, and records reviews of the tries the service returned. PlanAreaEditAsync hands the
 * request to the prompt writer, which returns a plan. EditAreaAsync takes that plan, looks up a
 * fixed model in the service's list and uses the plan's chosen marker to decide which images go
 * out and how the prompt opens and closes. The plan's flags then add or leave out each rule.
 * ReviewAreaEditAsync asks the prompt writer for a review and saves it, with the tried images, as
 * a note in a folder.
 */
using Environment = System.Environment;
using Zaldaren.Text;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Drawing;
using System.Globalization;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Helpers;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services;
using Zaldaren.ThreeSixty.Model;
using Serilog;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow;

/// <summary>
/// Edits an area of an image with an image-edit model, and reviews the tries it made.
/// </summary>
internal sealed class ImageLiveEditWorkflow(
    IImageLiveEditPromptWriter promptWriter,
    IImageEditService editService,
    ILogger logger) : IImageLiveEditWorkflow
{
    /// <summary>
    /// GetModelAsync matches this against the service's model ids exactly; if no model has it,
    /// EditAreaAsync throws before building any prompt.
    /// </summary>
    private const string AreaModelId = "qwen-image-2.1";

    /// <summary>
    /// Sent as the prompt-expansion value of every edit request built here.
    /// </summary>
    private const string NoPromptExpansion = "none";

    private const string ReviewFileName = "review.txt";

    private const string ReviewedImageName = "review-after";

    /// <summary>
    /// Used for Mask edits that stay inside the area; &lt;image1&gt; and &lt;image2&gt; follow the
    /// order of imageDataUris, original first and mask second.
    /// </summary>
    private const string AreaPreamble =
        "Edit <image1>. <image2> is a mask that lines up with <image1>: its white part is the masked area, and the gray fading out around it is where the edit may blend into the picture around it.";

    private const string AreaClosing = "Keep everything outside the masked area exactly as it is.";

    private const string MaskedArea = "the masked area";

    private const string OutlinePreamble =
        "Edit <image1>. A red outline drawn on <image1> marks the area to edit; it is only a marker, not part of the picture.";

    private const string OutlineClosing =
        "Remove the red outline: the finished picture has no red line, with whatever it covered as it was. Keep everything outside the red outline exactly as it is.";

    private const string OutlinedArea = "the outlined area";

    private const string PicturePreamble = "Edit <image1>.";

    private const string PictureClosing = "Keep everything else in the picture exactly as it is.";

    /// <summary>
    /// Replaces AreaPreamble when a Change edit's plan reaches past the area; such prompts end with
    /// ReachClosing instead of the size, depth, fill, focus and marker closing lines.
    /// </summary>
    private const string ReachPreamble =
        "Edit <image1>. The <image2> mask lines up with <image1> and only shows roughly where this edit goes.";

    private const string ReachClosing =
        "Match the picture's style, colors, shading, sharpness, and edge quality. Keep the picture's framing, with everything at the same place and scale: do not crop or zoom.";

    private const string DepthRule =
        "Keep everything at its depth: whatever in the masked area is in front of what this edit changes stays in front of it, unchanged, hiding the part behind it, and whatever is behind it stays exactly as it is in <image1>, showing around it. Add nothing that isn't asked for.";

    private const string FillRule =
        "Remove everything this edit names from {0}, even what stands in front of something else, and add nothing that isn't asked for.";

    private const string SizeRule =
        "Draw anything new at its real size for where it stands, as big as it would be beside what is at the same distance from the camera, and no bigger: never enlarge it to fill the masked area, which can be much bigger than what goes in it. Give it its own natural shape, never the shape of the masked area, which is painted roughly: its outline is not the outline of anything.";

    private const string TextRule =
        "Match the font, style, weight, color, size, and spacing of the original text in <image1>.";

    /// <summary>
    /// {0} takes InArea of the area name: " in the masked area", " in the outlined area", or
    /// nothing when the whole picture is edited.
    /// </summary>
    private const string KeepTextRule =
        "Every word and number{0} that this edit isn't about, and that still shows, stays exactly as it is in <image1>: the same letters, font, size, color, and place.";

    private const string KeepTransparencyRule =
        "Where <image1> is transparent, it stays transparent, and what is opaque stays fully opaque, except where this edit changes it: anything new or changed is fully opaque.";

    private const string ReachTransparencyRule =
        "Keep what is drawn opaque with clean edges, and keep transparent everything outside its updated outline, including where what this edit moves was before and any gap between it and what it now touches.";

    private const string TransparentResultInstruction = "Output an RGBA image.";

    private const string FocusRule =
        "Match the focus where the edit goes: anything new or changed is exactly as sharp or as blurred as the picture right around it, with the same depth of field, grain, and noise.";

    private const string BlurredRule =
        "Everything new or changed{0} is out of focus: as soft and blurred as the out-of-focus parts of the picture right around it, with soft, fuzzy edges, no crisp detail, and the same grain and noise. Do not draw it sharp.";

    private const string SharpRule =
        "Everything new or changed{0} is in focus: as sharp as the in-focus parts of the picture right around it, with the same grain and noise.";

    private const string BlurredFocus = "blurred";
    private const string SharpFocus = "sharp";

    private readonly IImageLiveEditPromptWriter promptWriter = promptWriter;
    private readonly IImageEditService editService = editService;
    /// <summary>
    /// ForContext tags every log event from this class with its type as source context.
    /// </summary>
    private readonly ILogger logger = logger.ForContext<ImageLiveEditWorkflow>();

    /// <inheritdoc />
    public Task<ImageAreaEditPlan> PlanAreaEditAsync(
        ImageAreaEditRequest request,
        CancellationToken cancellationToken) =>
        promptWriter.PlanAreaEditAsync(request, cancellationToken);

    /// <inheritdoc />
    public async Task<ImageEditWorkflowResult> EditAreaAsync(
        ImageAreaEditRequest request,
        ImageAreaEditPlan plan,
        string imageDataUri,
        string? maskDataUri,
        string? outlinedDataUri,
        Size imageSize,
        string resourceId,
        string runName,
        string label,
        int count,
        bool canBeSaved,
        CancellationToken cancellationToken)
    {
        var model = await GetModelAsync(AreaModelId, cancellationToken).ConfigureAwait(false);

        // The marker decides the images sent, the area name, the preamble and the closing line.
        var marker = plan.ChooseMarker(request);

        // Mask sends the original and the mask; Outline sends only the copy with the red outline
        // drawn on it, which becomes <image1>. Callers must pass a mask URI for Mask and an
        // outlined URI for Outline; the ! only silences nullable checks.
        string[] imageDataUris = marker switch
        {
            ImageAreaMarker.Mask =>
            [
                imageDataUri,
                maskDataUri!
            ],
            ImageAreaMarker.Outline =>
            [
                outlinedDataUri!
            ],
            _ =>
            [
                imageDataUri
            ]
        };

        // Null when the whole picture is edited, so InArea adds no area phrase to the rules.
        var maskedArea = marker switch
        {
            ImageAreaMarker.Mask => MaskedArea,
            ImageAreaMarker.Outline => OutlinedArea,
            _ => null
        };

        // Only Change edits can reach past the area; for other kinds the plan's flag is ignored.
        var reaches = request.Kind == ImageAreaEditKind.Change && plan.ReachesPastArea;

        var preamble = marker switch
        {
            ImageAreaMarker.Mask => reaches
                ? ReachPreamble
                : AreaPreamble,
            ImageAreaMarker.Outline => OutlinePreamble,
            _ => PicturePreamble
        };

        // Order matters: preamble, then the trimmed instruction, then rules, the closing line, and
        // the RGBA line last.
        var promptLines = new List<string>
        {
            preamble,
            plan.Instruction.Trim()
        };

        // The size rule speaks of the masked area, so it is added only for masked Change edits
        // that alter more than color and stay inside the area.
        if (marker == ImageAreaMarker.Mask && request.Kind == ImageAreaEditKind.Change &&
            !plan.ColorOnly && !reaches)
        {
            promptLines.Add(SizeRule);
        }

        if (plan.ChangesText && !plan.ColorOnly)
        {
            promptLines.Add(TextRule);
        }

        if (plan.KeepsText)
        {
            promptLines.Add(string.Format(CultureInfo.InvariantCulture, KeepTextRule, InArea(maskedArea)));
        }

        // A reaching edit always gets ReachTransparencyRule. Otherwise KeepTransparencyRule is
        // left out when the plan makes something transparent, because it says that opaque parts
        // stay fully opaque.
        if (request.HasTransparency)
        {
            if (reaches || !plan.MakesTransparent)
            {
                promptLines.Add(reaches ? ReachTransparencyRule : KeepTransparencyRule);
            }
        }

        if (reaches)
        {
            promptLines.Add(ReachClosing);
        }
        else
        {
            // Fill edits get FillRule with the area name; Change edits get DepthRule only with a
            // mask, so Outline and whole-picture Change edits get neither.
            if (request.Kind == ImageAreaEditKind.Fill)
            {
                promptLines.Add(string.Format(CultureInfo.InvariantCulture, FillRule, maskedArea));
            }
            else if (marker == ImageAreaMarker.Mask)
            {
                promptLines.Add(DepthRule);
            }

            promptLines.Add(ChooseFocusRule(plan.Focus, maskedArea));
            promptLines.Add(marker switch
            {
                ImageAreaMarker.Mask => AreaClosing,
                ImageAreaMarker.Outline => OutlineClosing,
                _ => PictureClosing
            });
        }

        if (request.HasTransparency)
        {
            promptLines.Add(TransparentResultInstruction);
        }

        // Example: a masked Change with no text or transparency flags, not color only, not
        // reaching and no focus gives six lines: AreaPreamble, instruction, SizeRule, DepthRule,
        // FocusRule, AreaClosing.
        var promptText = string.Join("\n", promptLines);

        // The request's words go along as a prompt change only when a mask is sent; the other
        // markers send an empty list.
        System.Collections.Generic.IReadOnlyList<ImageEditPromptChange> changes = marker == ImageAreaMarker.Mask
            ? [new ImageEditPromptChange(request.Words)]
            : [];

        // Math.Max turns a count of zero or below into a single try.
        var editRequest = new ImageEditWorkflowRequest(
            model.ModelId,
            NoPromptExpansion,
            imageDataUris,
            imageSize,
            new ImageEditPromptRequest(changes),
            resourceId,
            runName,
            label,
            Math.Max(1, count),
            canBeSaved);

        // The transparency flag goes with the prompt as well as into the RGBA line.
        var prompt = new ImageEditPrompt(promptText, request.HasTransparency);

        logger.Debug(
            "Editing a {Kind} area of {Width}x{Height}, shown it by {Marker}: {Instruction}",
            request.Kind,
            imageSize.Width,
            imageSize.Height,
            marker,
            promptText);

        return await editService.EditAsync(editRequest, model, prompt, cancellationToken).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<ImageAreaReview> ReviewAreaEditAsync(
        ImageAreaReviewRequest request,
        string folder,
        CancellationToken cancellationToken)
    {
        var review = await promptWriter.ReviewAreaEditAsync(request, cancellationToken).ConfigureAwait(false);

        // When the plan is null the note shows false for each flag, a blank focus and Mask as the
        // marker. Lines for the cause, the next instruction and the next focus stay blank when
        // there are no mistakes.
        List<string> lines =
        [
            $"Round {request.Round} of a {request.Edit.Kind} edit, {request.AfterDataUris.Count} tries at once. Words: {request.Edit.Words}",
            $"Color only: {request.Plan?.ColorOnly ?? false}. Changes text: {request.Plan?.ChangesText ?? false}. Keeps text: {request.Plan?.KeepsText ?? false}. Focus: {request.Plan?.Focus}. Reaches past the area: {request.Plan?.ReachesPastArea ?? false}. Area shown by: {request.Plan?.ChooseMarker(request.Edit) ?? ImageAreaMarker.Mask}",
            string.Empty,
            "Instruction reviewed:",
            request.Instruction,
            string.Empty,
            $"Picked try {review.Best}.",
            review.HasMistakes ? "Mistakes found in it:" : "No mistakes found in it.",
            .. review.Mistakes.Select(mistake => "- " + mistake),
            review.HasMistakes && review.Cause is not null ? "Why: " + review.Cause : string.Empty,
            string.Empty,
            review.HasMistakes ? "Instruction for the next round:" : string.Empty,
            review.HasMistakes ? review.Instruction : string.Empty,
            review.HasMistakes && review.Focus is not null ? "Focus for the next round: " + review.Focus : string.Empty
        ];

        // Names run review-after-1, review-after-2 and so on, in the order of AfterDataUris;
        // index-based names cannot repeat, so ToDictionary cannot meet a duplicate key.
        var afterImages = request.AfterDataUris
            .Select((dataUri, index) => new { Name = $"{ReviewedImageName}-{index + 1}", DataUri = dataUri })
            .ToDictionary(image => image.Name, image => image.DataUri);

        // The review is returned as the prompt writer gave it; saving the note does not change it.
        ImageEditRequestFiles.SaveNote(folder, ReviewFileName, string.Join(Environment.NewLine, lines), afterImages, logger);

        return review;
    }

    /// <summary>
    /// Returns " in " plus the area, so "the masked area" becomes " in the masked area"; null gives
    /// an empty string.
    /// </summary>
    private static string InArea(string? area) => area is null ? string.Empty : " in " + area;

    /// <summary>
    /// Picks the focus rule for the plan's focus: blurred, sharp, or matching the picture around the area.
    /// </summary>
    private static string ChooseFocusRule(string? focus, string? area) =>
        string.Equals(focus?.Trim(), BlurredFocus, StringComparison.OrdinalIgnoreCase)
            ? string.Format(CultureInfo.InvariantCulture, BlurredRule, InArea(area))
            : string.Equals(focus?.Trim(), SharpFocus, StringComparison.OrdinalIgnoreCase)
                ? string.Format(CultureInfo.InvariantCulture, SharpRule, InArea(area))
                : FocusRule;

    /// <summary>
    /// Fetches the model list again on each call, then takes the first model whose id matches
    /// exactly, case-sensitively.
    /// </summary>
    private async Task<AiConnectImageModel> GetModelAsync(
        string modelId,
        CancellationToken cancellationToken)
    {
        var models = await editService.GetModelsAsync(cancellationToken).ConfigureAwait(false);

        var model = models.FirstOrDefault(model => model.ModelId == modelId);

        if (model is null)
        {
            // The missing id is placed in the exception's Data under "ModelId".
            throw new InvalidOperationException("The image model is not available.")
            {
                Data = { ["ModelId"] = modelId }
            };
        }

        return model;
    }
}
