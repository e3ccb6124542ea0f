/*
 * Builds a matching question whose choices are labeled drop-downs: each choice pairs a text label
 * (the statement) with an editable combo box (the answer it must match). At design time, adding,
 * moving or resizing runs LayoutChoices, which first gives every combo one shared width and height
 * and then lets the base class place them. While that runs, the layingoutchoices flag stops
 * child-move events from starting another layout. At publish time, PublishAddChoice and
 * PublishAddStatement register each combo's text and a pair response on its SelectedItemData.
 * OnSlideBaseWrite then gives each published droplist the pooled item list, and GetStageObject
 * adds review actions and shapes for drop-downs whose selection differs from their choice.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Quizzing;
using ElbeLia.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.TabOrder;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Interactions
{
    [Serializable]
    public sealed class MatchingDropDownInteraction : MatchingInteractionBase, IMatchingDropDownInteractionShape
    {
        public const string LocalName = "matchDropDownIntr";
        /// <summary>
        /// Set only while LayoutChoices runs; OnChildMoved reads it so that moves made by the
        /// layout itself do not trigger another PerformLayout.
        /// </summary>
        private bool layingoutchoices;

        protected override XName XName
        {
            get { return LocalName; }
        }

        #region Layout

        /// <summary>
        /// Lower bound for the shared combo width computed in CheckDropDownSizes.
        /// </summary>
        private readonly float mincombowidth = LabeledDropDown.MinComboWidth;
        /// <summary>
        /// Upper bound for the shared drop-down height; GetTallestDropDown caps its result here, so
        /// natural heights of 30 and 60 yield 48.
        /// </summary>
        private float maxcomboheight = 48f;

        #endregion

        public MatchingDropDownInteraction()
        {
        }

        /// <summary>
        /// A constructor that allows filtering on what properties are copied and whether
        /// we are updating the creation and modified dates.
        /// </summary>
        public MatchingDropDownInteraction(MatchingDropDownInteraction other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public MatchingDropDownInteraction(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        private MatchingDropDownInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override InteractionType InteractionType
        {
            get { return InteractionType.MatchingDropDown; }
        }

        protected override string DefaultName
        {
            get { return CaptureResources.Resources.DefaultNameMatchingDropDown; }
        }

        protected override string InteractionTypeId
        {
            get { return "Matching Drop-down"; }
        }

        /// <summary>
        /// Creates each new choice as an InteractionLabeledDropDown inside ChoiceContainer, with a
        /// 20-unit right margin and an editable combo; the caller's initializeAction runs last, so
        /// it can override these defaults.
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

        protected override void OnChoiceAdded(InteractionChoiceEventArgs e)
        {
            base.OnChoiceAdded(e);

            // Only the first of the added choices is selected and passed to LayoutChoices as the
            // moved shape.
            var choice = e.Choices[0] as IShape;
            choice.SelectOnly(ShapeSelectionReason.Added);

            LayoutChoices(choice);
        }

        protected override void FormatChoice(IShape choice)
        {
            base.FormatChoice(choice);

            // The inner drop-down is formatted as well, so the combo takes the same formatting as
            // the label; shapes without a drop-down get only the base formatting.
            var choiceDropDown = choice as IInteractionLabeledDropDownShape;
            if (choiceDropDown != null)
                base.FormatChoice(choiceDropDown.DropDown);
        }

        protected override bool IsCompatibleChoiceType(IShape s)
        {
            var isCompatible = base.IsCompatibleChoiceType(s);

            // Widens the base check so that a bare matching combo box is also accepted as part of
            // a choice.
            if (isCompatible == false && s is IComboBoxMatchingShape)
                isCompatible = true;

            return isCompatible;
        }

        protected override void OnCompatibleChoiceShapeAddedToSlide(IShape s)
        {
            if (s is IComboBoxMatchingShape)
            {
                // We need to associate the choice drop down, choice label with the drop down interaction and nothing else
                var newparent = Shapes.GetShape(s.SerializedParentGuid);
                // If no shape on the slide has the saved parent GUID, the combo is left as it is
                // and no layout runs.
                if (newparent != null)
                {
                    s.Parent = newparent;
                    PerformLayout(Location);
                }
            }
            else
                base.OnCompatibleChoiceShapeAddedToSlide(s);
        }

        public override TabOrderSortingMode TabOrderChildSortingMode
        {
            get { return TabOrderSortingMode.DefaultSort; } // force combos to layout vertically     
        }

        public override void PerformLayout(RectangleF layoutRectangle)
        {
            base.PerformLayout(layoutRectangle);
            // Passes no moved shape, so choices are sized and placed after the base layout has
            // run.
            LayoutChoices(null);
        }

        protected override void OnChildMoved(ShapeMoveEventArgs e)
        {
            // Skipped while LayoutChoices is running; otherwise each child it repositions would
            // start a new full layout from inside the current one.
            if (!layingoutchoices)
                PerformLayout(Location);
            base.OnChildMoved(e);
        }

        protected override void LayoutChoices(IShape movedShape)
        {
            // Layout is suppressed during story resizing, undo/redo, import and paste, so these
            // operations do not have choices resized or moved under them.
            if (!StoryResizing && !UndoManager.IsUndoingOrRedoing && !Importing && !Pasting)
            {
                layingoutchoices = true;
                try
                {
                    // Sizes are set first so that the base layout places the choices using their
                    // final combo width and height.
                    CheckDropDownSizes();
                    base.LayoutChoices(movedShape);
                }
                finally
                {
                    // Reset in finally so that an exception during layout does not leave later
                    // child moves ignored.
                    layingoutchoices = false;
                }
            }
        }

        protected override void OnSlideResized()
        {
            base.OnSlideResized();
            // Each choice is cast directly, so every choice shape must be a labeled drop-down
            // here.
            foreach (var item in ChoiceShapes.AsReadOnly())
            {
                ((ILabeledDropDownShape)item).CenterCombo(true);
            }
        }

        private void CheckDropDownSizes()
        {
            // Combos may take at most 60% of the interaction width, so a Width of 300 gives 180;
            // the tallest natural height is measured at that width.
            float maxwidth = Width * 0.6f;
            float maxDropDownHeight = GetTallestDropDown(maxwidth);
            // Starts from the minimum and grows to the widest natural width of any combo, each
            // measured at the shared height.
            float maxcombowidth = mincombowidth;

            var items = Choices.ToArray();
            foreach (var ichoice in items)
            {
                var labeledDropDown = ichoice as ILabeledDropDownShape;
                if (labeledDropDown?.DropDown != null)
                {
                    var width = labeledDropDown.DropDown.GetNaturalWidth(maxDropDownHeight);
                    if (width > maxcombowidth)
                        maxcombowidth = width;
                }
            }

            // Clamp example: Width 300 gives maxwidth 180, and natural widths 90 and 220 give 220,
            // which is cut to 180. If maxwidth itself is below the minimum, the first branch
            // applies and the width becomes maxwidth.
            if (maxcombowidth > maxwidth)
                maxcombowidth = maxwidth;
            else if (maxcombowidth < mincombowidth)
                maxcombowidth = mincombowidth;

            // Every labeled drop-down then gets the same width and height, so the combos line up.
            foreach (var ichoice in items)
            {
                var labeledDropDown = ichoice as ILabeledDropDownShape;
                if (labeledDropDown != null)
                {
                    labeledDropDown.DropDownWidth = maxcombowidth;
                    labeledDropDown.DropDownHeight = maxDropDownHeight;
                }
            }
        }

        private float GetTallestDropDown(float width)
        {
            // Returns 0 when no choice is a labeled drop-down.
            float maxheight = 0;
            var items = Choices.ToArray();
            foreach (var ichoice in items)
            {
                var labeledDropDown = ichoice as ILabeledDropDownShape;
                if (labeledDropDown != null)
                {
                    var height = labeledDropDown.GetNaturalHeight(width);
                    if (height > maxheight)
                        maxheight = height;
                }
            }
            if (maxheight > maxcomboheight)
                maxheight = maxcomboheight;
            return maxheight;
        }

        #region Publish

        /// <summary>
        /// Extends the base stage object for review: shuffling of the interaction's group is turned
        /// off, then each choice gets a conditional show action and a review shape.
        /// </summary>
        public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slidebase)
        {
            var interactionObject = base.GetStageObject(service, slidebase);

            // stop shuffling
            var actgroupobjects = GetShuffleGroup(interactionObject);
            if (actgroupobjects != null)
            {
                actgroupobjects.Shuffle = false;
                // Resume copies Shuffle, so both end up false.
                actgroupobjects.Resume = actgroupobjects.Shuffle;
            }

            // Review actions go into the action group that shows correct and incorrect state in
            // review mode.
            var rcactiongroup = TriggerPublish.FindActionGroup(slidebase, ReviewModeShowCorrectIncorrectActGroup, true);
            var index = 0;
            foreach (var choice in ChoiceShapes)
            {
                // Direct casts require every choice to be a labeled drop-down whose DropDown is a
                // matching combo box.
                var l = (IInteractionLabeledDropDownShape)choice;
                var shape = l.DropDown as IComboBoxMatchingShape;

                // show the index of the choice on the droplist
                var showact = new bwActShow(PlayerUtils.BuildPath(UniqueKey, SequenceDropDownInteraction.GetReviewShapeID(shape)), eValueType.str);

                var choiceid = ChoiceIdFromShape(l);
                var guid = shape.UniqueKey;

                // Shows the review shape only when the drop-down's SelectedItemData differs from
                // the value stored under this choice's id, the drop-down text that
                // PublishAddChoice registered.
                var selindex = new bwActIfThen(
                    new bwCondition(new bwCompare(
                        eCompareOp.noteq,
                        PlayerUtils.BuildPath("choices", choiceid), eValueType.str,
                        PlayerUtils.BuildPath(UniqueKey, guid, "SelectedItemData"), eValueType.var)));
                selindex.AddThenAction(showact);
                rcactiongroup.AddAction(selindex);

                // Half the combo width, the same value OnSlideBaseWrite gives each droplist as
                // ReviewWidth.
                var yoffset = (int)(shape.Width / 2);
                // index increases once per choice, so review shapes are numbered 0, 1, 2 in
                // ChoiceShapes order.
                SequenceInteractionBase.CreateDropDownReviewShape(service, slidebase.Slide, (ITextBoxBase)shape, index++, interactionObject as bwObjScrollArea, shape.Text, SequenceDropDownInteraction.GetReviewShapeID(shape), yoffset);
            }

            return interactionObject;
        }

        protected override bool ChoicesHaveBuiltInReviewState
        { get { return true; } }

        protected override void OnSlideBaseWrite(bwSlideBase slideBase)
        {
            base.OnSlideBaseWrite(slideBase);

            // Pools the first list item of every published droplist into one list.
            var data = new bwObjectData() { ItemList = new List<bwListItemData>() };

            var droplists = new List<bwObjDroplist>();
            foreach (var choice in ChoiceShapes.AsReadOnly())
            {
                var l = (IInteractionLabeledDropDownShape)choice;
                var shape = l.DropDown as IComboBoxMatchingShape;
                // Choices whose droplist is not found in the slide base are skipped and get
                // neither a pooled item nor a review index.
                var dropdown = slideBase.FindObject(shape.UniqueKey) as bwObjDroplist;
                if (dropdown != null)
                {
                    dropdown.ReviewWidth = (int)(shape.Width / 2);

                    data.ItemList.Add(dropdown.Data.ItemList[0]);
                    droplists.Add(dropdown);
                }
            }

            var i = 0;
            // Each droplist gets new data built on the pooled items while keeping its own
            // TextData, so each combo offers all choices. With first items A, B and C, all three
            // combos list A, B, C and get ReviewIndex 0, 1 and 2.
            foreach (var item in droplists)
            {
                var tdata = item.Data.TextData;
                item.Data = new bwObjectData() { ItemList = data.ItemList };
                item.Data.TextData = tdata;
                item.ReviewIndex = i++;
            }
        }

        /// <summary>
        /// The choice's label text becomes the statement; the drop-down, when present, supplies the
        /// drop area id and a pair response that links the statement to its SelectedItemData.
        /// </summary>
        public override void PublishAddStatement(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string statementid, ref string dropareaid)
        {
            var dropareashape = (IInteractionLabeledDropDownShape)choice;
            statementid = StatementIdFromShape(choice);
            var sdp = choice as ITextBoxBase;
            interactionobj.AddStatement(statementid, sdp.PlainText);

            // The physical drop down choice may or may not be part of the drop area
            if (dropareashape.DropDown != null)
            {
                var dropshape = dropareashape.DropDown.GetStageObject(service, slide);
                // dropareaid keeps its incoming value when no stage object is returned.
                if (dropshape != null)
                    dropareaid = dropshape.Id;
                interactionobj.ResponseDefinition.AddAction(new bwActAddPairResponse(interactionobj.Id,
                    PlayerUtils.BuildPath("statements", statementid), 
                    PlayerUtils.BuildPath(UniqueKey, dropareashape.DropDown.UniqueKey, "SelectedItemData"), eValueType.str, eValueType.var));
            }
        }

        /// <summary>
        /// Registers the drop-down's text as the choice; dragitemid is left unchanged.
        /// </summary>
        public override void PublishAddChoice(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string choiceid, ref string dragitemid)
        {
            var dropareashape = (IInteractionLabeledDropDownShape)choice;
            // ignore stage object, we want the droplist not atextbox
            dropareashape.DropDown.GetStageObject(service, slide);

            // This is the same choice id that GetStageObject compares against in review mode.
            choiceid = ChoiceIdFromShape(dropareashape);

            // add text for the choice
            interactionobj.AddChoice(choiceid, ((ITextBoxBase)dropareashape.DropDown).PlainText);
        }

        /// <summary>
        /// Adds each choice's inner drop-down to the review-mode shape list, so the drop-downs take
        /// part in review mode too.
        /// </summary>
        protected override List<IShape> GetAdditionalShapesForReviewMode()
        {
            var list = base.GetAdditionalShapesForReviewMode();
            foreach (var c in ChoiceShapes)
            {
                var combo = c as IInteractionLabeledDropDownShape;
                if (combo != null)
                    list.Add(combo.DropDown);
            }

            return list;
        }

        protected override string GetPathForReviewMode(IShape shape)
        {
            // The path is the interaction's key and the shape's key joined by a dot.
            return UniqueKey + "." + shape.UniqueKey;
        }

        #endregion
    }
}
