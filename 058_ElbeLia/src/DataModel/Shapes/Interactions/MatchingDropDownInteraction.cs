/*
 * Implements a matching interaction whose choices are labeled drop-downs, covering both authoring
 * layout and publishing to the player. On the design side, adding a choice, moving a child or
 * relaying out the shape ends in LayoutChoices, which first gives the labeled drop-down choices
 * one shared width and height and then lets the base position them. A flag set during that layout
 * stops the child moves it makes from starting another layout. On publish, GetStageObject turns
 * the shuffle group off and adds review-mode show actions and review shapes per drop-down.
 * OnSlideBaseWrite gives the drop lists one pooled item list. PublishAddChoice and
 * PublishAddStatement register each drop-down as a choice and its label as a statement, paired
 * through the drop-down's SelectedItemData.
 */
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Player;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Manifest;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Player;
using Zaldaren.DataModel.Assets;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Manifest;
using Zaldaren.DataModel.Scoring;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Scientist;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Zaldaren.Windows.Forms.Quizzing;
using Zaldaren.Windows.Forms;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using System.Drawing;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public sealed class MatchingDropDownInteraction : MatchingInteractionBase<MatchingDropDownInteractionShapeModel>, IMatchingDropDownInteractionShape
    {
        /// <summary>
        /// Set only while LayoutChoices runs; OnChildMoved reads it so that moves made by the
        /// layout itself do not call PerformLayout, which would enter LayoutChoices again.
        /// </summary>
        private bool layingoutchoices = false;
        /// <summary>
        /// Lower bound for the shared drop-down width in CheckDropDownSizes, and also the starting
        /// value of its widest-choice search.
        /// </summary>
        private readonly float mincombowidth = LabeledDropDown.MinComboWidth;
        /// <summary>
        /// Upper bound on the shared drop-down height; GetTallestDropDown clamps to it, so a choice
        /// whose natural height is 70 still gets 48.
        /// </summary>
        private float maxcomboheight = 48;

        public MatchingDropDownInteraction() : base(new MatchingDropDownInteractionShapeModel())
        {
        }

        public MatchingDropDownInteraction(MatchingDropDownInteractionShapeModel model)
            : base(model)
        {
        }

#pragma warning disable CS0612 // Type or member is obsolete
        /// <summary>
        /// Defers entirely to the base, so the fields above keep their initializer values after
        /// deserialization.
        /// </summary>
        private MatchingDropDownInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
#pragma warning restore CS0612 // Type or member is obsolete
        {
        }

        public override InteractionType InteractionType => InteractionType.MatchingDropDown;

        protected override string DefaultName => CaptureResources.Resources.DefaultNameMatchingDropDown;

        protected override string InteractionTypeId => "Matching Drop-down";

        /// <summary>
        /// Each new choice is an InteractionLabeledDropDown built by ShapeFactory; the fixed
        /// margins and the editable combo are set before the caller's initializeAction runs, so the
        /// caller can override any of them.
        /// </summary>
        protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
        {
            return ShapeFactory.Create<InteractionLabeledDropDown>(choice =>
            {
                choice.Initialize(ChoiceContainer);
                choice.ComboRightMargin = 20;
                choice.EditableCombo = true;
                choice.Margins.Right = 20;

                initializeAction?.Invoke(choice);
            });
        }

        /// <summary>
        /// After the base handles the addition, the first shape in the event args becomes the only
        /// selection, and layout is rerun with it as the moved shape; the code expects the args to
        /// carry at least one choice.
        /// </summary>
        protected override void OnChoiceAdded(InteractionChoiceEventArgs e)
        {
            base.OnChoiceAdded(e);

            IShape choice = e.Choices[0] as IShape;

            choice.SelectOnly(ShapeSelectionReason.Added);

            LayoutChoices(choice);
        }

        /// <summary>
        /// Runs the base formatting on the labeled container and then again on its inner drop-down,
        /// so both receive the same formatting pass.
        /// </summary>
        protected override void FormatChoice(IShape choice)
        {
            base.FormatChoice(choice);

            if (choice is IInteractionLabeledDropDownShape c)
            {
                base.FormatChoice(c.DropDown);
            }
        }

        /// <summary>
        /// Widens the base test: an IComboBoxMatchingShape is accepted even when the base rejects
        /// it, and such shapes are then handled by OnCompatibleChoiceShapeAddedToSlide.
        /// </summary>
        protected override bool IsCompatibleChoiceType(IShape s)
        {
            bool isCompatibleChoiceType = base.IsCompatibleChoiceType(s);

            if (!isCompatibleChoiceType && s is IComboBoxMatchingShape)
            {
                isCompatibleChoiceType = true;
            }

            return isCompatibleChoiceType;
        }

        /// <summary>
        /// A combo-box matching shape is reattached to the shape whose id is stored in its
        /// SerializedParentGuid, and the interaction is relaid in place; if no such parent is
        /// found, nothing happens. Any other compatible shape is left to the base.
        /// </summary>
        protected override void OnCompatibleChoiceShapeAddedToSlide(IShape s)
        {
            if (s is IComboBoxMatchingShape)
            {
                IShape parent = Shapes.GetShape(s.SerializedParentGuid);

                if (parent != null)
                {
                    s.Parent = parent;

                    PerformLayout(Location);
                }
            }
            else
            {
                base.OnCompatibleChoiceShapeAddedToSlide(s);
            }
        }

        public override TabOrderSortingMode TabOrderChildSortingMode => TabOrderSortingMode.PairedInput;

        public override void PerformLayout(RectangleF layoutRectangle)
        {
            // The base layout runs first; LayoutChoices then gets null because no single child
            // triggered this layout.
            base.PerformLayout(layoutRectangle);

            LayoutChoices(null);
        }

        /// <summary>
        /// Relayout is skipped while LayoutChoices is running, because that layout moves children
        /// itself and each move would otherwise start another full layout.
        /// </summary>
        protected override void OnChildMoved(ShapeMoveEventArgs e)
        {
            if (!layingoutchoices)
            {
                PerformLayout(Location);
            }

            base.OnChildMoved(e);
        }

        protected override void LayoutChoices(IShape movedShape)
        {
            // Layout is skipped entirely during story resize, undo/redo, import and paste, so
            // sizes and positions set by those operations are left as they are.
            if (!StoryResizing && !UndoManager.IsUndoingOrRedoing && !Importing && !Pasting)
            {
                layingoutchoices = true;

                try
                {
                    CheckDropDownSizes();

                    base.LayoutChoices(movedShape);
                }
                finally
                {
                    // Cleared in finally so that an exception inside the layout does not leave
                    // later child moves ignored.
                    layingoutchoices = false;
                }
            }
        }

        protected override void OnSlideResized()
        {
            base.OnSlideResized();

            // Each choice recenters its combo after the slide resize; the cast requires every
            // choice shape to implement ILabeledDropDownShape and throws otherwise.
            foreach (IShape c in ChoiceShapes.AsReadOnly())
            {
                ((ILabeledDropDownShape)c).CenterCombo(true);
            }
        }

        /// <summary>
        /// Computes one width and one height shared by all labeled drop-downs. The height comes
        /// first, capped at maxcomboheight. The width is the widest natural width at that height,
        /// limited to 60 percent of the interaction width. Example: an interaction width of 500
        /// gives a cap of 300, and natural widths of 120 and 340 give 340, which is clamped to 300.
        /// </summary>
        private void CheckDropDownSizes()
        {
            var maxDropDownWidth = Width * .6f;

            // Natural heights are measured at the width cap rather than at each drop-down's
            // current width.
            var maxDropDownHeight = GetTallestDropDown(maxDropDownWidth);

            var maxChoiceWidth = mincombowidth;

            // The same snapshot of choices is used by both passes below.
            var choices = Choices.ToArray();

            foreach (IScoringDataProvider cdp in choices)
            {
                if (cdp is ILabeledDropDownShape labeledDropDownShape)
                {
                    if (labeledDropDownShape.DropDown != null)
                    {
                        var naturalChoiceWidth = labeledDropDownShape.DropDown.GetNaturalWidth(maxDropDownHeight);

                        if (naturalChoiceWidth > maxChoiceWidth)
                        {
                            maxChoiceWidth = naturalChoiceWidth;
                        }

                        var width = ((IShape)labeledDropDownShape).Width;
                    }
                }
            }

            // The upper cap is checked first: when 60 percent of the width is below mincombowidth,
            // the result is that smaller cap.
            if (maxChoiceWidth > maxDropDownWidth)
            {
                //if it's too wide, shrink it
                maxChoiceWidth = maxDropDownWidth;
            }
            else if (maxChoiceWidth < mincombowidth)
            {
                //if it's too narrow, make it the min width
                maxChoiceWidth = mincombowidth;
            }

            // The second pass writes the same width and height to every labeled drop-down,
            // including any whose DropDown was null in the first pass.
            foreach (IScoringDataProvider cdp in choices)
            {
                if (cdp is ILabeledDropDownShape labeledDropDownShape)
                {
                    labeledDropDownShape.DropDownWidth = maxChoiceWidth;
                    labeledDropDownShape.DropDownHeight = maxDropDownHeight;
                }
            }
        }

        /// <summary>
        /// Returns the largest natural height among the labeled drop-down choices at the given
        /// width, capped at maxcomboheight, or 0 when there are none. Example: heights of 30 and 55
        /// give 55, which is capped to 48.
        /// </summary>
        private float GetTallestDropDown(float width)
        {
            var maxDropDownHeight = 0f;
            var choices = Choices.ToArray();

            foreach (IScoringDataProvider cdp in choices)
            {
                if (cdp is ILabeledDropDownShape labeledDropDownShape)
                {
                    var naturalChoiceHeight = labeledDropDownShape.GetNaturalHeight(width);

                    if (naturalChoiceHeight > maxDropDownHeight)
                    {
                        maxDropDownHeight = naturalChoiceHeight;
                    }
                }
            }

            if (maxDropDownHeight > maxcomboheight)
            {
                maxDropDownHeight = maxcomboheight;
            }

            return maxDropDownHeight;
        }

        //Player specific stuff
        public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slidebase)
        {
            // The base builds the stage object first; the shuffle group and the review shapes
            // below are taken from or added to it.
            var stageobj = base.GetStageObject(service, slidebase);

            //match/dropdown: dropdown menus need to reveal correct answer in review mode
            var shufflegroup = GetShuffleGroup(stageobj);

            if (shufflegroup != null)
            {
                //we should ALWAYS keep this interaction NOT shuffled even if the shuffle is set to true
                shufflegroup.Shuffle = false;
                // Resume copies the value just set, so it is always false here.
                shufflegroup.Resume = shufflegroup.Shuffle;
            }

            //if so, need to add action to the existing action group to add the correct state of the drop down to the show at end of review in addition to showing all the correct slides on its own
            var reviewmodeshowcorrectincorrectactiongroup = TriggerPublish.FindActionGroup(slidebase, InteractionBase<MatchingDropDownInteractionShapeModel>.ReviewModeShowCorrectIncorrectActGroup, true);

            // Gives each review shape its position, counted in choice order.
            var index = 0;

            foreach (IShape choice in ChoiceShapes)
            {
                // The cast requires every choice shape to be an IInteractionLabeledDropDownShape.
                var cdropdown = ((IInteractionLabeledDropDownShape)choice).DropDown;

                //create an action which will show the correct or incorrect version of each menu
                //if the menu is correct, show the correct state at the end of review
                var showaction = new bwActShow(PlayerUtils.BuildPath(new[] { UniqueKey, SequenceDropDownInteraction<SequenceDropDownInteractionShapeModel>.GetReviewShapeID(cdropdown) }), eValueType.str);

                var choiceid = ChoiceIdFromShape(cdropdown);
                var choiceguid = ((ICollectionItem)cdropdown).UniqueKey;

                // The show action runs at the end of review only when the choice id path compares
                // equal, as a string, to the drop-down's live SelectedItemData.
                var ifthen = new bwActIfThen(new bwCondition(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("choices", choiceid), eValueType.str, PlayerUtils.BuildPath(UniqueKey, choiceguid, "SelectedItemData"), eValueType.Other)));
                ifthen.AddThenAction(showaction);

                reviewmodeshowcorrectincorrectactiongroup.AddAction(ifthen);

                //space the drop downs back out...they are less than half width when placed in the object.
                var spacing = (int)(cdropdown.Width / 2.0);

                // The review shape id comes from the same GetReviewShapeID call used in the show
                // action, so that action targets this shape. The spacing is half the drop-down
                // width, truncated; a width of 151 gives 75.
                SequenceInteractionBase.CreateDropDownReviewShape(service, slidebase.Slide, cdropdown, index++, stageobj as bwObjScrollArea, cdropdown.Text, SequenceDropDownInteraction<SequenceDropDownInteractionShapeModel>.GetReviewShapeID(cdropdown), spacing);
            }

            return stageobj;
        }

        protected override bool ChoicesHaveBuiltInReviewState => true;

        /// <summary>
        /// After the base writes the slide, every drop list found for this interaction gets a fresh
        /// bwObjectData. Its ItemList is one list shared by all of them, holding the first item of
        /// each drop list in choice order, while each drop list keeps its own TextData. With three
        /// drop-downs, each list then offers all three items.
        /// </summary>
        protected override void OnSlideBaseWrite(bwSlideBase slideBase)
        {
            base.OnSlideBaseWrite(slideBase);

            var df = new bwObjectData();
            df.ItemList = new List<bwListItemData>();

            var droplistsin = new List<bwObjDroplist>();

            foreach (IShape choice in ChoiceShapes.AsReadOnly())
            {
                var choicedropdown = ((IInteractionLabeledDropDownShape)choice).DropDown;
                // Choices without a matching bwObjDroplist on the slide are skipped, so later
                // positions count only the drop lists that were found.
                var bwobj = slideBase.FindObject(choicedropdown.UniqueKey);

                if (bwobj is bwObjDroplist droplist)
                {
                    droplist.ReviewWidth = (int)(choicedropdown.Width / 2.0);

                    // Takes item 0, so each drop list must have at least one item at this point.
                    df.ItemList.Add(droplist.Data.ItemList[0]);

                    droplistsin.Add(droplist);
                }
            }

            var pos = 0;

            foreach (bwObjDroplist droplistin in droplistsin)
            {
                //save textdata since this will get reset to the very large data list below.
                bwTextData textdata = droplistin.Data.TextData;

                // Each drop list gets its own bwObjectData that shares the item list, so each
                // keeps its own TextData.
                droplistin.Data = new bwObjectData();
                // The same list instance is assigned to every drop list, not a copy.
                droplistin.Data.ItemList = df.ItemList;
                droplistin.Data.TextData = textdata;
                // The ReviewIndex values follow the order in which the items were added to the
                // shared list.
                droplistin.ReviewIndex = pos++;
            }
        }

        /// <summary>
        /// Fills statementid from the choice and adds the choice's plain text as the statement; the
        /// choice must also be an ITextBoxBase for this to work. If the drop-down exists,
        /// dropareaid becomes its stage object id, and a pair response links the statement path to
        /// the drop-down's SelectedItemData. With no drop-down, no response is added and dropareaid
        /// keeps its incoming value.
        /// </summary>
        public override void PublishAddStatement(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice,
                                                ref string statementid, ref string dropareaid)
        {
            var cdropdown = (IInteractionLabeledDropDownShape)choice;

            //add statements and responses for drag and drop
            statementid = StatementIdFromShape(choice);

            var statement = choice as ITextBoxBase;

            //statement text.NOte that confusingly, the Statement and the Choice are identical (they are on the same object). 
            //But the Statement is used as the response to a Drag that goes into a Target and the Choice is used
            //as charactertics of the draggable thing.
            interactionobj.AddStatement(statementid, statement.PlainText);

            if (cdropdown.DropDown != null)
            {
                bwStageObject dropareaso = cdropdown.DropDown.GetStageObject(service, slide);

                if (dropareaso != null)
                {
                    dropareaid = dropareaso.Id;
                }

                interactionobj.ResponseDefinition.AddAction(
                                                            new bwActAddPairResponse(interactionobj.Id,
                                                                                     PlayerUtils.BuildPath("statements", statementid),
                                                                                     PlayerUtils.BuildPath(UniqueKey, ((ICollectionItem)cdropdown.DropDown).UniqueKey, "SelectedItemData"),
                                                                                     eValueType.str, eValueType.Other));
            }
        }

        public override void PublishAddChoice(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string choiceid, ref string dragitemid)
        {
            //add dragitem or target that matches the drop area.
            var cdropdown = (IInteractionLabeledDropDownShape)choice;

            // The returned stage object is not kept here; the choice id and choice text come from
            // the drop-down itself.
            cdropdown.DropDown.GetStageObject(service, slide);

            choiceid = ChoiceIdFromShape(cdropdown);

            interactionobj.AddChoice(choiceid, cdropdown.DropDown.PlainText);
        }

        /// <summary>
        /// Adds each choice's inner drop-down to the base list of review-mode shapes.
        /// </summary>
        protected override List<IShape> GetAdditionalShapesForReviewMode()
        {
            var shapes = base.GetAdditionalShapesForReviewMode();

            foreach (IShape choice in ChoiceShapes)
            {
                if (choice is IInteractionLabeledDropDownShape c)
                {
                    shapes.Add(c.DropDown);
                }
            }

            return shapes;
        }

        /// <summary>
        /// The path is the interaction key and the shape key joined by a dot, for example "a1.b2".
        /// </summary>
        protected override string GetPathForReviewMode(IShape shape)
        {
            return UniqueKey + "." + ((ICollectionItem)shape).UniqueKey;
        }

        protected override IFeature ScientistFeature => Features.ScientistMatchingInteractions;

        /// <summary>
        /// Builds the ElbeLia.Shapes counterpart of this interaction from the given XML and
        /// context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new ElbeLia.Shapes.Interactions.MatchingDropDownInteraction(xelement, context);
        }
    }
}
