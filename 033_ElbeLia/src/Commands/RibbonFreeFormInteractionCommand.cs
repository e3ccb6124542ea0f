/*
 * Adds or removes the free-form interaction on the current slide. If GetSelectedInteraction finds
 * no interaction, it runs the InsertFreeFormInteractionDialog command; otherwise it deletes the
 * interaction it found after asking first. The label, tooltip, enablement and execution all use
 * that same lookup, so they always agree. The static DeleteInteraction does its work inside one
 * undo group: it strips submit triggers and the feedback subslides, removes the shape, then
 * restores default navigation on the slide.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model.Text;
using Zaldaren.Resources;
using ElbeLia.Controls;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using IResultsInteraction = ElbeLia.Shapes.Interactions.IResultsInteraction;
using ElbeLia.Shared;
using ElbeLia.Slides;
using ElbeLia.Triggers;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands
{
	public class RibbonFreeFormInteractionCommand : BaseCommand
	{
		protected RibbonFreeFormInteractionCommand()
		{
			Image = SR.GetSharedImage(SharedImages.Base72);
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
            QuickAccessKey = "F";
		}

		public override string Text
		{
			get
			{
				// The label reads Remove when an interaction is found on the current slide and
				// Convert otherwise. OnUpdate calls Refresh so the text follows shape changes.
				return GetSelectedInteraction() != null ? Properties.Resources.RemoveNewLineFreeform : Properties.Resources.ConvertToNewLineFreeform;
			}
		}

		public override string ToolTipTitle
		{
			get { return GetSelectedInteraction() != null ? Properties.Resources.RemoveFreeformToolTip : Properties.Resources.ConvertToFreeformToolTip; }
		}

		protected override void OnExecute(params object[] values)
		{
			var interaction = GetSelectedInteraction();
			if (interaction == null)
			{
				// With nothing to remove, the work is handed to another registered command by name
				// instead of opening the dialog here.
				var cmd = GetCommand("InsertFreeFormInteractionDialog");
				cmd.Execute();
				return;
			}

			DeleteInteraction(interaction, true);
		}

		protected override void OnUpdate()
		{
			var interaction = GetSelectedInteraction();
			var visibility = true;
			if (interaction != null)
			{
				// An interaction that is a results interaction, or is not a free-form base shape,
				// turns visibility off, which disables the command below.
				visibility = interaction is IFreeFormInteractionBaseShape && !(interaction is IResultsInteraction);
			}

			// Example: with no interaction found, the command is enabled only for an ISlide in
			// Slide view whose stage is not a player-draw slide.
			Enabled = visibility && Stage != null && Stage.ActiveSlideBase is ISlide && View == ProjectViewType.Slide && !(Stage.ActiveSlideBase is Zaldaren.Player.IPlayerSlideDraw);

			Refresh();
		}

		/// <summary>
		/// A null ib returns at once. With prompt true, choosing Cancel on the OK/Cancel warning
		/// leaves the slide untouched.
		/// </summary>
		public static void DeleteInteraction(IInteractionBaseShape ib, bool prompt)
		{
			if (ib == null)
				return;

			if (prompt)
			{
				if (MessageBoxEx.ShowWarning(Properties.Resources.DeleteInteractionMessage, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
					return;
			}

			// ib.Slide must be an ISlide, because its undo manager and SubSlides are used below
			// without a null check.
			ISlide slide = ib.Slide as ISlide;

			// Every removal below shares this undo group, so a single undo brings back the
			// interaction, its subslides, its triggers and the old navigation together.
			using (var trans = ((ICollectionItem)slide).UndoManager.BeginUndoGrouping(Properties.Resources.RemoveInteractionTransactionName))
			{
				// Slides that keep their own history also get an entry under the same transaction
				// name.
				var historyItem = slide as HistoryCollectionItem;
				if (historyItem != null)
				{
					historyItem.AddHistory(Properties.Resources.RemoveInteractionTransactionName);
				}

				// The correct, incorrect, thank-you and try-again subslides are each read from the
				// interaction, detached from the slide's SubSlides and deleted. Any that is null
				// is skipped.
				var s = ib.CorrectFeedbackSubslide;
				var slideb = ib.Slide as IStorylineSlideBase;

				if (slideb != null)
				{
					// Every trigger on the slide with the submit-interaction action is removed, not
					// only those tied to this interaction.
					foreach (var trigger in slideb.Triggers.FindTriggersByActionType(Zaldaren.Design.Triggers.Action.submitInteraction))
					{
						slideb.Triggers.Remove(trigger);
					}
				}


				if (s != null)
				{
					slide.SubSlides.Remove(s);
					s.Delete();
				}

				s = ib.IncorrectFeedbackSubslide;
				if (s != null)
				{
					slide.SubSlides.Remove(s);
					s.Delete();
				}

				s = ib.ThankYouFeedbackSubslide;
				if (s != null)
				{
					slide.SubSlides.Remove(s);
					s.Delete();
				}

				s = ib.TryAgainFeedbackSubslide;
				if (s != null)
				{
					slide.SubSlides.Remove(s);
					s.Delete();
				}

	
				// The shape is removed from the slide before Delete. ib.Slide is read again after
				// this for the navigation step.
				ib.Slide.Shapes.Remove(ib);
				ib.Delete(DeleteReason.UserRequested);


				var mp = ib.Slide as ISlide;

				// This step runs only when the owning slide is an ISlide. It leaves the slide with
				// ordinary next and previous navigation and a Content layout type.
				if (mp != null)
				{
					// Navigation is rebuilt with next and previous triggers and the slide's
					// buttons and gestures turned back on, with the submit button off.
					var dnav = mp.CreateNavigationTriggersInstance();
					dnav.AddNextNavigation(NavigationState.Button | NavigationState.Gesture, true);
					dnav.AddPreviousNavigation(NavigationState.Button | NavigationState.Gesture, true);

					if (mp.HasSlideNavigationData)
					{
						mp.SlideNavigationData.PreviousButton = true;
						mp.SlideNavigationData.PreviousGesture = true;
						mp.SlideNavigationData.NextButton = true;
						mp.SlideNavigationData.NextGesture = true;
						mp.SlideNavigationData.SubmitButton = false;
					}

					mp.LayoutSlideType = "Content";
				}
			}
		}


		/// <summary>
		/// Scans the current slide's shapes in order, and returns null when there is no slide or no
		/// shape list. A shape whose top-level parent is an interaction returns that parent at
		/// once. A second interaction shape returns null, so two interactions count as none.
		/// Example: the list [interaction A] gives A, while [A, interaction B] gives null.
		/// </summary>
		public static IInteractionBaseShape GetSelectedInteraction()
		{
			IInteractionBaseShape ib = null;
			if (ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlide.Shapes != null)
			{
				foreach (var shape in ProjectProvider.CurrentSlide.Shapes)
				{
					var interaction = shape as IInteractionBaseShape;
					if (interaction != null)
					{
						if (ib != null)
							return null;

						ib = interaction;
					}
					else
					{
						{
							// The whole loop stops at the first child shape that belongs to an
							// interaction, even if other interactions come later.
							var parentInteraction = shape.TopLevelParent as IInteractionBaseShape;
							if (parentInteraction != null)
								return parentInteraction;
						}
					}
				}
			}
			return ib;
		}
	}
}
