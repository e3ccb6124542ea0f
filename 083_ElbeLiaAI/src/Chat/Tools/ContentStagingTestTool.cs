/*
 * Takes a prompt and builds a throwaway staging project with two scenes of three text slides each,
 * then applies that staging project to the course that is open. ExecuteAsync checks the prompt and
 * the feature flag, asks the staging service for a new project, fills it and then switches to the
 * main thread before importing. Before the import, the course's scene collection is registered
 * with the caller's undo group. If anything fails after the staging project exists, it is
 * discarded on the main thread, and any error from that discard is swallowed.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using System.ComponentModel;
using Microsoft.VisualStudio.Threading;
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools;

[Description("Creates content in a staging project for a given topic, then imports it into the course.")]
internal sealed class ContentStagingTestTool : AsyncToolBase<ContentStagingTestArgs>, ISupportUndo
{
    private readonly IContentStagingService stagingService;
    private readonly IStorylineContext storylineContext;
    private readonly ProjectModelHelper projectModelHelper;
    private readonly JoinableTaskFactory joinableTaskFactory;

    public override ResponseType ResponseType => ResponseType.Update;

    string ISupportUndo.UndoActionName => "Content Staging Test";

    public ContentStagingTestTool(
        IContentStagingService stagingService,
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper,
        JoinableTaskFactory joinableTaskFactory)
    {
        this.stagingService = stagingService;
        this.storylineContext = storylineContext;
        this.projectModelHelper = projectModelHelper;
        this.joinableTaskFactory = joinableTaskFactory;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        ContentStagingTestArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        // The null-conditional also catches null args. Both checks return before any staging
        // project exists, so there is nothing to clean up.
        if (string.IsNullOrWhiteSpace(args?.Prompt))
        {
            return ToolResult.Failure("Staging test requires a non-empty prompt.");
        }

        if (!Features.AiContentStagingProjectEventIsolation.IsAvailable())
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, @"This feature is not available in the current environment. Enable the {0} Feature Flag.", nameof(Features.AiContentStagingProjectEventIsolation)));
        }

        // The value stays Guid.Empty until CreateStagingProject returns. The catch block uses this
        // to skip the discard when creation itself threw.
        var stagingId = Guid.Empty;
        try
        {
            var stagingProject = stagingService.CreateStagingProject();
            stagingId = stagingProject.Guid;

            // The prompt is trimmed once here and reused in every scene name and slide body. A
            // populate failure is returned unchanged after the discard.
            var populateResult = PopulateStagingProjectWithTextSlides(stagingProject, args.Prompt.Trim());
            if (!populateResult.IsSuccessful)
            {
                // Every discard here runs on the main thread: this one, the one after a failed
                // import (already on the main thread after the switch below), and the one in the
                // catch block.
                await this.joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
                TryDiscardStagingProject(stagingId);
                return populateResult;
            }

            await this.joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            // Only a failed import discards the staging project here. A successful import returns
            // its result without touching the staging project.
            var importResult = ImportStagingContentIntoCourse(stagingId, undoGroup);
            if (!importResult.IsSuccessful)
            {
                TryDiscardStagingProject(stagingId);
            }

            return importResult;
        }
        catch (Exception ex)
        {
            if (stagingId != Guid.Empty)
            {
                // CancellationToken.None lets the cleanup switch go ahead even when the exception
                // came from a cancelled token. Catching Exception also catches
                // OperationCanceledException.
                await this.joinableTaskFactory.SwitchToMainThreadAsync(CancellationToken.None);
                TryDiscardStagingProject(stagingId);
            }

            // Cancellation and other errors are reported as a failure result carrying the
            // exception message; they are not rethrown.
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, @"Staging test failed: {0}", ex.Message));
        }
    }

    /// <summary>
    /// Any exception from the discard is dropped, so a cleanup failure never replaces the result
    /// the caller is about to return.
    /// </summary>
    private void TryDiscardStagingProject(Guid stagingId)
    {
        try
        {
            this.stagingService.DiscardStagingProject(stagingId);
        }
        catch
        {
            // Best-effort cleanup.
        }
    }

    /// <summary>
    /// The loops build a fixed 2×3 grid. For example, the second slide of scene 2 is named "Staging
    /// test S2-2" and gets the "Scene 2 — Middle" body. The method stops at the first slide it
    /// cannot resolve and returns a failure with the project partly filled; the caller then
    /// discards it.
    /// </summary>
    private IToolResult PopulateStagingProjectWithTextSlides(IProject stagingProject, string prompt)
    {
        var sceneOne = stagingProject.Scenes.New();
        sceneOne.Name = $"{prompt} (scene 1)";
        var sceneTwo = stagingProject.Scenes.New();
        sceneTwo.Name = $"{prompt} (scene 2)";

        var scenes = new[] { sceneOne, sceneTwo };
        var slideBodies = new[]
        {
            new[]
            {
                $"Overview: {prompt}\r\n\r\nThis slide introduces the topic.",
                $"Details: {prompt}\r\n\r\nExplore key points and examples on this slide.",
                $"Summary: {prompt}\r\n\r\nReview what matters and possible next steps.",
            },
            new[]
            {
                $"Scene 2 — Opening: {prompt}\r\n\r\nSecond scene, first slide.",
                $"Scene 2 — Middle: {prompt}\r\n\r\nSecond scene, second slide.",
                $"Scene 2 — Closing: {prompt}\r\n\r\nSecond scene, third slide.",
            },
        };

        for (var sceneIndex = 0; sceneIndex < scenes.Length; sceneIndex++)
        {
            var scene = scenes[sceneIndex];
            var bodies = slideBodies[sceneIndex];

            for (var slideIndex = 0; slideIndex < bodies.Length; slideIndex++)
            {
                var slide = scene.Slides.New();
                slide.Name = $"Staging test S{sceneIndex + 1}-{slideIndex + 1}";

                // The new slide is looked up again by its UniqueKey to get the ISlideBase that
                // ShapeFactory and GetDefaultTextBounds need.
                var slideBase = this.projectModelHelper.GetSlideBaseFromId(stagingProject, slide.UniqueKey);
                if (slideBase is null)
                {
                    return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, @"Could not resolve staging slide {0}.", slide.UniqueKey));
                }

                var textBox = ShapeFactory.Create<TextBox>(slideBase, stagingProject);
                textBox.Location = GetDefaultTextBounds(slideBase);
                textBox.Text = bodies[slideIndex];
            }
        }

        return ToolResult.Success(null);
    }

    private IToolResult ImportStagingContentIntoCourse(Guid stagingId, IUndoGroup undoGroup)
    {
        // The type pattern also fails when ActiveProjectFile is null, so both cases give "No
        // project is open."
        if (storylineContext.ActiveProjectFile?.Project is not IProject project)
        {
            return ToolResult.Failure("No project is open.");
        }

        // The scene collection is added to the undo group before ApplyStagingProject changes it,
        // so the import falls inside this tool's undo group.
        undoGroup.Add(project.Scenes);

        // A false result is reported as a missing staging session. The undo registration above has
        // already happened at that point.
        if (!stagingService.ApplyStagingProject(stagingId))
        {
            return ToolResult.Failure("Staging session was not found; nothing was imported.");
        }

        return ToolResult.Success("Imported content from the staging project.");
    }

    /// <summary>
    /// The 40-unit margin is split equally across both sides. For a slide 720 wide, width = 680 and
    /// x = (720 − 680) / 2 = 20, giving a band 50 high at y = 20.
    /// </summary>
    private static RectangleF GetDefaultTextBounds(ISlideBase slide)
    {
        const int margin = 40;
        var width = slide.Size.Width - margin;
        return new RectangleF((slide.Size.Width - width) / 2f, 20, width, 50);
    }
}
