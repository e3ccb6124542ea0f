using System.Linq;
using System.Threading.Tasks;

using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat;
using ElbeLia.AI.Chat.Commands;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Preview.Args;

namespace ElbeLia.AI.Utils;

/// <summary>
/// Shared helper for preview and stage-play actions across AI storyline chat surfaces.
/// </summary>
internal sealed class PreviewHelper : IPreviewLauncher
{
	/// <summary>
	/// Gets a value indicating whether the shared preview workspace is visible.
	/// </summary>
	public bool InPreview => storylineContext?.PreviewView?.Visible == true;

	/// <summary>
	/// Gets a value indicating whether stage playback is currently active.
	/// </summary>
	public bool StagePlaying => storylineContext.SlideView?.Timeline.View.PlayButton.Playing ?? false;

	/// <summary>
	/// Checked for null in InPreview and Preview, but StagePlaying, StagePlayStop and
	/// LaunchPreviewAsync dereference it directly, so those need a context.
	/// </summary>
	private readonly IStorylineContext storylineContext;
	private readonly ProjectModelHelper projectModelHelper;
	private readonly IChatAnalyticsReporter analyticsReporter;
	/// <summary>
	/// One command instance is reused across calls, so each launch path resets its slide and
	/// project settings before executing.
	/// </summary>
	private readonly PreviewTriggerCommand previewTriggerCommand = new();

	/// <summary>
	/// Initializes a new instance of the <see cref="PreviewHelper"/> class.
	/// </summary>
	/// <param name="storylineContext">Active storyline context when available.</param>
	/// <param name="projectModelHelper">Project search and navigation helper.</param>
	/// <param name="analyticsReporter">Analytics reporter for preview and stage actions.</param>
	public PreviewHelper(
		IStorylineContext storylineContext,
		ProjectModelHelper projectModelHelper,
		IChatAnalyticsReporter analyticsReporter)
	{
		this.storylineContext = storylineContext;
		this.projectModelHelper = projectModelHelper;
		this.analyticsReporter = analyticsReporter;
	}

	/// <summary>
	/// Opens preview content and reports the preview usage, or replays the slide already in preview.
	/// </summary>
	/// <param name="slideId">Target slide, layer, or layout identifier.</param>
	/// <param name="taskType">Task type for analytics.</param>
	/// <param name="taskResourceType">Task resource type for analytics.</param>
	/// <param name="contentType">Preview content type for analytics.</param>
	public void Preview(string slideId, string taskType, string taskResourceType, string contentType)
	{
		if (InPreview)
		{
			// A preview that is already open is never reopened; the slide is only replayed when
			// the view is ready and showing this slide or one of its layers, otherwise nothing
			// happens.
			if (storylineContext?.PreviewView?.Ready == true && IsPreviewedSlide(slideId))
			{
				storylineContext?.PreviewView?.ReplaySlide();
			}
		}
		else
		{
			if (storylineContext?.PreviewView is { } previewView)
			{
				// Chat is enabled before the preview opens, even if the id later fails to resolve.
				previewView.ChatEnabled = true;
			}
			var slideBase = projectModelHelper.GetSlideBaseFromId(slideId);
			// An unknown id returns before the command runs, so no analytics event is reported.
			if (slideBase is null)
				return;
			ConfigurePreviewForSlideBase(slideBase);
			previewTriggerCommand.Execute();
			analyticsReporter.TrackPreviewContentEvent(taskType, taskResourceType, contentType);
		}
	}

	/// <summary>
	/// Launches preview for the requested scope.
	/// </summary>
	/// <param name="previewType">Preview scope: scene, scene project, or full project.</param>
	public async Task LaunchPreviewAsync(PreviewType previewType)
	{
		switch (previewType)
		{
			case PreviewType.Scene:
				// Layouts and slides without a scene cannot use the ribbon scene preview, so they
				// go through the shared command.
				if (ShouldUseMasterPreviewPath(storylineContext.CurrentSlideBase))
				{
					ConfigurePreviewForSlideBase(storylineContext.CurrentSlideBase);
					await previewTriggerCommand.ExecuteAsync().ConfigureAwait(true);
				}
				else if (Command.GetCommand<RibbonPreviewSceneCommand>() is { } command)
				{
					await command.ExecuteAsync().ConfigureAwait(true);
				}
				break;
			case PreviewType.Project:
				// Reset first so that leftover slide or start-key settings from an earlier launch
				// cannot narrow the project preview.
				ResetPreviewCommand();
				ConfigureProjectPreview(null);
				await previewTriggerCommand.ExecuteAsync().ConfigureAwait(true);
				break;
			default:
				// Falls back to resolving the current slide by its key; if neither resolves, the
				// preview covers the whole project.
				ConfigurePreviewForSlideBase(storylineContext.CurrentSlideBase ?? (storylineContext.CurrentSlide is not null
					? projectModelHelper.GetSlideBaseFromId(storylineContext.CurrentSlide.UniqueKey)
					: null));
				await previewTriggerCommand.ExecuteAsync().ConfigureAwait(true);
				break;
		}
	}

	/// <summary>
	/// Starts or stops stage playback and reports the playback action.
	/// </summary>
	/// <param name="slideId">Target slide, layer, or layout identifier.</param>
	/// <param name="taskType">Task type for analytics.</param>
	/// <param name="taskResourceType">Task resource type for analytics.</param>
	/// <param name="contentType">Preview content type for analytics.</param>
	public void StagePlayStop(string slideId, string taskType, string taskResourceType, string contentType)
	{
		if (StagePlaying)
		{
			// Stopping is not reported to analytics; only starting playback is tracked.
			storylineContext.SlideView.Timeline.View.StopButton.PausePlayback();
		}
		else
		{
			if (projectModelHelper.GetSlideBaseFromId(slideId) is { } slideBase)
			{
				// The root slide is selected so that playback runs on the slide that owns the
				// given layer or layout.
				storylineContext.CurrentSlide = slideBase.RootSlide;
			}
			analyticsReporter.TrackPreviewContentEvent(taskType, taskResourceType, contentType);
			storylineContext.SlideView.Timeline.View.PlayPause();
		}
	}

	private void ConfigurePreviewForSlideBase(ISlideBase? slideBase)
	{
		// Every path below sets the command's state after this reset, so no stale values carry
		// over.
		ResetPreviewCommand();
		if (slideBase is null)
		{
			ConfigureProjectPreview(null);
			return;
		}
		var rootSlide = slideBase.RootSlide;
		if (ShouldUseMasterPreviewPath(slideBase))
		{
			var layout = projectModelHelper.GetLayoutFromSlideBase(slideBase);
			// A layout is previewed through the first slide that uses it; when no slide uses it,
			// the whole project is previewed.
			if (layout is not null && projectModelHelper.GetFirstSlideUsingLayout(layout) is { } slide)
			{
				previewTriggerCommand.UseProjectPreview = false;
				previewTriggerCommand.CurrentSlide = slide;
				return;
			}
			ConfigureProjectPreview(null);
			return;
		}
		// A null root slide leaves CurrentSlide null after the reset, with project preview off.
		if (rootSlide != null)
		{
			previewTriggerCommand.CurrentSlide = rootSlide;
		}
	}

	private void ConfigureProjectPreview(string? startingSlideKey)
	{
		previewTriggerCommand.UseProjectPreview = true;
		previewTriggerCommand.CurrentSlide = null;
		previewTriggerCommand.StartingSlideKey = startingSlideKey;
	}

	private void ResetPreviewCommand()
	{
		previewTriggerCommand.UseProjectPreview = false;
		previewTriggerCommand.StartingSlideKey = null;
		previewTriggerCommand.CurrentSlide = null;
	}

	private bool ShouldUseMasterPreviewPath(ISlideBase? slideBase)
	{
		if (slideBase is null)
			return false;

		var rootSlide = slideBase.RootSlide;
		// True for layouts and for slides with no scene, such as masters, which need the master
		// preview path.
		return rootSlide is IBaseLayout || rootSlide?.Scene is null;
	}

	private bool IsPreviewedSlide(string slideOrLayerId)
	{
		if (storylineContext.CurrentSlide is not { } slide)
			return false;
		// Matches either the slide itself or any of its layers, so replaying from a layer id also
		// works.
		return slide.UniqueKey == slideOrLayerId ||
			   slide.SubSlides.Any(layer => layer.UniqueKey == slideOrLayerId);
	}
}
