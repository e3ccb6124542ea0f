/*
 * Builds the JSON payload for one of five scopes: the whole project, the current scene, the
 * selected slides, the selected scenes, or explicit slide ids. Each public method first commits
 * pending slide-view edits and collects text through AiProjectData. It then pairs that text with
 * an AiImportContext naming the scope, the target id or ids and the storyline state. GetInputsJson
 * wraps both in AiInputs and serializes the result.
 */
using ElbeLia.Ai.Import;
using System;
using System.Linq;
using System.Runtime.Versioning;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.AI.Utils;
using ElbeLia.Ai.Export.Json;

namespace ElbeLia.Ai.Export;

[SupportedOSPlatform("windows")]
internal sealed class AiProjectExporter
{
    public static string GetProjectInputs(StorylineStateData storylineState)
    {
        // Committing first puts edits still open in the slide view into the exported text; the
        // call is skipped when there is no slide view.
        EnsureDataIsCommitted();
        var aiProjectInputs = new AiProjectData(ProjectProvider.Current);
        // For the project scope the context target is the last scene's Guid, or null when there is
        // no current project or it has no scenes.
        var context = new AiImportContext(
            "Project",
            ProjectProvider.Current?.Scenes.LastOrDefault()?.Guid,
            storylineState);

        return GetInputsJson(aiProjectInputs, context);
    }

    public static string GetSceneInputs(StorylineStateData storylineState)
    {
        EnsureDataIsCommitted();
        var aiProjectInputs = new AiProjectData(ProjectProvider.CurrentScene);
        var context = new AiImportContext(
            "Scene",
            ProjectProvider.CurrentScene?.Guid,
            storylineState);

        return GetInputsJson(aiProjectInputs, context);
    }

    public static string GetSelectedSlidesInputs(ISelectedSlidesProvider selectedSlidesProvider, StorylineStateData storylineState)
    {
        EnsureDataIsCommitted();
        var aiProjectInputs = new AiProjectData(selectedSlidesProvider.SelectedSlides);
        var context = new AiImportContext(
            "SelectedSlides",
            selectedSlidesProvider.SelectedSlides.Select(s => s.Guid).ToArray(),
            storylineState);

        return GetInputsJson(aiProjectInputs, context);
    }

    public static string GetSelectedScenesInputs(ISelectedScenesProvider selectedScenesProvider, StorylineStateData storylineState)
    {
        EnsureDataIsCommitted();
        var aiProjectInputs = new AiProjectData(selectedScenesProvider.SelectedScenes);
        var context = new AiImportContext(
            "SelectedScenes",
            selectedScenesProvider.SelectedScenes.Select(s => s.Guid).ToArray(),
            storylineState);

        return GetInputsJson(aiProjectInputs, context);
    }

    public static string GetSlideInputs(Guid[] slideGuids, StorylineStateData storylineState)
    {
        EnsureDataIsCommitted();
        var aiProjectInputs = new AiProjectData(slideGuids);
        var context = new AiImportContext(
            "SpecificSlides",
            slideGuids,
            storylineState);

        return GetInputsJson(aiProjectInputs, context);
    }

    private static void EnsureDataIsCommitted()
    {
        // Called with false before every export so the text read afterwards reflects the slide
        // view's current state.
        BaseCommand.SlideView?.Commit(false);
    }

    private static string GetInputsJson(AiProjectData projectData, AiImportContext context)
    {
        // Show debug data:
        if (Features.AiSidePanelDebugData.IsAvailable())
        {
            ShowDebugData(projectData);
        }

        // ToArray evaluates the deferred chunk query once here, which is where empty chunks are
        // removed.
        AiInputs data = new(context, projectData.AiInputChunks.ToArray());
        return JsonHelper.SerializeToJson(data);
    }

    private static void ShowDebugData(AiProjectData projectData)
    {
    }
}
