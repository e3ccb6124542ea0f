/*
 * Backs an accessibility-checker card for four title issue codes. SetProperties seeds the editable
 * Title from the scene or slide name, and for scene issues it starts loading up to three slide
 * thumbnails. SetTitleCommand runs SetTitle, which writes Title back as that scene or slide name.
 * Thumbnails render asynchronously and are published on the main thread, where a generation
 * counter discards results from an earlier load.
 */
using Zaldaren.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.VisualStudio.Threading;
using Serilog;
using Zaldaren.Wpf;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel.AccessibilityIssueSubViewModels;

public sealed class TitleIssueViewModel : AccessibilityIssueViewModel
{
	/// <summary>
	/// Caps how many slides from the start of the scene are probed, so no more than three
	/// thumbnails are requested.
	/// </summary>
	private const int ThumbnailDisplayCount = 3;
	private const int ThumbnailMaxSize = 500;

	/// <summary>
	/// Incremented once for each PopulateSceneThumbnails call. A completion publishes only if this
	/// still holds the value taken by its own call.
	/// </summary>
	private int thumbnailGeneration;
	private string? title;
	private readonly JoinableTaskFactory jtf;
	private readonly ILogger logger;

	public TitleIssueViewModel(IPotentialIssue issue,
		   AccessibilityIssueListViewModel parentViewModel,
		   IBulkOperationManager bulkOperationManager,
		   IProjectNavigator projectNavigator,
		   ICommandRegistry commandRegistry,
		   IProjectProvider projectProvider,
		   IProjectFileProvider projectFileProvider,
		   IStandardAnalytics standardAnalytics,
		   JoinableTaskFactory jtf,
		   ILogger logger)
		   : base(issue,
				  parentViewModel,
				  bulkOperationManager,
				  projectNavigator,
				  commandRegistry,
				  projectProvider,
				  projectFileProvider,
				  standardAnalytics)
	{
		this.jtf = jtf;
		this.logger = logger.ForContext<TitleIssueViewModel>();
		SetTitleCommand = new Command(SetTitle);
	}

	/// <summary>
	/// Always replaced with a new list, never changed in place, and followed by a change notice
	/// each time. It is never assigned for slide issues.
	/// </summary>
	public List<BitmapImage> SceneThumbnails { get; private set; }

	public ICommand SetTitleCommand { get; }

	public string? Title
	{
		get => this.title;
		set
		{
			this.title = value;

			NotifyPropertyChanged(nameof(Title));
		}
	}

	protected override void SetProperties()
	{
		switch (Issue.Code)
		{
			case IssueCode.A11yIssueNoSceneTitle:
			case IssueCode.A11yIssueSceneNameEqualsPlayerTitle:
				var scene = Issue.Scene;

				if (scene != null)
				{
					// Seeds Title only while it is blank, so a title the user has already typed
					// survives a later call. The thumbnails reload either way.
					if (string.IsNullOrWhiteSpace(Title))
					{
						Title = scene.Name;
					}

					PopulateSceneThumbnails(scene);
				}
				break;
			case IssueCode.A11yIssueNoSlideTitle:
			case IssueCode.A11yIssueSlideNameEqualsPlayerTitle:
				var slide = Issue.Slide;

				if (slide != null && string.IsNullOrWhiteSpace(Title))
				{
					Title = slide.Name;
				}
				break;
		}
	}

	private void PopulateSceneThumbnails(IScene scene)
	{
		// Probe the first slides of the scene, in reverse order.
		var factories = scene.Slides
			.Take(ThumbnailDisplayCount)
			.Reverse()
			.OfType<IThumbnailFactory>()
			.ToList();

		// Bump the generation counter and stash it in a local. Stale async
		// completions whose captured generation no longer matches will bail.
		var generation = Interlocked.Increment(ref this.thumbnailGeneration);

		// Clear stale thumbnails synchronously so the card stops showing the
		// previous scene while the new ones render.
		SceneThumbnails = [];
		NotifyPropertyChanged(nameof(SceneThumbnails));

		// OfType drops slides that are not thumbnail factories, so fewer than three may remain, or
		// none. With none, the card keeps the empty list.
		if (factories.Count == 0)
		{
			return;
		}

		// results[i] is written exclusively by factories[i]'s completion
		// callback, so there is no shared mutable state to race on.
		var results = new BitmapImage?[factories.Count];

		for (var i = 0; i < factories.Count; i++)
		{
			// Copied on each pass so every callback writes its own slot rather than the loop's
			// final value of i.
			var index = i;
			var factory = factories[index];

			factory.BeginGetThumbnail(asyncResult =>
			{
				BitmapImage? bitmapImage = null;

				try
				{
					using var thumbnail = factory.EndGetThumbnail(asyncResult);

					bitmapImage = thumbnail?.Image?.ToBitmapImage();
				}
				catch (Exception e)
				{
					// A failed render leaves its slot null, so that slot is skipped when the list
					// is published.
					this.logger.Debug(e, "Failed to render scene thumbnail for accessibility checker title issue");
				}

				Volatile.Write(ref results[index], bitmapImage);

				// Publish off the IAsyncResult completion thread.
				this.jtf.RunAsync(async () =>
				{
					await this.jtf.SwitchToMainThreadAsync();

					// Bail if a newer call to PopulateSceneThumbnails has
					// bumped the generation while we were awaiting.
					if (Volatile.Read(ref this.thumbnailGeneration) != generation)
					{
						return;
					}

					// Each completion republishes every slot filled so far, in slot order. For
					// example, slides A, B, C, D give factories C, B, A. If A finishes first the
					// list is [A]. When B finishes next, the list becomes [B, A].
					SceneThumbnails = results.Where(img => img != null).ToList()!;
					NotifyPropertyChanged(nameof(SceneThumbnails));
				}).Forget();
			}, ThumbnailMaxSize, Guid.NewGuid());
		}
	}

	private void SetTitle()
	{
		// Recorded before the switch, so it is tracked even for a code that none of the cases
		// handle.
		TrackAnalytics("acc-checker-autofix-issue");

		switch (Issue.Code)
		{
			case IssueCode.A11yIssueNoSceneTitle:
			case IssueCode.A11yIssueSceneNameEqualsPlayerTitle:
				var scene = Issue.Scene;

				if (scene != null)
				{
					scene.Name = Title!;
				}

				break;
			case IssueCode.A11yIssueNoSlideTitle:
			case IssueCode.A11yIssueSlideNameEqualsPlayerTitle:
				var slide = Issue.Slide;

				if (slide != null)
				{
					slide.Name = Title!;
				}
				break;
		}

		FocusIssuesList();
	}
}
