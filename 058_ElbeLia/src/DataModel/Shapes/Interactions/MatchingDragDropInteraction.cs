/*
 * Models a matching drag-and-drop question in the designer, where each choice is an item shape
 * that owns one drag item and one drop area. Authoring hooks create items, re-attach pasted drag
 * items and drop areas to their owning item by GUID, and re-run layout after adds, moves and
 * re-parenting, but not while importing or pasting. Publishing turns each item into a player
 * choice from its drag item and a player statement from its drop area. Each pair response ties the
 * statement id to the drop area's DragConnectData path. Review data numbers the pairs by their
 * position among all choices.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.DataModel.Shapes.Interactions;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Design.Ai;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using Scientist;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public sealed class MatchingDragDropInteraction : MatchingInteractionBase<Zaldaren.DataModel.Storyline.Shapes.Interactions.MatchingDragDropInteractionShapeModel>, IMatchingDragDropInteractionShape
    {
        public MatchingDragDropInteraction()
            : base(new Zaldaren.DataModel.Storyline.Shapes.Interactions.MatchingDragDropInteractionShapeModel())
        {
        }

        public MatchingDragDropInteraction(Zaldaren.DataModel.Storyline.Shapes.Interactions.MatchingDragDropInteractionShapeModel model)
            : base(model)
        {
        }

        private MatchingDragDropInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override ThemeColor DefaultForeColor
        {
            // The getter always yields the fixed choice fore color, whatever the setter passed to
            // the base.
            get => ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor);
            set => base.DefaultForeColor = value;
        }

        public override InteractionType InteractionType => InteractionType.MatchingDragDrop;

        public override TabOrderSortingMode TabOrderChildSortingMode => TabOrderSortingMode.Automatic;

        #region Initialization

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // Gives the scroll area 16 units of extra vertical room below the choices.
            AutoScrollMargin = new SizeF(0, 16);
        }

        protected override string DefaultName => CaptureResources.Resources.DefaultNameMatchingDragAndDrop;

        protected override string InteractionTypeId => "Matching Drag and Drop";
        #endregion

        #region Choices - Add/Remove

        /// <summary>
        /// Adds a Drag and Drop Item
        /// </summary>
        protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
        {
            // Editable is set before the caller's initializer runs, so the initializer can still
            // override it.
            return ShapeFactory.Create<MatchingDragDropItem>(ChoiceContainer.Slide, choice =>
            {
                choice.Editable = true;
                initializeAction?.Invoke(choice);
            });
        }


        protected override void OnChoiceAdded(InteractionChoiceEventArgs e)
        {
            base.OnChoiceAdded(e);

            // Only the first choice in the event is selected and laid out.
            var newChoice = e.Choices[0] as IShape;

            newChoice.SelectOnly(ShapeSelectionReason.Added);

            // Layout is skipped during a paste, where placement comes from the pasted shapes.
            if (!Slide.ShapePasting)
                LayoutChoices(newChoice);
        }

        protected override void LayoutChoices(IShape movedShape)
        {
            // Layout is suppressed while the interaction is being imported.
            if (Importing) return;
            base.LayoutChoices(movedShape);
        }

        /// <summary>
        /// Every choice gets the same fixed margins; the choice argument is ignored.
        /// </summary>
        protected override IMargins GetChoiceOuterMargins(IShape choice = null) => new Margins(16, 32, 4, 10);

        protected override void FormatChoice(IShape choice)
        {
            base.FormatChoice(choice);

            // The item, its drag item and its drop area are each formatted, and calling
            // base.FormatChoice avoids re-entering this override.
            if (choice is IMatchingDragDropItemShape dragDropItem)
            {
                base.FormatChoice(dragDropItem.DragItem);
                base.FormatChoice(dragDropItem.DropArea);
            }
        }

        #endregion

        #region Visuals
        protected override bool IsCompatibleChoiceType(IShape s)
        {
            bool result = base.IsCompatibleChoiceType(s);
            if (!result)
            {
                // Drag items and drop areas count as compatible on their own, so they reach
                // OnCompatibleChoiceShapeAddedToSlide when added to the slide separately, for
                // example on paste.
                if (s is IMatchingDDDragItemShape || s is IMatchingDDDropAreaShape)
                    result = true;
            }
            return result;
        }

        protected override void OnCompatibleChoiceShapeAddedToSlide(IShape s)
        {
            if (s is IMatchingDDDragItemShape || s is IMatchingDDDropAreaShape)
            {
                // The owning item is found through the GUID the part was serialized with. If no
                // item matches, the part is left unparented and the base handler is not called.
                var choice = Shapes.GetShape(s.SerializedParentGuid);
                if (choice != null)
                {
                    s.Parent = choice;
                    LayoutChoices(null);
                }
            }
            else
                base.OnCompatibleChoiceShapeAddedToSlide(s);
        }

        public override void OnMoved(MoveReason moveReason)
        {
            base.OnMoved(moveReason);

            // Moving the interaction re-runs layout for all choices, not for one moved shape.
            LayoutChoices(null);
        }

        #endregion

        #region Timeline

        protected override bwCondition GetValidCondition(ITrigger itrigger)
        {
            // All comparisons go into a single AND, so the condition holds only when it holds for
            // every drop area.
            bwAnd and = new bwAnd();

            foreach (IShape choice in ChoiceShapes)
            {
                // Items without a drop area add no comparison.
                if (choice is IMatchingDragDropItemShape dragDropChoice && dragDropChoice.DropArea != null)
                {
                    string path = PlayerUtils.BuildPath(new string[]
                    {
                        itrigger.GetRelativeKey(this, choice),
                        dragDropChoice.DropArea.UniqueKey,
                        "DragConnectData"
                    });

                    // Compares the drop area's DragConnectData, read as a reference, against a
                    // constant with the not-equal operator.
                    and.AddCompare(eCompareOp.noteq, path, eValueType.Reference, "", eValueType.Constant);
                }
            }

            return new bwCondition(and);
        }

        #endregion

        #region INTERACTIONS

        protected override void OnSlideBaseWrite(bwSlideBase slideBase)
        {
            base.OnSlideBaseWrite(slideBase);

            if (slideBase is bwSlideBase slide)
            {
                int choiceCount = 0;
                // The counter advances for every choice, including ones skipped for a missing
                // part. With three choices where the second has no drop area, the pairs get review
                // data 1 and 3.
                foreach (IShape choice in ChoiceShapes)
                {
                    IMatchingDragDropItemShape dragdropChoice = choice as IMatchingDragDropItemShape;
                    if (dragdropChoice.DragItem != null && dragdropChoice.DropArea != null)
                    {
                        // The player objects are looked up on the written slide by the shapes'
                        // unique keys, so they must already have been added to it.
                        bwObjDragItem dragItem = slide.FindObject(dragdropChoice.DragItem.UniqueKey) as bwObjDragItem;
                        bwObjDropArea dropArea = slide.FindObject(dragdropChoice.DropArea.UniqueKey) as bwObjDropArea;

                        // Use the 1-based index for the review data. the update quiztree only uses a 1-based correct response data value.
                        dragItem.ReviewData = dropArea.ReviewData = choiceCount + 1;
                    }
                    ++choiceCount;
                }
            }
        }

        protected override bool ChoicesHaveBuiltInReviewState => true;

        /// <summary>
        /// Returns the drag item and then the drop area of each complete pair in choice order.
        /// Incomplete pairs are left out.
        /// </summary>
        protected override List<IShape> GetShapesForReviewMode()
        {
            var result = new List<IShape>();

            foreach (var item in ChoiceShapes)
            {
                IMatchingDragDropItemShape dragDropItemShape = item as IMatchingDragDropItemShape;
                if (dragDropItemShape.DragItem != null && dragDropItemShape.DropArea != null)
                {
                    result.Add(dragDropItemShape.DragItem);
                    result.Add(dragDropItemShape.DropArea);
                }
            }

            return result;
        }

        protected override string GetPathForReviewMode(IShape shape)
        {
            // The review path is the interaction key and the part key joined by a dot.
            return UniqueKey + "." + shape.UniqueKey;
        }

        #region Publishing

        #region Slides
        /// <summary>
        /// Left empty because the pair responses are added per drop area in PublishAddStatement.
        /// </summary>
        public override void PublishAddResponseDefinition(string relativeShapeId, string choiceId, bwInteraction interaction)
        {
        }

        public override void PublishAddStatement(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string statementid, ref string dropareaid)
        {
            IMatchingDragDropItemShape dragDropItem = (IMatchingDragDropItemShape)choice;
            if (dragDropItem.DropArea != null)
            {
                bwStageObject dropArea = dragDropItem.DropArea.GetStageObject(service, slide);
                if (dropArea != null)
                {
                    // statementid is written back through the ref parameter only when the drop
                    // area produced a stage object. Otherwise the caller's value stays unchanged.
                    statementid = StatementIdFromShape(dragDropItem.DropArea);
                    interactionobj.AddStatement(statementid, dragDropItem.DropArea.PlainText);
                }
                if (stageObj != null && dropArea != null)
                {
                    // This branch runs only when stageObj is non-null and the drop area produced a
                    // stage object above, and stageObj must be a bwObjScrollArea for the cast to
                    // succeed.
                    bwStageObject dropAreaStageObj = dropArea as bwStageObject;
                    // The drop area is re-homed into the scroll area and gets its player events
                    // only when the scroll area is given.
                    dropareaid = ((bwObject)dropAreaStageObj).Id;
                    ((bwObjScrollArea)stageObj).AddObject(dropAreaStageObj);
                    ((IPlayerShape)dragDropItem.DropArea).AddPlayerEvents(service, (IPlayerTimeline)slide.Timeline, dropAreaStageObj);
                }

                // The pair response is added whenever a drop area exists, even if it produced no
                // stage object. It pairs the statement "statements." plus the drop area id with
                // the path interaction key, drop area key, DragConnectData.
                interactionobj.ResponseDefinition.AddAction(new
                    bwActAddPairResponse(interactionobj.Id, "statements." + StatementIdFromShape(dragDropItem.DropArea),
                        PlayerUtils.BuildPath(new string[]
                        {
                            UniqueKey,
                            dragDropItem.DropArea.UniqueKey,
                            "DragConnectData",
                        }), eValueType.Constant, eValueType.Reference));
            }
        }

        public override void PublishAddChoice(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string choiceid, ref string dragitemid)
        {
            IMatchingDragDropItemShape dragDropItem = (IMatchingDragDropItemShape)choice;

            // Items without a drag item publish no choice and leave choiceid and dragitemid
            // unchanged.
            if (dragDropItem == null || dragDropItem.DragItem == null)
                return;

            bwObjDragItem dragItem = dragDropItem.DragItem.GetStageObject(service, slide) as bwObjDragItem;
            if (dragItem != null)
            {
                // choiceid is set here before the block below uses it for ConnectData, so both
                // refer to the same choice.
                choiceid = ChoiceIdFromShape(choice);
                interactionobj.AddChoice(choiceid, dragDropItem.DragItem.PlainText);
            }
            // Runs only when stageObj is non-null and the drag item resolved to a bwObjDragItem
            // above.
            if (stageObj != null && dragItem != null)
            {
                dragitemid = dragItem.Id;
                // The drag item's connect data names its choice with the "choices." prefix, the
                // counterpart of the "statements." ids used for drop areas.
                dragItem.ConnectData = "choices." + choiceid;

                // The drag item joins the shuffle group of the scroll area when one exists;
                // otherwise it is not added to any group.
                bwShuffleGroup shuffleGroup = GetShuffleGroup(stageObj);
                if (shuffleGroup != null)
                {
                    shuffleGroup.AddObject(dragItem);
                }

                ((IPlayerShape)dragDropItem.DragItem).AddPlayerEvents(service, (IPlayerTimeline)slide.Timeline, dragItem);
            }
        }

        protected override IFeature ScientistFeature => Features.ScientistMatchingInteractions;

        /// <summary>
        /// Builds the ElbeLia.Shapes.Interactions counterpart of this interaction from its XML
        /// element and context. It is paired with the matching-interactions feature above.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context) =>
            new ElbeLia.Shapes.Interactions.MatchingDragDropInteraction(xelement, context);
        #endregion
        #endregion INTERACTIONS

        #endregion
    }

}
