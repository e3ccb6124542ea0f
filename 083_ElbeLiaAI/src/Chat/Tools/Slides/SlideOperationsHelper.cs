/*
 * Performs single slide edits on the storyline model: create, rename, set layout, apply a feedback
 * master, duplicate, copy, delete, move and reorder. Each edit returns SlideOperationOutcome
 * values for SlideBatchResultBuilder. The shared storylineContext gets CurrentSlide set to the
 * slide affected by a successful change, and deletion goes through its navigation helpers around
 * the removal. Copy, duplicate and move report a failed paste or insert as a Failure outcome.
 */
using System.Linq;
using System;
using System.Globalization;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using ElbeLia.AI.Chat.Tools.Navigation;
using Zaldaren.Undo;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Slides;

internal sealed class SlideOperationsHelper
{
	private readonly IStorylineContext storylineContext;

	public SlideOperationsHelper(IStorylineContext storylineContext)
	{
		this.storylineContext = storylineContext;
	}

	public SlideOperationOutcome CreateSlide(IScene scene, string? name, int? zeroBasedIndex)
	{
		var newSlide = scene.Slides.New();
		if (!string.IsNullOrWhiteSpace(name))
		{
			// A blank or whitespace name leaves the slide's default name, and any other name is
			// trimmed.
			newSlide.Name = name.Trim();
		}

		if (zeroBasedIndex.HasValue)
		{
			// The bound is counted after New(), so it includes the new slide. With four slides in
			// total, a request for 10 is clamped to 3 and a request for -2 to 0.
			var clampedIndex = ClampIndex(zeroBasedIndex.Value, scene.Slides.Count - 1);
			var expression = newSlide.Index;
			if (expression != clampedIndex)
			{
				newSlide.Index = clampedIndex;
			}
		}

		var message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSlideCreatedFormat, newSlide.DisplayName, scene.DisplayName);
		return SlideOperationOutcome.Success(
			newSlide.UniqueKey,
			scene.UniqueKey,
			newSlide.DisplayName,
			message);
	}

	public SlideOperationOutcome Rename(ISlide slide, string newName)
	{
		// The old title is captured before renaming because the message shows both the old and the
		// new title.
		var previousTitle = slide.DisplayName;
		slide.Name = newName.Trim();
		storylineContext.CurrentSlide = slide;

		var message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSlideRenamedFormat, previousTitle, slide.DisplayName);
		return SlideOperationOutcome.Success(slide.UniqueKey, slide.Scene?.UniqueKey, slide.DisplayName, message);
	}

	public SlideOperationOutcome SetLayout(ISlide slide, IBaseLayout layout)
	{
		var layoutChanged = slide.Layout != layout;
		if (layoutChanged)
		{
			slide.Layout = layout;
		}

		// The title sync runs even when the layout is unchanged, so a call that only syncs the
		// title still counts as a change. The result is a no-op only when neither the layout nor
		// the title changed.
		var titleSynced = SlideTitleSyncHelper.TrySyncTitleWithName(slide);
		if (!layoutChanged && !titleSynced)
		{
			var noOpMessage = $"Slide '{slide.DisplayName}' already uses the '{layout.Name}' layout.";
			return SlideOperationOutcome.NoOp(slide.UniqueKey, slide.DisplayName, noOpMessage);
		}

		storylineContext.CurrentSlide = slide;

		var message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSlideLayoutAppliedFormat, layout.Name, slide.DisplayName);
		return SlideOperationOutcome.Success(slide.UniqueKey, slide.Scene?.UniqueKey, slide.DisplayName, message);
	}

	public IReadOnlyList<SlideOperationOutcome> ApplyFeedbackMaster(
		IProject project,
		IReadOnlyList<ISlide> slides,
		IMasterSlide feedbackMaster,
		IUndoGroup undoGroup)
	{
		// Slides already using the master become no-ops. Only the rest are passed to a single
		// Apply call that shares the undo group.
		var outcomes = new List<SlideOperationOutcome>();
		var slidesToApply = new List<ISlide>();

		foreach (var slide in slides)
		{
			if (FeedbackMasterApplier.IsApplied(project, slide, feedbackMaster))
			{
				var noOpMessage = $"Slide '{slide.DisplayName}' already uses the '{feedbackMaster.Name}' feedback master.";
				outcomes.Add(SlideOperationOutcome.NoOp(slide.UniqueKey, slide.DisplayName, noOpMessage));
			}
			else
			{
				slidesToApply.Add(slide);
			}
		}

		// When every slide was already applied, Apply is not called and only the no-op outcomes
		// are returned.
		if (slidesToApply.Count == 0)
		{
			return outcomes;
		}

		FeedbackMasterApplier.Apply(project, slidesToApply, feedbackMaster, undoGroup);
		storylineContext.CurrentSlide = slidesToApply[slidesToApply.Count - 1];

		// The navigation link is built once and reused in every success message.
		var masterLink = NavigateLinkMarkdownBuilder.ForSlideBase(feedbackMaster, feedbackMaster.Name);
		foreach (var slide in slidesToApply)
		{
			var message = string.Format(
				CultureInfo.CurrentCulture,
				Properties.Resources.UpdateSlideFeedbackMasterAppliedFormat,
				masterLink,
				slide.DisplayName);

			// Success outcomes come after all no-op outcomes, whatever order the input slides were
			// in.
			outcomes.Add(
				SlideOperationOutcome.Success(
				slide.UniqueKey,
				slide.Scene?.UniqueKey,
				slide.DisplayName,
				message));
		}

		return outcomes;
	}

	public SlideOperationOutcome Duplicate(ISlide source)
	{
		var viewScene = source.Scene!;
		var destinationSlides = viewScene.Slides;
		// Keys are captured before pasting so the copy can be found as the one slide whose key was
		// not present before.
		var existingIds = destinationSlides.Select(s => s.UniqueKey).ToHashSet();
		var originalTitle = source.DisplayName;
		// The copy is pasted directly after the source slide.
		var insertIndex = source.Index + 1;

		if (!TryPasteSlideCopy(source, destinationSlides, insertIndex, existingIds, out var newSlide))
		{
			return SlideOperationOutcome.Failure(source.UniqueKey, source.DisplayName, "The slide could not be duplicated.");
		}

		storylineContext.CurrentSlide = newSlide;
		var message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSlideDuplicatedFormat, originalTitle, newSlide!.DisplayName);
		return SlideOperationOutcome.Success(newSlide.UniqueKey, viewScene.UniqueKey, newSlide.DisplayName, message);
	}

	public SlideOperationOutcome CopyToScene(ISlide source, IScene destination, int? zeroBasedIndex)
	{
		var destinationSlides = destination.Slides;
		var existingIds = destinationSlides.Select(s => s.UniqueKey).ToHashSet();
		var originalTitle = source.DisplayName;
		// The bound is Count itself, so any index past the end means append. For example, 7 with 3
		// existing slides becomes 3.
		var insertIndex = zeroBasedIndex.HasValue
			? ClampIndex(zeroBasedIndex.Value, destinationSlides.Count)
			: destinationSlides.Count;

		if (!TryPasteSlideCopy(source, destinationSlides, insertIndex, existingIds, out var newSlide))
		{
			return SlideOperationOutcome.Failure(source.UniqueKey, source.DisplayName, "The slide could not be copied.");
		}

		storylineContext.CurrentSlide = newSlide;
		// Only an explicit index gives the position message, which shows the new slide's 1-based
		// Index.
		var message = zeroBasedIndex.HasValue
			? string.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSlideCopiedToPositionFormat, originalTitle, newSlide!.DisplayName, destination.DisplayName, newSlide.Index + 1)
			: string.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSlideCopiedFormat, originalTitle, newSlide!.DisplayName, destination.DisplayName);

		return SlideOperationOutcome.Success(newSlide.UniqueKey, destination.UniqueKey, newSlide.DisplayName, message);
	}

	private static bool TryPasteSlideCopy(ISlide source, ISlides destinationSlides, int insertIndex, HashSet<string> existingIds, out ISlide? newSlide)
	{
		// The temporary data object comes from the source slide's own scene and is disposed right
		// after the paste.
		using (source.Scene!.Slides.GetTemporaryDataObject(new[] { source }, true, out System.Windows.Forms.IDataObject dataObject))
		{
			destinationSlides.Paste(dataObject, insertIndex, default(PasteFormatting), false);
		}

		// Returns false when the paste left no slide with an unseen key.
		newSlide = destinationSlides.FirstOrDefault(slide => existingIds.Contains(slide.UniqueKey) is false);
		if (newSlide is null)
		{
			return false;
		}

		return true;
	}

	public SlideOperationOutcome Delete(ISlide slide)
	{
		var scene = slide.Scene!;
		// Title and id are read before removal so the message and outcome can still name the
		// deleted slide.
		var title = slide.DisplayName;
		var slideId = slide.UniqueKey;

		// Navigation away from the slide happens before removal, and the replacement it returns is
		// handed to FinalizeAfterRemoval afterwards.
		var replacement = CurrentSlideDeletionNavigation.NavigateAwayFromCurrentSlide(storylineContext, slide, null);

		scene.Slides.Remove(slide);
		slide.ClearAllThumbnailProviders();
		CurrentSlideDeletionNavigation.FinalizeAfterRemoval(storylineContext, slide, replacement);

		var message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSlideDeletedFormat, title);
		return SlideOperationOutcome.Success(slideId, scene.UniqueKey, title, message, true);
	}

	public SlideOperationOutcome MoveToScene(ISlide slide, IScene destination, int? zeroBasedIndex)
	{
		var fromScene = slide.Scene!;
		var originalTitle = slide.DisplayName;

		// The slide is removed from its old scene first, so a failed insert has to put it back.
		fromScene.Slides.Remove(slide);

		var destinationSnapshot = destination.Slides.AsReadOnly();
		var inserted = false;
		// The index is honoured only when it is below the destination count. ClampIndex then only
		// maps negative values to 0, and the slide is inserted before the slide at that position.
		if (zeroBasedIndex.HasValue && zeroBasedIndex.Value < destinationSnapshot.Count)
		{
			var clampedIndex = ClampIndex(zeroBasedIndex.Value, destinationSnapshot.Count);
			inserted = destination.Slides.TryInsertBefore(destinationSnapshot[clampedIndex], slide);
		}

		// If AddIfAbsent refuses but the slide is already in the destination, the move still
		// counts as a success. Only when it is absent is it returned to the old scene and reported
		// as failed.
		if (!inserted && !destination.Slides.AddIfAbsent(slide))
		{
			if (destination.Slides.Contains(slide) is false)
			{
				fromScene.Slides.AddIfAbsent(slide);
				return SlideOperationOutcome.Failure(slide.UniqueKey, originalTitle, "The slide could not be moved.");
			}
		}

		storylineContext.CurrentSlide = slide;

		var message = inserted
			? string.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSlideMovedToPositionFormat, originalTitle, destination.DisplayName, slide.Index + 1)
			: string.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSlideMovedFormat, originalTitle, destination.DisplayName);

		return SlideOperationOutcome.Success(slide.UniqueKey, destination.UniqueKey, slide.DisplayName, message);
	}

	public IReadOnlyList<SlideOperationOutcome> ReorderSlides(
		IScene scene,
		IReadOnlyList<Args.SlideUpdateModel> items)
	{
		var slides = scene.Slides;
		// Keys are matched ignoring case, and request ids are trimmed before lookup.
		var slideMap = slides.ToDictionary(slide => slide.UniqueKey, StringComparer.OrdinalIgnoreCase);
		var orderedSlides = slides.OrderBy(slide => slide.Index).ToList();
		var finalIds = SlideReorderPlan.BuildFinalSlideIds(orderedSlides, items);

		for (var i = 0; i < finalIds.Length; i++)
		{
			var key = finalIds[i];
			// The order is read again on each pass because setting one slide's Index can shift the
			// others. For example, if A,B,C with target C,A,B becomes C,A,B after C's Index is set
			// to 0, slots 1 and 2 already match and nothing else moves.
			var current = slides.OrderBy(slide => slide.Index).ElementAt(i);

			if (!string.Equals(current.UniqueKey, key, StringComparison.OrdinalIgnoreCase))
			{
				var slideToMove = slideMap[key];
				if (slideToMove.Index != i)
				{
					slideToMove.Index = i;
				}
			}
		}

		var outcomes = new List<SlideOperationOutcome>(items.Count);
		// There is one outcome per requested item, in request order, each giving the slide's final
		// 1-based position.
		foreach (var item in items)
		{
			var slide = slideMap[item.Id.Trim()];
			var message = string.Format(
				CultureInfo.CurrentCulture,
				Properties.Resources.UpdateSlideReorderedFormat,
				slide.DisplayName, slide.Index + 1, scene.DisplayName);

			outcomes.Add(SlideOperationOutcome.Success(slide.UniqueKey, scene.UniqueKey, slide.DisplayName, message));
		}

		return outcomes;
	}

	private static int ClampIndex(int value, int max)
	{
		// Negative values become 0 and values above max become max. With max 3, 5 becomes 3 and 2
		// stays 2.
		if (value < 0)
		{
			return 0;
		}

		return value <= max ? value : max;
	}
}
