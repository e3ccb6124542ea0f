/*
 * Builds a temporary staging project with two scenes of three text slides each, all labeled from
 * the prompt, and then asks the staging service to apply it to the open course. The tool refuses
 * blank prompts and runs only when the staging event isolation feature is available. The staging
 * project is filled on the calling thread, and the code switches to the main thread before
 * importing or discarding it. Once the staging project exists, every failure path, including
 * exceptions, tries to discard it. The course's scene collection is added to the undo group before
 * the import, under this tool's undo name.
 */
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.AI;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Tools.Utilities.Args;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Utilities;

[Description("Creates content in a staging project for a given topic, then imports it into the course.")]
internal sealed class ContentStagingTestTool(
    IContentStagingService stagingService,
    IStorylineContext storylineContext,
    ProjectModelHelper projectModelHelper,
    JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<ContentStagingTestToolArgs>, ISupportUndo
{
    public override ResponseType ResponseType => ResponseType.Update;

    string ISupportUndo.UndoActionName => "Content Staging Test";

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        ContentStagingTestToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(args?.Prompt))
        {
            return ToolResult.Failure("Staging test requires a non-empty prompt.");
        }

        if (!Features.AiContentStagingProjectEventIsolation.IsAvailable())
        {
            return ToolResult.Failure(
                $"This feature is not available in the current environment. Enable the {nameof(Features.AiContentStagingProjectEventIsolation)} Feature Flag.");
        }

        // Guid.Empty means no staging project exists yet, so the catch block skips discarding when
        // CreateStagingProject itself threw.
        var stagingId = Guid.Empty;
        try
        {
            var stagingProject = stagingService.CreateStagingProject();
            stagingId = stagingProject.Guid;

            // The check above guarantees Prompt is not blank here; trimming keeps surrounding
            // spaces out of every generated scene name and slide text.
            var populateResult = PopulateStagingProjectWithTextSlides(stagingProject, args.Prompt.Trim());
            if (!populateResult.IsSuccessful)
            {
                // Discarding happens on the main thread, the same thread the import path below
                // uses.
                await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
                TryDiscardStagingProject(stagingId);
                return populateResult;
            }

            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
            var importResult = ImportStagingContentIntoCourse(stagingId, undoGroup);
            if (!importResult.IsSuccessful)
            {
                // When the import fails, the staging project is discarded before the failed result
                // is returned; a successful result is returned unchanged.
                TryDiscardStagingProject(stagingId);
            }

            return importResult;
        }
        catch (Exception ex)
        {
            // Cleanup runs only if the staging project was created; an exception thrown before
            // that point is simply reported.
            if (stagingId != Guid.Empty)
            {
                await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
                TryDiscardStagingProject(stagingId);
            }

            return ToolResult.Failure($"Staging test failed: {ex.Message}");
        }
    }

    /// <summary>
    /// Called from each failure path of ExecuteAsync; it swallows every exception, so cleanup never
    /// replaces the result being returned.
    /// </summary>
    private void TryDiscardStagingProject(Guid stagingId)
    {
        try
        {
            stagingService.DiscardStagingProject(stagingId);
        }
        catch
        {
            // Best effort cleanup; original failure reason is returned to the caller.
        }
    }

    /// <summary>
    /// Pairs each scene with the row of slideTexts at the same index. For example, scene 2, slide 3
    /// is named "Staging test S2-3" and gets the "Scene 2 — Closing" text. The method stops at the
    /// first slide whose base cannot be resolved and returns a failure, leaving the slides made
    /// before it in place.
    /// </summary>
    private IToolResult PopulateStagingProjectWithTextSlides(IProject stagingProject, string prompt)
    {
        var scene1 = stagingProject.Scenes.New();
        scene1.Name = $"{prompt} (scene 1)";

        var scene2 = stagingProject.Scenes.New();
        scene2.Name = $"{prompt} (scene 2)";

        IScene[] scenes = [scene1, scene2];
        string[][] slideTexts =
        [
            [
                $"Overview: {prompt}\r\n\r\nThis slide introduces the topic.",
                $"Details: {prompt}\r\n\r\nExplore key points and examples on this slide.",
                $"Summary: {prompt}\r\n\r\nReview what matters and possible next steps."
            ],
            [
                $"Scene 2 — Opening: {prompt}\r\n\r\nSecond scene, first slide.",
                $"Scene 2 — Middle: {prompt}\r\n\r\nSecond scene, second slide.",
                $"Scene 2 — Closing: {prompt}\r\n\r\nSecond scene, third slide."
            ]
        ];

        for (var sceneIndex = 0; sceneIndex < scenes.Length; sceneIndex++)
        {
            var scene = scenes[sceneIndex];
            for (var slideIndex = 0; slideIndex < slideTexts[sceneIndex].Length; slideIndex++)
            {
                var slide = scene.Slides.New();
                slide.Name = $"Staging test S{sceneIndex + 1}-{slideIndex + 1}";

                // Maps the new slide's unique key to the slide base that ShapeFactory needs in
                // order to place the text box.
                var slideBase = projectModelHelper.GetSlideBaseFromId(stagingProject, slide.UniqueKey);
                if (slideBase is null)
                {
                    return ToolResult.Failure($"Could not resolve staging slide {slide.UniqueKey}.");
                }

                var textBox = ShapeFactory.Create<TextBox>(slideBase, stagingProject);
                textBox.Location = GetDefaultTextBounds(slideBase);
                textBox.Text = slideTexts[sceneIndex][slideIndex];
            }
        }

        return ToolResult.Success();
    }

    /// <summary>
    /// Fails with "No project is open." when the active project file is missing or its project is
    /// not an IProject.
    /// </summary>
    private IToolResult ImportStagingContentIntoCourse(Guid stagingId, IUndoGroup undoGroup)
    {
        var courseProject = storylineContext.ActiveProjectFile?.Project as IProject;
        if (courseProject is null)
        {
            return ToolResult.Failure("No project is open.");
        }

        // Adds the course's scenes to the undo group before ApplyStagingProject changes them.
        undoGroup.Add(courseProject.Scenes);

        // A false return means the service found no session for this id, and the import is
        // reported as a failure.
        if (!stagingService.ApplyStagingProject(stagingId))
        {
            return ToolResult.Failure("Staging session was not found; nothing was imported.");
        }

        return ToolResult.Success("Imported content from the staging project.");
    }

    /// <summary>
    /// The box is the slide width minus 40, centered, so x is always 20. For example, a 720-wide
    /// slide gives a 680×50 box at (20, 20).
    /// </summary>
    private static RectangleF GetDefaultTextBounds(ISlideBase slide)
    {
        var width = slide.Size.Width - 40;
        var x = (slide.Size.Width - width) / 2f;
        const float margin = 20;
        const float height = 50;
        return new RectangleF(x, margin, width, height);
    }
}
