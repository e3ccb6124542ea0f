/*
 * Implements a matching drag-and-drop question in which each choice is a pair holding a drag item
 * and a drop area. The class lays out these pairs, formats both halves, and re-attaches loose
 * halves to their pair. When published to the player, each pair becomes a choice entry for the
 * drag item, a statement for the drop area, and a pair response that reads the drop area's
 * DragConnectData variable. The valid condition needs that variable to be non-empty for each
 * paired drop area. Review mode gives both halves of each complete pair the same index.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Properties;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Serilog;
namespace ElbeLia.Shapes.Interactions
{
	[Serializable]
	public sealed class MatchingDragDropInteraction : MatchingInteractionBase, 
		IMatchingDragDropInteractionShape, IMatchingInteractionBaseShape, IInteractionBaseShape, 
		Zaldaren.Design.Shapes.Controls.IDragDropPanelShape, Zaldaren.Design.Shapes.Controls.IPanelShape, 
		Zaldaren.Design.Shapes.Controls.IScrollableControl, Zaldaren.Design.Shapes.Controls.IControl, 
		Zaldaren.Design.Shapes.ISwfBaseShape, Zaldaren.Design.Shapes.ITextBoxBase, Zaldaren.Design.IShape, 
		Zaldaren.Model.IShapeItem, Zaldaren.Collections.ICollectionItem, System.Runtime.Serialization.ISerializable, 
		System.ICloneable, Zaldaren.Runtime.Serialization.IXSerializable, Zaldaren.Runtime.Serialization.IXElementCreator, 
		System.Runtime.Serialization.IDeserializationCallback, System.IDisposable, Zaldaren.Model.IHistoryData, 
		Zaldaren.Timeline.Model.ITimeCollectionItem, Zaldaren.Timeline.Model.ITimeManagerCollectionItem, 
		Zaldaren.Design.IAssetUser, Zaldaren.Model.IAssetConsumer, Zaldaren.Globalization.ITranslationItemsProvider, 
		Zaldaren.Design.IScoringDataProvider, Zaldaren.Design.IManifestFeatureData, Zaldaren.Design.Ai.IAiSubInputProvider, 
		Zaldaren.Design.ErrorList.Issues.IIssueProviders, Zaldaren.Design.ErrorList.Issues.IIssueProvider, 
		Zaldaren.Design.Shapes.IInteraction, Zaldaren.Design.Shapes.IReviewRetryModeVars, 
		ElbeLia.Quiz.IQuizzableItem
	{
		/// <summary>
		/// Element name used as the XName when this shape is written to or read from XML.
		/// </summary>
		public const string LocalName = "matchDragDropIntr";
		protected override XName XName => LocalName;
		public override bool IsInteractionAccessible => false;
		public MatchingDragDropInteraction()
		{
		}
		public MatchingDragDropInteraction(MatchingDragDropInteraction other, CopyOptions copyOptions)
			: base(other, copyOptions)
		{
		}
		public MatchingDragDropInteraction(XElement xelement, IXContext context)
			: base(xelement, context)
		{
		}
		/// <summary>
		/// Used by binary deserialization through ISerializable; all state is restored by the base.
		/// </summary>
		private MatchingDragDropInteraction(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public override ThemeColor DefaultForeColor
		{
			// Returns the fixed choice fore color from the theme whatever was assigned; the setter
			// only passes the value on to the base.
			get
			{
				return ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor);
			}

			set
			{
				base.DefaultForeColor = value;
			}
		}
		public override InteractionType InteractionType => InteractionType.MatchingDragDrop;
		public override TabOrderSortingMode TabOrderChildSortingMode => TabOrderSortingMode.DefaultSort;
		public override void Initialize(ISlideBase slide)
		{
			base.Initialize(slide);
			// Width 0 and height 16, so the auto-scroll margin applies only vertically.
			AutoScrollMargin = new SizeF(0.0f, 16.0f);
		}
		protected override string DefaultName => CaptureResources.Resources.DefaultNameMatchingDragAndDrop;
		protected override string InteractionTypeId => "Matching Drag and Drop";
		protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
		{
            // Each new choice is a MatchingDragDropItem on the choice container's slide; it is
            // marked editable before the caller's optional initializer runs, so the initializer
            // can change that.
            return ShapeFactory.Create<MatchingDragDropItem>(ChoiceContainer.Slide, choice =>
			{
				choice.Editable = true;
				initializeAction?.Invoke(choice);
			});
		}
		protected override void OnChoiceAdded(InteractionChoiceEventArgs e)
		{
			base.OnChoiceAdded(e);

			// by default select drag item for editing
			var dragItem = e.Choices[0] as IShape;
			dragItem.SelectOnly(ShapeSelectionReason.Added);

			if (!Slide.ShapePasting)
			{
				LayoutChoices(dragItem);
			}
		}
		protected override void LayoutChoices(IShape movedShape)
		{
			// Layout is suppressed while importing, and so are the OnMoved and adoption paths that
			// route through this method.
			if (!Importing)
			{
				base.LayoutChoices(movedShape);
			}
		}
		/// <summary>
		/// Every choice gets the same outer margins; the argument is ignored.
		/// </summary>
		protected override IMargins GetChoiceOuterMargins(IShape choice = null) => new Margins(16, 32, 4, 10);

		protected override void FormatChoice(IShape choice)
		{
			// The pair container is formatted first, then each half with the same base formatting;
			// choices that are not pairs get only the first call.
			base.FormatChoice(choice);

			var matchingDDChoice = choice as IMatchingDragDropItemShape;
			if (matchingDDChoice != null)
			{
				base.FormatChoice(matchingDDChoice.DragItem);
				base.FormatChoice(matchingDDChoice.DropArea);
			}
		}
		/// <summary>
		/// Get the acceptable types of choices.
		/// </summary>
		protected override bool IsCompatibleChoiceType(IShape s)
		{
			// Widens the base test so stray drag items and drop areas also count as compatible and
			// reach OnCompatibleChoiceShapeAddedToSlide.
			var result = base.IsCompatibleChoiceType(s);

			if (!result && (s is IMatchingDDDragItemShape || s is IMatchingDDDropAreaShape))
				result = true;

			return result;
		}

		protected override void OnCompatibleChoiceShapeAddedToSlide(IShape s)
		{
			if (s is IMatchingDDDragItemShape || s is IMatchingDDDropAreaShape)
			{
				// A half is re-parented to the shape whose GUID it recorded when serialized, and
				// the layout runs again; if no such shape exists, the half is left untouched.
				IShape parentShape = Shapes.GetShape(s.SerializedParentGuid);
				if (parentShape != null)
				{
					s.Parent = parentShape;
					LayoutChoices(null);
				}
			}
			else
			{
				base.OnCompatibleChoiceShapeAddedToSlide(s);
			}
		}

		public override void OnMoved(MoveReason moveReason)
		{
			base.OnMoved(moveReason);

			LayoutChoices(null);
		}

		protected override bwCondition GetValidCondition(ITrigger itrigger)
		{
			// The result is one AND of not-equal-empty comparisons, one for each choice that is a
			// pair with a drop area. For example, three choices where one lacks a drop area give
			// two comparisons. The condition then holds only when both of those drop areas have
			// DragConnectData.
			var andCondition = new bwAnd();
			foreach (var ichoice in ChoiceShapes.AsReadOnly())
			{
				var matchingChoice = ichoice as IMatchingDragDropItemShape;
				if (matchingChoice != null && matchingChoice.DropArea != null)
				{
					// The path is built from the key of the choice relative to the trigger, plus
					// the drop area key and the variable name.
					string keyPath = PlayerUtils.BuildPath(itrigger.GetRelativeKey(this, ichoice), matchingChoice.DropArea.UniqueKey, "DragConnectData");
					andCondition.AddCompare(eCompareOp.noteq, keyPath, eValueType.var, string.Empty, eValueType.str);
				}
			}

			return new bwCondition(andCondition);
		}

		protected override void OnSlideBaseWrite(bwSlideBase slideBase)
		{
			base.OnSlideBaseWrite(slideBase);

			var matchingDDInteractionBase = slideBase;
			if (matchingDDInteractionBase != null)
			{
				// The counter advances for every choice, including incomplete ones, so the review
				// number follows choice position. Choices A (complete), B (no drop area) and C
				// (complete) get review data 1 and 3.
				int i = 0;
				foreach (var ichoice in ChoiceShapes)
				{
					var sphere = ichoice as IMatchingDragDropItemShape;
					if (sphere.DragItem != null && sphere.DropArea != null)
					{
						var dragItemObject = matchingDDInteractionBase.FindObject(sphere.DragItem.UniqueKey) as bwObjDragItem;
						var dropAreaObject = matchingDDInteractionBase.FindObject(sphere.DropArea.UniqueKey) as bwObjDropArea;
						// Both published objects of a pair share the number, which links the drag
						// item and drop area when shown in review.
						dragItemObject.ReviewData = dropAreaObject.ReviewData = i + 1;
					}
					i++;
				}
			}
		}

		protected override bool ChoicesHaveBuiltInReviewState => true;
		protected override List<IShape> GetShapesForReviewMode()
		{
			// Only complete pairs are used, listed in choice order with the drag item before the
			// drop area.
			var shapes = new List<IShape>();
			foreach (var ichoice in ChoiceShapes)
			{
				var sphere = ichoice as IMatchingDragDropItemShape;
				if (sphere.DragItem != null && sphere.DropArea != null)
				{
					shapes.Add(sphere.DragItem);
					shapes.Add(sphere.DropArea);
				}
			}
			return shapes;
		}
		/// <summary>
		/// The review path is the interaction key followed by the shape key, dot-separated.
		/// </summary>
		protected override string GetPathForReviewMode(IShape shape) => UniqueKey + "." + shape.UniqueKey;
		public override void PublishAddResponseDefinition(string relativeShapeId, string choiceId, bwInteraction interaction)
		{ }

		public override void PublishAddStatement(Zaldaren.Player.IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string statementid, ref string dropareaid)
		{
			IMatchingDragDropItemShape matchingDDChoice = (IMatchingDragDropItemShape)choice;
			// Choices without a drop area produce no statement and no response.
			if (matchingDDChoice.DropArea != null)
			{
				bwStageObject dropAreaObject = matchingDDChoice.DropArea.GetStageObject(service, slide);
				if (dropAreaObject != null)
				{
					// The statement id is set and the statement text is added only when the drop
					// area has a stage object.
					statementid = StatementIdFromShape(matchingDDChoice.DropArea);
					interactionobj.AddStatement(statementid, matchingDDChoice.DropArea.PlainText);
				}

				if (stageObj != null && dropAreaObject != null)
				{
					dropareaid = dropAreaObject.Id;
					// parent drop area with data object
					(stageObj as bwObjScrollArea).AddObject(dropAreaObject);

					var iPlayerShape = matchingDDChoice.DropArea as Zaldaren.Player.IPlayerShape;
					iPlayerShape.AddPlayerEvents(service, slide.Timeline, dropAreaObject);
				}

				// The pair response is added whenever a drop area exists, even without a stage
				// object. It pairs the statement path statements.<id> with the string value of the
				// drop area's DragConnectData variable under this interaction's key.
				var addPairResponse = new bwActAddPairResponse(interactionobj.Id,
												 $"statements.{StatementIdFromShape(matchingDDChoice.DropArea)}",
												 PlayerUtils.BuildPath(UniqueKey, matchingDDChoice.DropArea.UniqueKey, "DragConnectData"), 
												 eValueType.str, eValueType.var);
				interactionobj.ResponseDefinition.AddAction(addPairResponse);
			}
		}

		public override void PublishAddChoice(Zaldaren.Player.IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string choiceid, ref string dragitemid)
		{
			IMatchingDragDropItemShape matchingDDChoice = (IMatchingDragDropItemShape)choice;
			// Returns with nothing published when the choice or its drag item is null.
			if (matchingDDChoice == null || matchingDDChoice.DragItem == null)
			{
				return;
			}

			// The choice id and text are added only when the stage object is a bwObjDragItem.
			bwObjDragItem dragItemObject = matchingDDChoice.DragItem.GetStageObject(service, slide) as bwObjDragItem;
			if (dragItemObject != null)
			{
				choiceid = ChoiceIdFromShape(choice);
				interactionobj.AddChoice(choiceid, matchingDDChoice.DragItem.PlainText);
			}

			if (stageObj != null && dragItemObject != null)
			{
				dragitemid = dragItemObject.Id;
				// inject connect data
				dragItemObject.ConnectData = "choices." + choiceid;
				// inject shuffle
				(GetShuffleGroup(stageObj))?.AddObject(dragItemObject);

				// add player events
				var iPlayerShape = matchingDDChoice.DragItem as Zaldaren.Player.IPlayerShape;
				iPlayerShape.AddPlayerEvents(service, slide.Timeline, dragItemObject);
			}
		}
	}
}
