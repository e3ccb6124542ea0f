/*
 * Lets the chat assistant read or change Slide Properties on slides chosen by a jq query. The
 * project's scenes and slides are serialized to JSON, and the query runs with a prepended library
 * of selector functions. Its output is parsed into selections, stripped of blank ids, and resolved
 * to slides on the main thread. If the patch sets no field, each slide's current properties are
 * reported. Otherwise each slide is registered with the undo group and patched inside one project
 * view update, and the outcomes are folded into a grouped result with a count summary.
 */
using System.Linq;
using System;
using System.ComponentModel;
using System.Text.Json;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Slides.Args;
using ElbeLia.AI.Chat.Tools.Slides.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Tools.JQ;
using ElbeLia.AI.Properties;
using ElbeLia.Slides;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using Serilog;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Slides;

/// <summary>
/// Reads or updates Slide Properties for one or more slides selected via <c>jq</c>.
/// </summary>
[Description("Reads or edits Slide Properties (the Slide Properties dialog) for one or more slides selected by a jq query over the project scenes and slides. Properties: slide advances (Advances), when revisiting (WhenRevisiting), enable player navigation on revisit (EnablePlayerNavigation), navigation buttons (PreviousButton, NextButton, SubmitButton), results slide (ResultsSlideId), swipe gestures (PreviousSwipe, NextSwipe), and player features (PlayerFeatures = playerDefaults, custom, or reset — reset reseeds custom overrides from the player layout like the dialog Reset link; plus MenuTab, ResourcesTab, GlossaryTab, NotesTab, Seekbar). Omit Properties (or leave every field unset) to read and report the selected slides' current properties instead of changing them. Submit button, EnablePlayerNavigation, and ResultsSlideId apply only to question/quiz slides; question bank draw slides do not support these properties.")]
internal sealed class UpdateSlidePropertiesTool
    : JqToolBase<UpdateSlidePropertiesToolArgs, IProject, IReadOnlyList<SlidePropertySelection>>, ISupportUndo, IRestoresChatFocus
{
    /// <summary>
    /// jq helper functions prepended to every user query. Scene helpers match the zero-based
    /// .index, except sl_scene_by_position, which takes a 1-based position and subtracts one. Slide
    /// helpers match sceneNumber and slideNumber, and list results are sorted in project order.
    /// sl_slide_range is inclusive at both ends and spans scenes: (1;3;2;1) keeps scene 1 from
    /// slide 3 onward and scene 2 up to slide 1. sl_without_ids filters the array piped into it
    /// rather than $input. The last line binds the whole input to $input and ends with a pipe.
    /// </summary>
    private const string JqQueryHeader =
        "def sl_scene_by_position($input; $p):\n  $input.scenes | map(select(.index == ($p - 1)))[0];\n\n" +
        "def sl_scene_by_index($input; $i):\n  $input.scenes | map(select(.index == $i))[0];\n\n" +
        "def sl_scene_by_id($input; $id):\n  $input.scenes | map(select(.id == $id))[0];\n\n" +
        "def sl_scenes_by_ids($input; $ids):\n  $input.scenes | map(select(.id as $sid | ($ids | index($sid)) != null)) | sort_by(.index);\n\n" +
        "def sl_all_scenes($input):\n  $input.scenes | sort_by(.index);\n\n" +
        "def sl_slide_by_label($input; $sceneNumber; $slideNumber):\n  $input.slides | map(select(.sceneNumber == $sceneNumber and .slideNumber == $slideNumber))[0];\n\n" +
        "def sl_slide_by_id($input; $id):\n  $input.slides | map(select(.id == $id))[0];\n\n" +
        "def sl_slides_by_ids($input; $ids):\n  $input.slides | map(select(.id as $sid | ($ids | index($sid)) != null)) | sort_by(.sceneNumber, .slideNumber);\n\n" +
        "def sl_slides_in_scene_by_number($input; $sceneNumber):\n  $input.slides | map(select(.sceneNumber == $sceneNumber)) | sort_by(.slideNumber);\n\n" +
        "def sl_slides_in_scene_by_id($input; $sceneId):\n  $input.slides | map(select(.sceneId == $sceneId)) | sort_by(.slideNumber);\n\n" +
        "def sl_slide_range($input; $fromScene; $fromSlide; $toScene; $toSlide):\n  $input.slides\n  | map(select(\n" +
        "      ((.sceneNumber > $fromScene) or (.sceneNumber == $fromScene and .slideNumber >= $fromSlide))\n" +
        "      and ((.sceneNumber < $toScene) or (.sceneNumber == $toScene and .slideNumber <= $toSlide))\n" +
        "    ))\n  | sort_by(.sceneNumber, .slideNumber);\n\n" +
        "def sl_without_ids($ids):\n  map(select(.id as $sid | ($ids | index($sid)) == null));\n" +
        ". as $input | $input |\n";

    private readonly IStorylineContext storylineContext;
    private readonly SlidePropertiesHelper slidePropertiesHelper;

    public override ResponseType ResponseType => ResponseType.Update;

    public override string? TaskTypeOverride => "slide:manage";

    string ISupportUndo.UndoActionName => Resources.UpdateSlidePropertiesUndoAction;

    /// <summary>
    /// The message names the expected output: an array of objects whose id comes from .slides[].id.
    /// </summary>
    protected override string NoUpdatesFailureMessage =>
        "The jq query selected no slides. Output an array of objects, each with an 'id' from .slides[].id.";

    public UpdateSlidePropertiesTool(
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper,
        JqEngine jqEngine,
        SlidePropertiesHelper slidePropertiesHelper,
        ILogger logger,
        JoinableTaskFactory joinableTaskFactory)
        : base(projectModelHelper, jqEngine, logger, joinableTaskFactory)
    {
        this.storylineContext = storylineContext;
        this.slidePropertiesHelper = slidePropertiesHelper;
    }

    /// <summary>
    /// Fails with "No project is open." when the context, the project or its scene collection is
    /// missing. It completes synchronously through Task.FromResult.
    /// </summary>
    protected override Task<(IProject? Context, IToolResult? Error)> ResolveContextAsync(
        UpdateSlidePropertiesToolArgs args,
        CancellationToken cancellationToken)
    {
        IProject? project = storylineContext?.Project;
        if (project?.Scenes is null)
        {
            return Task.FromResult<(IProject?, IToolResult?)>((
                null,
                ToolResult.Failure("No project is open.")));
        }

        return Task.FromResult<(IProject?, IToolResult?)>((project, null));
    }

    /// <summary>
    /// The JSON comes from UpdateSlidesTool, so queries here see the same scene and slide shape as
    /// that tool.
    /// </summary>
    protected override string GetJsonInput(IProject project)
    {
        return UpdateSlidesTool.GetSlidesJsonForProject(project);
    }

    /// <summary>
    /// Plain concatenation: the header's trailing pipe makes the user query the final stage of the
    /// pipeline.
    /// </summary>
    protected override string BuildJqQueryWithHeader(string userQuery)
    {
        return JqQueryHeader + userQuery;
    }

    /// <summary>
    /// The text passed along is the failure message used when the output is not an array of
    /// selection objects.
    /// </summary>
    protected override (IReadOnlyList<SlidePropertySelection>? Parsed, IToolResult? Error) ParseJqQueryRoot(
        JsonElement? jqQueryRoot)
    {
        (List<SlidePropertySelection> selections, IToolResult failure) =
            TryDeserializeJqQueryRootAsArray<SlidePropertySelection>(
                jqQueryRoot,
                "The jq query must output an array of slide selection objects (each with an 'id').");

        return (selections, failure);
    }

    /// <summary>
    /// Drops null entries and entries with blank ids. A null parse yields an empty list rather than
    /// null.
    /// </summary>
    protected override IReadOnlyList<SlidePropertySelection>? FilterParsedUpdates(
        IReadOnlyList<SlidePropertySelection>? parsed)
    {
        return parsed?
            .Where(selection => !string.IsNullOrWhiteSpace(selection?.Id))
            .ToList() ?? [];
    }

    protected override async Task<IToolResult> ApplyParsedUpdatesAsync(
        UpdateSlidePropertiesToolArgs args,
        IProject project,
        IReadOnlyList<SlidePropertySelection> parsed,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        // Switches to the main thread before any slide lookup or model change; the cancellation
        // token applies to this switch.
        await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        (IReadOnlyList<IStorylineSlideBase>? slides, IToolResult? resolveFailure) =
            ResolveSlides(parsed);
        if (resolveFailure is not null)
        {
            return resolveFailure;
        }

        // A missing patch, or one with every field null, selects read mode and changes nothing.
        if (!HasAnyValue(args.Properties))
        {
            return ReadProperties(project, slides!);
        }

        // slides is non-null here because ResolveSlides returns a list whenever it returns no
        // failure.
        return ApplyProperties(project, slides!, args.Properties!, undoGroup);
    }

    /// <summary>
    /// Ids are trimmed and deduplicated ignoring case, and the first occurrence keeps its position:
    /// "s1", " S1 ", "s2" resolve to s1 then s2. The first id that does not map to an
    /// IStorylineSlideBase fails the whole call, so nothing is read or changed for a partly bad
    /// selection.
    /// </summary>
    private (IReadOnlyList<IStorylineSlideBase>? slides, IToolResult? failure) ResolveSlides(
        IReadOnlyList<SlidePropertySelection> parsed)
    {
        List<IStorylineSlideBase> slides = [];
        HashSet<string> seenIds = new(StringComparer.OrdinalIgnoreCase);

        foreach (SlidePropertySelection selection in parsed)
        {
            string id = selection.Id.Trim();
            if (!seenIds.Add(id))
            {
                continue;
            }

            if (ProjectModelHelper.GetSlideFromId(id) is not IStorylineSlideBase slide)
            {
                return (null, ToolResult.Failure($"Slide with id '{id}' not found."));
            }

            slides.Add(slide);
        }

        return (slides, null);
    }

    private IToolResult ReadProperties(
        IProject project,
        IReadOnlyList<IStorylineSlideBase> slides)
    {
        // One entry per slide, in resolved order, as produced by the helper's Read; they are
        // returned under a slides array.
        List<object> results = slides
            .Select(slide => slidePropertiesHelper.Read(slide, project))
            .ToList();

        return ToolResult.Success(new
        {
            slides = results
        });
    }

    /// <summary>
    /// Each slide is added to the undo group before the helper patches it. All slides are patched
    /// inside one BeginUpdate scope, which the using statement disposes even if Apply throws; a
    /// null ProjectView simply means no scope.
    /// </summary>
    private IToolResult ApplyProperties(
        IProject project,
        IReadOnlyList<IStorylineSlideBase> slides,
        SlidePropertiesPatch patch,
        IUndoGroup undoGroup)
    {
        // Navigation happens before the update scope opens.
        NavigateToFirst(slides);

        List<SlideOperationOutcome> outcomes = [];
        using (BaseCommand.ProjectView?.BeginUpdate("Update Slide Properties"))
        {
            foreach (IStorylineSlideBase slide in slides)
            {
                undoGroup.Add(slide);
                outcomes.AddRange(slidePropertiesHelper.Apply(slide, project, patch, undoGroup));
            }
        }

        // Outcomes marked IsNoOp count as not applied. Apply returns a sequence, so one slide can
        // contribute several outcomes.
        List<SlideOperationOutcome> succeeded = outcomes
            .Where(outcome => !outcome.IsNoOp)
            .ToList();
        // When nothing was applied, the failure text joins the ErrorMessage of every no-op outcome
        // with single spaces.
        if (succeeded.Count == 0)
        {
            return ToolResult.Failure(string.Join(" ", outcomes
                .Where(outcome => outcome.IsNoOp)
                .Select(outcome => outcome.ErrorMessage)));
        }

        List<SlideModificationResultItem> resultItems = SlideBatchResultBuilder
            .ToModificationItems(succeeded, ResponseType.Update)
            .Select(ToPropertiesResultItem)
            .ToList();

        // The summary compares successful items with selected slides: three slides with two
        // successful items give "Updated properties on 2 of 3 slide(s)."
        int succeededCount = resultItems.Count(item => item.IsSuccess);
        string summary = string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            "Updated properties on {0} of {1} slide(s).",
            succeededCount,
            slides.Count);

        return SlideBatchResultBuilder.BuildGroupedResult(
            resultItems,
            ActionType.Modifying,
            Resources.UpdateSlidePropertiesGroupedResultTitle,
            summary);
    }

    /// <summary>
    /// Failed items pass through unchanged. Successful ones are rebuilt as
    /// SlidePropertiesModificationResultItem with the same id, title, description and response
    /// type, and no error message.
    /// </summary>
    private static SlideModificationResultItem ToPropertiesResultItem(SlideModificationResultItem item)
    {
        if (!item.IsSuccess)
        {
            return item;
        }

        return new SlidePropertiesModificationResultItem(
            true,
            item.ShapeId,
            item.Title,
            item.Description,
            item.ResponseType,
            errorMessage: null);
    }

    /// <summary>
    /// Shows the first selected slide in the designer when it is not already the current slide.
    /// </summary>
    private void NavigateToFirst(IReadOnlyList<IStorylineSlideBase> slides)
    {
        // An empty list leaves the designer untouched. The check against the current slide is by
        // reference.
        if (slides.FirstOrDefault() is not { } first)
        {
            return;
        }

        if (!ReferenceEquals(storylineContext.CurrentSlide, first))
        {
            ProjectNavigator.ShowSlide(first, true, false);
        }
    }

    /// <summary>
    /// This check alone decides between read mode and write mode. A patch field missing from this
    /// list would be treated as unset, so a request that sets only that field would be answered
    /// with a read.
    /// </summary>
    private static bool HasAnyValue(SlidePropertiesPatch? patch)
    {
        return patch is not null &&
               (patch.Advances is not null ||
                patch.WhenRevisiting is not null ||
                patch.EnablePlayerNavigation is not null ||
                patch.PreviousButton is not null ||
                patch.NextButton is not null ||
                patch.SubmitButton is not null ||
                patch.ResultsSlideId is not null ||
                patch.PreviousSwipe is not null ||
                patch.NextSwipe is not null ||
                patch.PlayerFeatures is not null ||
                patch.MenuTab is not null ||
                patch.ResourcesTab is not null ||
                patch.GlossaryTab is not null ||
                patch.NotesTab is not null ||
                patch.Seekbar is not null);
    }
}
