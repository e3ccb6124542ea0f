/*
 * Manages the feedback sub-slides of an interaction shape: which ones exist, which are shown and
 * where their text is kept. Each feedback sub-slide is linked by a stored guid and looked up in
 * the parent slide's live SubSlides. Sub-slides that are not in use are moved into
 * ArchivedFeedbackSubSlides, which still takes part in asset replacement, asset usage counting and
 * translation, and they are moved back with a fresh id and reattached events when needed. The Show
 * flags, the sub-slide setters and the stored-text setters record their changes in undo groups and
 * then mark the shape dirty and notify listeners.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Remoting;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Simple.Buttons;
using ElbeLia.Triggers;
using Zaldaren.Timeline;
using Zaldaren.Translation;
using Zaldaren.Undo;
using CaptureResources = ElbeLia.Properties.CaptureResources;

#endregion

namespace ElbeLia.Shapes {
	public abstract partial class InteractionBase : DragDropPanel, IInteractionBaseShape, IXElementCreator
	{
		#region Properties

		/// <summary>
		/// The setter also runs when the value is unchanged if it is set to true and no correct
		/// sub-slide is found, so setting true again calls CreateInteractionSubSlides once more.
		/// The flag change and the creation or removal share one undo group, and MakeDirty and
		/// NotifyChange run after that group is disposed.
		/// </summary>
		public bool ShowInteractionCorrectFeedback {
			get { return showinteractioncorrectfeedback; }
			set {
				if (showinteractioncorrectfeedback != value || (value && CorrectFeedbackSubslide == null))
				{
					using (var undo = UndoManager.BeginUndoGrouping(CaptureResources.Resources.ShowFeedback, null))
					{
						undo.Add(this);
						showinteractioncorrectfeedback = value;
						if (showinteractioncorrectfeedback)
						{
							CreateInteractionSubSlides();
						}
						else
						{
							RemoveSubSlide(CorrectFeedbackSubslide, true);
						}
					}
					MakeDirty();
					NotifyChange();
				}
			}
		}

		/// <summary>
		/// Works like the correct-feedback flag, for the incorrect sub-slide. &amp;&amp; binds
		/// tighter than ||, so this condition means the same as the parenthesised ones beside it.
		/// </summary>
		public bool ShowInteractionIncorrectFeedback {
			get { return showinteractionincorrectfeedback; }
			set {
				if (showinteractionincorrectfeedback != value || value && IncorrectFeedbackSubslide == null)
				{
					using (var undo = UndoManager.BeginUndoGrouping(CaptureResources.Resources.ShowFeedback, null))
					{
						undo.Add(this);
						showinteractionincorrectfeedback = value;
						if (showinteractionincorrectfeedback)
						{
							CreateInteractionSubSlides();
						}
						else
						{
							RemoveSubSlide(IncorrectFeedbackSubslide, true);
						}
					}
					MakeDirty();
					NotifyChange();
				}
			}
		}

		/// <summary>
		/// Works like the correct-feedback flag, for the thank-you sub-slide.
		/// </summary>
		public bool ShowInteractionThankYouFeedback {
			get { return showinteractionthankyoufeedback; }
			set {
				if (showinteractionthankyoufeedback != value || (value && ThankYouFeedbackSubslide == null))
				{
					using (var undo = UndoManager.BeginUndoGrouping(CaptureResources.Resources.ShowFeedback, null))
					{
						undo.Add(this);
						showinteractionthankyoufeedback = value;
						if (showinteractionthankyoufeedback)
						{
							CreateInteractionSubSlides();
						}
						else
						{
							RemoveSubSlide(ThankYouFeedbackSubslide, true);
						}
					}
					MakeDirty();
					NotifyChange();
				}
			}
		}

		/// <summary>
		/// Works like the correct-feedback flag, for the try-again sub-slide.
		/// </summary>
		public bool ShowInteractionTryAgainFeedback {
			get { return showinteractiontryagainfeedback; }
			set {
				if (showinteractiontryagainfeedback != value || (value && TryAgainFeedbackSubslide == null))
				{
					using (var undo = UndoManager.BeginUndoGrouping(CaptureResources.Resources.ShowFeedback, null))
					{
						undo.Add(this);
						showinteractiontryagainfeedback = value;
						if (showinteractiontryagainfeedback)
						{
							CreateInteractionSubSlides();
						}
						else
						{
							RemoveSubSlide(TryAgainFeedbackSubslide, true);
						}
					}
					MakeDirty();
					NotifyChange();
				}
			}
		}

		/// <summary>
		/// Unlike the other flags, turning this off can leave the sub-slide in place: the flag is
		/// cleared, but a review sub-slide with two or more shapes is kept.
		/// </summary>
		public bool ShowInteractionReviewFeedback {
			get { return showInteractionReviewFeedback; }
			set {
				if (showInteractionReviewFeedback != value || (value && ReviewFeedbackSubslide == null))
				{
					using (var undo = UndoManager.BeginUndoGrouping(CaptureResources.Resources.ShowFeedback, null))
					{
						undo.Add(this);
						showInteractionReviewFeedback = value;
						if (showInteractionReviewFeedback)
						{
							CreateInteractionSubSlides();
						}
						else
						{
							var subSlide = ReviewFeedbackSubslide;
							// The review feedback pane can contain review feedback as well as an optional try again button
							// if there are only 1 shape left in the pane then it must just be the try again buttone in there so we can delete the pane and button
							if (subSlide != null && subSlide.Shapes.Count < 2)
							{
								RemoveSubSlide(subSlide, true);
							}
						}
					}
					MakeDirty();
					NotifyChange();
				}
			}
		}

		/// <summary>
		/// The getter looks only in the parent slide's live SubSlides, so it returns null for an
		/// empty guid or an archived sub-slide. The setter goes through ChangeSubSlide with its own
		/// history text.
		/// </summary>
		public ISubSlide ResultsFeedbackSubSlide {
			get => GetSubSlide(resultsfeedbackguid);
			set => ChangeSubSlide(value, ref resultsfeedbackguid, CaptureResources.Resources.ResultsFeedback);
		}

		public ISubSlide CorrectFeedbackSubslide {
			get => GetSubSlide(correctfeedbackguid);
			// Uses the overload that supplies the default change-feedback history text.
			set => ChangeSubSlide(value, ref correctfeedbackguid);
		}
		public ISubSlide CustomCorrectFeedbackSubslide {
			// Matches by sub-slide name, ignoring case, instead of by guid.
			get =>GetSubSlide(Correctame);
		}
		/// <summary>
		/// When publishing, the guid-linked sub-slide wins and the name-matched one is the
		/// fallback. For example, if correctfeedbackguid is empty but a live sub-slide carries the
		/// name in Correctame, that sub-slide is returned. The other ForPublish properties below
		/// follow the same rule.
		/// </summary>
		public ISubSlide CorrectFeedbackSubslideForPublish =>  CorrectFeedbackSubslide ?? CustomCorrectFeedbackSubslide;

		public ISubSlide IncorrectFeedbackSubslide {
			get => GetSubSlide(incorrectfeedbackguid);
			set => ChangeSubSlide(value, ref incorrectfeedbackguid);
		}

		public ISubSlide CustomIncorrectFeedbackSubslide {
			get => GetSubSlide(Incorrectname);
		}

		public ISubSlide IncorrectFeedbackSubslideForPublish =>  IncorrectFeedbackSubslide ?? CustomIncorrectFeedbackSubslide;
		
		public ISubSlide ThankYouFeedbackSubslide {
			get => GetSubSlide(thankyoufeedbackguid);
			set => ChangeSubSlide(value, ref thankyoufeedbackguid);
		}

		public ISubSlide CustomThankYouFeedbackSubslide {
			get => GetSubSlide(Thankyouname);
		}

		public ISubSlide ThankYouFeedbackSubslideForPublish =>  ThankYouFeedbackSubslide ?? CustomThankYouFeedbackSubslide;


		public ISubSlide TryAgainFeedbackSubslide {
			get => GetSubSlide(tryagainfeedbackguid);
			set => ChangeSubSlide(value, ref tryagainfeedbackguid);
		}
		
		public ISubSlide CustomTryAgainFeedbackSubslide {
			get => GetSubSlide(TryAgainName);
		}
		
		public ISubSlide TryAgainFeedbackSubslideForPublish =>  TryAgainFeedbackSubslide ?? CustomTryAgainFeedbackSubslide;

		public ISubSlide ReviewFeedbackSubslide {
			get => GetSubSlide(reviewfeedbackguid);
			set => ChangeSubSlide(value, ref reviewfeedbackguid);
		}

		public ISubSlide CustomReviewFeedbackSubslide {
			get => GetSubSlide(ReviewName);
		}
		
		public ISubSlide ReviewFeedbackSubslideForPublish =>  ReviewFeedbackSubslide ?? CustomReviewFeedbackSubslide;

		/// <summary>
		/// The replacement is also passed to each archived sub-slide, so feedback that is out of
		/// the presentation keeps matching assets if it is restored later.
		/// </summary>
		public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
		{
			base.ReplaceAsset(replacementAssetInfo);
			foreach (var subSlide in ArchivedFeedbackSubSlides)
			{
				((IAssetUser)subSlide).ReplaceAsset(replacementAssetInfo);
			}
		}

		/// <summary>
		/// Archived sub-slides report their assets too, so an asset used only by hidden feedback
		/// still counts as used.
		/// </summary>
		public override void AddAssetReference(IAssetUsageCalculator calculator)
		{
			base.AddAssetReference(calculator);
			foreach (var subSlide in ArchivedFeedbackSubSlides)
			{
				((IAssetUser)subSlide).AddAssetReference(calculator);
			}
		}

		/// <summary>
		/// Text units of archived sub-slides are added after the base units, so hidden feedback is
		/// still included for translation.
		/// </summary>
		protected override IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
		{
			ITranslationItemsProvider i = ArchivedFeedbackSubSlides;
			return base.GetTranslationTextItemsForTarget(target, language).Concat(i.GetTranslationTextItemsForTarget(target, language));
		}

		#endregion

		/// <summary>
		/// Pulls all feedback subslides for the interaction out of the main presentation into a separate collection
		/// </summary>
		void ArchiveFeedbackSubSlides()
		{
			// Without a parent ISlide there is no SubSlides collection, so nothing is archived.
			if (Slide is not ISlide slide)
			{
				return;
			}

			var feedbackGuids = new HashSet<Guid>();
			// ByInteraction collects the correct, incorrect, thank-you and try-again guids. Review
			// is not collected. A missing sub-slide adds Guid.Empty.
			if(FeedbackType == InteractionFeedbackType.ByInteraction)
			{
				feedbackGuids.UnionWith(new[]{ CorrectFeedbackSubslide?.Guid ?? Guid.Empty, IncorrectFeedbackSubslide?.Guid  ?? Guid.Empty, ThankYouFeedbackSubslide?.Guid  ?? Guid.Empty, TryAgainFeedbackSubslide?.Guid ?? Guid.Empty});
			}
			else if(FeedbackType == InteractionFeedbackType.ByChoice)
			{
				// ByChoice collects each scoring choice's feedback guid and the interaction's own
				// one. Any other feedback type collects nothing, so no sub-slide moves.
				feedbackGuids.UnionWith(Choices.Where(choice => choice.HasScoringData).Select(choice => choice.GetScoringDataInstance()!.FeedbackGuid));
				if(HasScoringData)
				{
					feedbackGuids.Add(GetScoringDataInstance()!.FeedbackGuid);
				}
			}

			// Drops the Guid.Empty placeholder so it never matches a sub-slide.
			feedbackGuids.Remove(Guid.Empty);

			// ToList takes a snapshot before SubSlides is changed inside the loop. Events are
			// detached before the move, and RestoreArchivedFeedbackSubSlide attaches them again.
			foreach (var subSlide in slide.SubSlides.Where(subSlide => feedbackGuids.Contains(subSlide.Guid)).ToList())
			{
				RemoveEvents(subSlide);
				slide.SubSlides.Remove(subSlide);
				ArchivedFeedbackSubSlides.Add(subSlide);
			}
		}

		/// <summary>
		/// Restores feedback subslides for the interaction from the separate collection back into the main presentation
		/// </summary>
		void RestoreArchivedInteractionFeedbackSubSlides()
		{
			// Builds the set of guids that should be live under the current settings. Surveys
			// restore only thank-you, when it is shown and ByInteraction is used. Graded
			// interactions restore correct and incorrect under the same condition, and try-again
			// whenever ShouldHaveTryAgainSubSlide is true, whatever the feedback type. Review is
			// not restored here.
			var feedbackGuids = new HashSet<Guid>();

			if (IsSurvey)
			{
				if(ShowInteractionThankYouFeedback && FeedbackType == InteractionFeedbackType.ByInteraction)
				{
					feedbackGuids.Add(thankyoufeedbackguid);
				}
				
			}
			else
			{
				if(ShowInteractionCorrectFeedback && FeedbackType == InteractionFeedbackType.ByInteraction)
				{
					feedbackGuids.Add(correctfeedbackguid);
				}

				if(ShowInteractionIncorrectFeedback && FeedbackType == InteractionFeedbackType.ByInteraction)
				{
					feedbackGuids.Add(incorrectfeedbackguid);
				}

				if (ShouldHaveTryAgainSubSlide())
				{
					feedbackGuids.Add(tryagainfeedbackguid);
				}
			}
			RestoreArchivedFeedbackSubSlides(feedbackGuids);
		}

		protected void RestoreArchivedChoiceFeedbackSubSlides(params Guid[] additionalFeedbackGuids)
		{
			// Only choices with scoring data and ShowFeedback set add a guid. The caller's extra
			// guids are merged in, and duplicates collapse in the set.
			var feedbackGuids = Choices.Where(choice => choice.HasScoringData).Select(choice => choice.GetScoringDataInstance())
					.Where(scoringData => scoringData!.ShowFeedback).Select(scoringData => scoringData!.FeedbackGuid).ToHashSet();
			
			feedbackGuids.UnionWith(additionalFeedbackGuids);
			
			RestoreArchivedFeedbackSubSlides(feedbackGuids);
		}
		
		void RestoreArchivedFeedbackSubSlides(HashSet<Guid> feedbackGuids)
		{
			// Unset guid fields hold Guid.Empty, so it is removed first. The caller's set is
			// changed in place.
			feedbackGuids.Remove(Guid.Empty);

			// A snapshot is needed because each restore removes the sub-slide from
			// ArchivedFeedbackSubSlides.
			foreach (var subSlide in ArchivedFeedbackSubSlides.Where(subSlide => feedbackGuids.Contains(subSlide.Guid)).ToList())
			{
				RestoreArchivedFeedbackSubSlide(subSlide.Guid);
			}
		}

		protected void RestoreArchivedFeedbackSubSlide(Guid guid)
		{
			var archivedSubSlide = ArchivedFeedbackSubSlides.GetSlide(guid);
			if (archivedSubSlide == null || Slide is not ISlide slide)
			{
				return;
			}

			// If a live sub-slide with this guid already exists, the archived copy is dropped
			// instead of added, so the slide never holds two sub-slides with the same guid.
			if (slide.SubSlides.GetSlide(guid) != null)
			{
				ArchivedFeedbackSubSlides.Remove(archivedSubSlide);
				return;
			}

			ArchivedFeedbackSubSlides.Remove(archivedSubSlide);
			// A new Id is computed against the current live sub-slides before adding. Events are
			// attached last, matching the RemoveEvents done when archiving.
			archivedSubSlide.Id = new SubSlideIdGenerator().GetDefaultIdForLayer(archivedSubSlide, slide.SubSlides.AsReadOnly());
			slide.SubSlides.Add(archivedSubSlide);
			AddEvents(archivedSubSlide);
		}

		/// <summary>
		/// Linear scan of the live sub-slides only. An empty guid returns null at once, so unset
		/// links never match.
		/// </summary>
		public ISubSlide GetSubSlide(Guid guid)
		{
			if (guid != Guid.Empty)
			{
				if (Slide is ISlide slide)
				{
					foreach (var subslide in slide.SubSlides)
					{
						if (subslide.Guid.Equals(guid))
						{
							return subslide;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Uses an ordinal, case-insensitive comparison and returns the first match. A null name or
		/// a missing parent slide gives null.
		/// </summary>
		public ISubSlide GetSubSlide(string subSlideName)
		{
			if (subSlideName != null)
			{
				if (Slide is ISlide slide)
				{
					foreach (var subslide in slide.SubSlides)
					{
						if (subslide.Name.Equals(subSlideName, StringComparison.OrdinalIgnoreCase))
						{
							return subslide;
						}
					}
				}
			}
			return null;
		}

		public string GetStoredFeedbackText(FeedbackSlideType feedbackSlideType)
		{
			// Only Correct and Incorrect have stored text. Any other type throws.
			var feedbackGuid = feedbackSlideType switch
			{
				FeedbackSlideType.Correct => correctfeedbackguid,
				FeedbackSlideType.Incorrect => incorrectfeedbackguid,
				_ => throw new ArgumentOutOfRangeException(nameof(feedbackSlideType))
			};
			// Falls back to the archive, so the text can be read while the feedback is hidden.
			// Returns null when neither place has the sub-slide or it has no feedback text box.
			return GetSubSlideFeedbackTextBox(GetSubSlide(feedbackGuid) ?? ArchivedFeedbackSubSlides.GetSlide(feedbackGuid))?.PlainText;
		}

		public string GetStoredFeedbackText(IScoringDataProvider choice)
		{
			// A null choice or missing scoring data gives Guid.Empty, which matches nothing live.
			var feedbackGuid = choice?.GetScoringDataInstance()?.FeedbackGuid ?? Guid.Empty;
			return GetSubSlideFeedbackTextBox(GetSubSlide(feedbackGuid) ?? ArchivedFeedbackSubSlides.GetSlide(feedbackGuid))?.PlainText;
		}

		public void SetStoredFeedbackText(FeedbackSlideType feedbackSlideType, string feedback, IUndoGroup undo = null)
		{
			// Null feedback means no change. Interactions that do not support ByInteraction ignore
			// the call.
			if (feedback == null || !SupportedFeedbackTypes.HasFlag(InteractionFeedbackType.ByInteraction))
			{
				return;
			}

			undo?.Add(this);

			var feedbackGuid = feedbackSlideType switch
			{
				FeedbackSlideType.Correct => correctfeedbackguid,
				FeedbackSlideType.Incorrect => incorrectfeedbackguid,
				_ => throw new ArgumentOutOfRangeException(nameof(feedbackSlideType))
			};

			var subSlide = GetSubSlide(feedbackGuid) ?? ArchivedFeedbackSubSlides.GetSlide(feedbackGuid);
			if (subSlide == null)
			{
				// A newly created sub-slide is live only when interaction feedback is in use and
				// the matching Show flag is on; otherwise it goes straight to the archive. For
				// example, ByChoice with ShowInteractionCorrectFeedback true still gives isActive
				// false.
				var isActive = FeedbackType == InteractionFeedbackType.ByInteraction &&
				               (feedbackSlideType == FeedbackSlideType.Correct ? ShowInteractionCorrectFeedback : ShowInteractionIncorrectFeedback);
				subSlide = CreateStoredFeedbackSubSlide(feedbackSlideType, null, isActive, undo);
				if (subSlide == null)
				{
					return;
				}

				// The guid field is written directly, not through the property setter, so
				// ChangeSubSlide's removal and its separate undo group are skipped.
				if (feedbackSlideType == FeedbackSlideType.Correct)
				{
					correctfeedbackguid = subSlide.Guid;
				}
				else
				{
					incorrectfeedbackguid = subSlide.Guid;
				}
			}

			SetStoredFeedbackText(subSlide, feedback, undo);
		}

		public void SetStoredFeedbackText(IScoringDataProvider choice, string feedback, IUndoGroup undo = null)
		{
			if (feedback == null)
			{
				return;
			}

			var scoringData = choice?.GetScoringDataInstance();
			if (scoringData == null || !SupportedFeedbackTypes.HasFlag(InteractionFeedbackType.ByChoice))
			{
				return;
			}

			undo?.Add(this);
			undo?.Add(choice);

			// Storing text for a choice turns that choice's feedback on.
			scoringData.ShowFeedback = true;

			var correct = scoringData.Correct;
			// For a checked button, its checked state, not the scoring data's Correct value,
			// decides between correct and incorrect.
			if (choice is ICheckedButton checkedButton)
			{
				correct = checkedButton.Checked;
			}

			var subSlide = GetSubSlide(scoringData.FeedbackGuid) ?? ArchivedFeedbackSubSlides.GetSlide(scoringData.FeedbackGuid);
			if (subSlide == null)
			{
				// The sub-slide is live only when the interaction uses per-choice feedback.
				subSlide = CreateStoredFeedbackSubSlide(correct ? FeedbackSlideType.Correct : FeedbackSlideType.Incorrect, choice,
					FeedbackType == InteractionFeedbackType.ByChoice, undo);
				if (subSlide == null)
				{
					return;
				}

				scoringData.FeedbackGuid = subSlide.Guid;
			}

			// Runs for both found and newly created sub-slides, before the text is written.
			UpdateChoiceSubSlide(subSlide, correct);
			SetStoredFeedbackText(subSlide, feedback, undo);
		}

		void ChangeSubSlide(ISubSlide newSubSlide, ref Guid oldGuid)
		{
			ChangeSubSlide(newSubSlide, ref oldGuid, CaptureResources.Resources.ChangeFeedback);
		}

		void ChangeSubSlide(ISubSlide newSubSlide, ref Guid oldGuid, string historyText)
		{
			// A null new sub-slide becomes Guid.Empty, so assigning null clears the link.
			var newGuid = Guid.Empty;
			if (newSubSlide != null)
			{
				newGuid = newSubSlide.Guid;
			}

			// Equal guids, including both empty, add no undo entry and do not mark the shape
			// dirty.
			if (newGuid == oldGuid)
			{
				return;
			}

			using (var undo = UndoManager.BeginUndoGrouping(historyText, null))
			{
				// Without a parent slide the method returns inside the undo group and the guid
				// stays unchanged.
				var oldSubSlide = GetSubSlide(oldGuid);
				if (Slide is not ISlide slide)
				{
					return;
				}

				// The old sub-slide is removed from the slide, not archived. If it is already
				// archived, GetSubSlide does not find it and it stays in the archive.
				if (oldSubSlide != null)
				{
					undo.Add(slide.SubSlides);
					slide.SubSlides.Remove(oldSubSlide);
				}

				undo.Add(this);
				// Writing through ref updates the backing field the caller passed in.
				oldGuid = newGuid;
				MakeDirty();
				NotifyChange();
			}
		}

		ISubSlide CreateStoredFeedbackSubSlide(FeedbackSlideType feedbackSlideType, IScoringDataProvider choice, bool isActive, IUndoGroup undo)
		{
			if (Slide is not ISlide slide)
			{
				return null;
			}

			// Collections are added to the undo group before they change. The archive is added
			// only when it will receive the sub-slide.
			undo?.Add(slide.SubSlides);
			if (!isActive)
			{
				undo?.Add(ArchivedFeedbackSubSlides);
			}

			var subSlide = this.CreateSubSlide(feedbackSlideType, isActive, choice);
			if (subSlide == null || isActive)
			{
				return subSlide;
			}

			// An inactive sub-slide is taken out of the slide's sub-slides and kept in the
			// archive, so it exists but is not shown.
			slide.SubSlides.Remove(subSlide);
			ArchivedFeedbackSubSlides.Add(subSlide);
			return subSlide;
		}

		void SetStoredFeedbackText(ISubSlide subSlide, string feedback, IUndoGroup undo)
		{
			var textBox = GetSubSlideFeedbackTextBox(subSlide);
			if (textBox == null)
			{
				return;
			}

			// A null result from ReplaceTextKeepingFormatting means nothing is written and no undo
			// entry is recorded.
			var text = TextEditor.ReplaceTextKeepingFormatting(textBox.Text, feedback);
			if (text == null)
			{
				return;
			}

			undo?.Add(textBox);
			textBox.Text = text;
			MakeDirty();
			NotifyChange();
		}

		public virtual bool IsFeedbackSubSlide(ISubSlide subSlide)
		{
			if (subSlide == null)
			{
				return false;
			}

			// Compares by reference with the ForPublish lookups, so both name-matched and
			// guid-linked sub-slides count, as does the single-wrong-choice sub-slide.
			if (subSlide == CorrectFeedbackSubslideForPublish ||
			    subSlide == IncorrectFeedbackSubslideForPublish ||
			    subSlide == ThankYouFeedbackSubslideForPublish ||
			    subSlide == ReviewFeedbackSubslideForPublish ||
			    subSlide == TryAgainFeedbackSubslideForPublish ||
			    subSlide == GetSingleWrongChoiceSubslide())
			{
				return true;
			}

			// Per-choice guids are checked only under ByChoice. GetSubSlide searches only live
			// sub-slides, so an archived sub-slide is not matched here.
			if (FeedbackType == InteractionFeedbackType.ByChoice)
			{
				foreach (var choice in Choices.ToList())
				{
					if (choice.HasScoringData && GetSubSlide(choice.GetScoringDataInstance().FeedbackGuid) == subSlide)
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
