/*
 * Turns a sequencing question into a column of drop-down choices. It sizes and stacks those
 * drop-downs in the editor, and it builds the player objects and scoring paths when the question
 * is published. Layout starts from PerformLayout, OnChildMoved or OnChoiceAdded and goes through
 * LayoutChoices. The layingoutchoices flag stops these calls from re-entering while the choices
 * are being moved. At publish time, AddChild gives each drop-list one item. OnSlideBaseWrite then
 * merges those items into one list that every drop-list shares. GetStageObject adds the review
 * shapes, and GetValidCondition and PublishAddResponseDefinition read each drop-down's
 * SelectedItemData.
 */
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Model.Text;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.AssetLibrary;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Exceptions;
using Zaldaren.Timeline.Model;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Timeline.Models;
using Zaldaren.Timeline.Model.Decks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design.DataModel.Data;
using Zaldaren.Model.Graphics;
using Zaldaren.Design.Commands.Data;
using Zaldaren.Design.Commands.DataModel;
using Zaldaren.Global;
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Text.CasperJs;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Shapes.Triggers;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Themes;
using Zaldaren.Design.TabOrder;
using Fluent;
using System.Windows.Forms;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public abstract class SequenceDropDownInteraction<TModel> : SequenceInteractionBase<TModel>,
        ISequenceDropDownInteractionShape where TModel : SequenceDropDownInteractionShapeModel,
        new()
    {
        /// <summary>
        /// Is true only while LayoutChoices runs. PerformLayout and OnChildMoved check it, so that
        /// moving choices during layout does not start another layout.
        /// </summary>
        private bool layingoutchoices;
        /// <summary>
        /// Smallest drop-down width. CheckDropDownSizes grows it to the widest text.
        /// </summary>
        private readonly float defaultwidth = 235;
        /// <summary>
        /// Smallest drop-down height. CheckDropDownSizes grows it to the tallest wrapped text.
        /// </summary>
        private readonly float defaultheight = 22;
        /// <summary>
        /// Upper limit for the shared drop-down height, however tall the wrapped text is.
        /// </summary>
        private readonly float maxitemheight = 48;

        protected SequenceDropDownInteraction(TModel model) : base(model)
        {

        }

        protected SequenceDropDownInteraction(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override ThemeColor DefaultForeColor
        {
            // The getter returns the fixed choice foreground color, and the setter passes its
            // value to the base.
            get { return ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor); }
            set { base.DefaultForeColor = value; }
        }

        public override InteractionType InteractionType
        {
            get { return InteractionType.SequenceDropDown; }
        }

        public override TabOrderSortingMode TabOrderChildSortingMode
        {
            get { return TabOrderSortingMode.Vertical; }
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // Adds 16 units of vertical scroll margin below the stacked drop-downs.
            AutoScrollMargin = new SizeF(0, 16);
        }

        protected override string DefaultName
        {
            get { return Properties.CaptureResources.Resources.DefaultNameSequenceDropDown; }
        }

        protected override string InteractionTypeId
        {
            get { return "Sequence Drop-down"; }
        }

        protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
        {
            // Editable is set before the caller's initializer runs, so that initializer can still
            // change it.
            Action<ComboBoxSequence> action = choice =>
            {
                choice.Editable = true;

				initializeAction?.Invoke(choice);

            };

            return ShapeFactory.Create<ComboBoxSequence>(Slide, action);
        }

	    public IComboBoxSequenceShape DropDown
	    {
		    get
		    {
			    // Returns the first drop-down child, or null if there are none. AddChild uses its
			    // text and format for the select-text image.
			    return Children.AsReadOnly().OfType<IComboBoxSequenceShape>().FirstOrDefault();
		    }
	    }

	    protected override void OnChoiceAdded(InteractionChoiceEventArgs e)
        {
            base.OnChoiceAdded(e);

	        // Only the first shape in the event is selected and passed to the layout.
	        var shape = (IShape)e.Choices[0];

	        shape.SelectOnly(ShapeSelectionReason.Added);

            LayoutChoices(shape);
        }

        protected override IMargins GetChoiceOuterMargins(IShape choice = null)
        {
            //BLQ-1559: Increase space to allow enough space for the spin button
            return new Margins(0,20,0,0);
        }

        public override void PerformLayout(RectangleF layoutRectangle)
        {
            base.PerformLayout(layoutRectangle);

            // Skipped during a resize, during undo or redo, and while choices are already being
            // laid out, so stored positions are not changed by a re-layout.
            if (!layingoutchoices && !StoryResizing && !UndoManager.IsUndoingOrRedoing)
            {
                LayoutChoices(null);
            }
        }

        protected override void OnChildMoved(ShapeMoveEventArgs e)
        {
            // Re-lays out the whole column through PerformLayout before the base handles the move.
            if (!layingoutchoices && !StoryResizing && !UndoManager.IsUndoingOrRedoing)
            { 
                //BLQ-5895: Because it's the default drag/drop behaviour, the horizontal locations can get messed up
                PerformLayout(Location);
            }

            base.OnChildMoved(e);
        }

        protected override void LayoutChoices(IShape movedShape)
        {
            // Does nothing while importing. The finally block clears the flag even if layout
            // throws.
            if (!Importing)
            {
                layingoutchoices = true;

                try
                {
                    LayoutDropDowns();
                }
                finally
                {
                    layingoutchoices = false;
                }
            }
        }

        private void LayoutDropDowns()
        {
            // Only the height of each shape and its place in sorted order affect where it goes.
            // The size itself comes from CheckDropDownSizes.
            float itemwidth = defaultwidth;
            float itemheight = defaultheight;
            
            float spacing = 10f;

            float offset = VirtualDisplayRectangle.Top;

            // Widths all the same for now
            CheckDropDownSizes();

            // Here for sorting purposes
            var shapes = ChoiceShapes;

            // Sorts the choices by vertical position, so the new stacking order follows where the
            // user dropped them.
            shapes.Sort(new VerticalChoiceComparer());

            // Each shape starts at the bottom of the previous one plus 10, beginning at the top of
            // the display area. For example, with top 0 and height 22, the shapes start at y = 0,
            // 32, 64 and so on. A shape the user placed keeps its position, but it still moves the
            // offset for the next one.
            foreach (var shape in shapes)
            {
                float targetwidth = itemwidth;
                float targetheight = shape.Height;
                var userLocation = shape.UserDefinedLocation;
                var userSize = shape.UserDefinedSize;

                targetwidth = shape.Width;

                if (!shape.UserDefinedLocation)
                {
                    // Update the actual shape location to where we want it
                    shape.Location = new RectangleF(Left, offset, targetwidth, targetheight);
                }

                // Puts back the flags saved before the Location assignment, so the assignment
                // leaves them unchanged.
                shape.UserDefinedLocation = userLocation;
                shape.UserDefinedSize = userSize;
                
                // Get ready for the next shape
                offset = shape.Bottom + spacing;
            }
        }

        /// <summary>
        /// Gives every drop-down one shared size. The width is the widest natural text width (at
        /// least 235) plus the drop-down's left and right margins plus 20, capped to fit inside the
        /// interaction. The height is the tallest text wrapped at that width plus 11, at least 22
        /// and at most 48. Each drop-down then moves left if its right edge would go past the
        /// interaction's right edge.
        /// </summary>
        private void CheckDropDownSizes()
        {
            float itemwidth = defaultwidth;
            float itemheight = defaultheight;
            float totalArrowSpace = 0;

            List<IScoringDataProvider> dds = Choices.ToList();

            using (var editor = new TextEditor())
            {
                IControlShape referenceDD = null;
                
                // One text editor is reused for every choice. The scale is set after each load, so
                // the measurements match the document scale.
                foreach (IControlShape dd in(dds))
                {
                    editor.LoadRtfOrState(dd.Text, null, null);
                    editor.Control.Document.Scale = DocumentScaleFactor;
                    int naturalWidth = editor.Control.GetNaturalWidth(0);

                    if (naturalWidth > itemwidth)
                    {
                        itemwidth = naturalWidth;
                    }

                    // Ends as the last choice. Its margins stand in for all drop-downs when the
                    // total width is computed.
                    referenceDD = dd;
                }

                // With no choices, totalArrowSpace stays 0, and the later loops have nothing to
                // resize.
                if (referenceDD != null)
                {
                    //Take Drop-down margins into account
                    totalArrowSpace = itemwidth + referenceDD.Margins.Left + referenceDD.Margins.Right + 20; //Use max label size and margin to calculate total width required

                    var containmargin = GetChoiceOuterMargins(referenceDD);


                    // Example: text 300 wide with margins 5 and 5 gives 330. If the interaction is
                    // 300 wide and its outer margins add up to 20, the width is cut to 280.
                    if (totalArrowSpace > Width - containmargin.Left - containmargin.Right)
                    {
                        totalArrowSpace = Width - containmargin.Left - containmargin.Right;
                    }
                }
                

                foreach (IShape dd in(dds))
                {
                    editor.LoadRtfOrState(dd.Text, null, null);
                    editor.Control.Document.Scale = DocumentScaleFactor;
                    // Wraps at the final shared width, so a width that was capped gives taller
                    // text.
                    float naturalHeight = editor.Control.GetNaturalHeight((int)totalArrowSpace) + 11 ;

                    if (naturalHeight > itemheight)
                        itemheight = naturalHeight;
                }
            }

            if (itemheight > maxitemheight)
            {
                itemheight = maxitemheight;
            }

            foreach (IShape dd in (dds))
            {
                var location = dd.Location.Location;

                if (location.X + totalArrowSpace > Right)
                {
                    location.X = Right - totalArrowSpace;
                }

                dd.Location = new RectangleF(location, new SizeF(totalArrowSpace, itemheight)); 
            }
        }

        

        protected override global::Zaldaren.Bridgewater.Player.Conditions.bwCondition GetValidCondition(ITrigger itrigger)
        {
            // Produces a condition that is true only when every drop-down child's SelectedItemData
            // is non-empty. That means every drop-down has a selection. Choices that are not
            // drop-downs are skipped.
            var and = new bwAnd();
            foreach (var choice in this.ChoiceShapes.AsReadOnly())
            {
                var childShape = choice as IComboBoxSequenceShape;
                if (childShape == null) continue;
                string relativekey = PlayerUtils.BuildPath(new string[]
                {
                    itrigger.GetRelativeKey(this, childShape),
                    childShape.UniqueKey,
                    "SelectedItemData",
                });
                and.AddCompare(eCompareOp.noteq, relativekey, eValueType.Expression, "", eValueType.str);
            }
            return new bwCondition(and); 
        }

        public override bwStageObject GetStageObject(Zaldaren.Player.IPlayerService service, bwSlideBase slidebase)
        {
            var stageObj = base.GetStageObject(service, slidebase);

            // BLQ-6120
            var shuffleGroup = GetShuffleGroup(stageObj);

            // Turns off shuffling for the published group. Resume copies Shuffle, so it is turned
            // off too.
            if (shuffleGroup != null)
            {
                shuffleGroup.Shuffle = false;
                shuffleGroup.Resume = shuffleGroup.Shuffle;
            }

            if (!IsSurvey)
            {
                // For a graded question, each choice gets a review shape. The review-mode
                // show-correct/incorrect action group gets a matching show action. Both use the
                // path built from GetReviewShapeID, so the action targets that shape. Review
                // shapes are half the choice width and are indexed 0, 1, 2 in choice order.
                bwActionGroup showCorrectIncorrectActions = TriggerPublish.FindActionGroup(slidebase, this.ReviewModeShowCorrectIncorrectActGroup, true);
                int i = 0;
                foreach (var choice in this.ChoiceShapes)
                {
                    bwActShow show = new bwActShow(PlayerUtils.BuildPath(new string[]
                    {
                        this.UniqueKey, GetReviewShapeID(choice)
                    }), eValueType.str); 
                    var textbox = (ITextBoxBase)choice;
                    int halfWidth = (int)(choice.Width / 2f);

                    CreateDropDownReviewShape(service, textbox, i++, stageObj as bwObjScrollArea, textbox.Text, GetReviewShapeID(choice), halfWidth);
                    showCorrectIncorrectActions.AddAction(show);
                }
            }
            
            return stageObj;
        }

        protected override void OnSlideBaseWrite(bwSlideBase slideBase)
        {
            base.OnSlideBaseWrite(slideBase);

            // Needs each published drop-list to already hold at least one item, such as the one
            // AddChild puts there. Only item 0 of each is collected. Example: drop-downs A, B and
            // C each contribute one item, so all three end up listing the same three items.
            bwObjectData masterdata = new bwObjectData();
            masterdata.ItemList = new List<bwListItemData>();
            List<bwObjDroplist> cbs = new List<bwObjDroplist>();

            foreach (var childchoice in((ISequenceInteractionBaseShape)this).ChoiceShapes.AsReadOnly())
            {
                var cb = slideBase.FindObject(childchoice.UniqueKey) as bwObjDroplist;
                if (cb == null)
                {
                    continue;
                }

                // Sets the review width to half the choice width, the same width GetStageObject
                // gives the review shapes.
                cb.ReviewWidth = (int)(childchoice.Width / 2f);
                masterdata.ItemList.Add(cb.Data.ItemList[0]);
                cbs.Add(cb);
            }
            int reviewIndex = 0;

            foreach (var cb in (cbs))
            {
                // Keeps this drop-list's own text data across the data replacement.
                var tdata = cb.Data.TextData;
                // All drop-downs share the masterdata item list, so a change to one item list
                // changes the list for all of them.
                cb.Data = new bwObjectData();
                cb.Data.ItemList = masterdata.ItemList;
                cb.Data.TextData = tdata;
                // Review indexes follow the order in which drop-lists were found on the slide.
                // Choices with no drop-list there are skipped and take no index.
                cb.ReviewIndex = reviewIndex++;
            }

        }

        public static string GetReviewShapeID(IShape s)
        {
            // Both the review shape and its show action in GetStageObject use this ID, so they
            // stay matched.
            return s.UniqueKey + "_ReviewShape";
        }

        public override void PublishAddResponseDefinition(string relativeShapeId, string choiceId, bwInteraction interaction)
        {
            // Records a response that pairs the statement with the selected item data of the
            // drop-down at relativeShapeId, found under this interaction's key.
            bwActAddPairResponse resp = new bwActAddPairResponse(interaction.Id,
                        "statements." + choiceId, Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new string[]
                {
                    UniqueKey, relativeShapeId, "SelectedItemData",
                }), eValueType.str, eValueType.Expression);
            interaction.ResponseDefinition.AddAction(resp);
        }

        public override void AddChild(Zaldaren.Player.IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
        {
            base.AddChild(service, slideObj, stageObj);

            bwObjDroplist dl = stageObj as bwObjDroplist;
            if (dl != null)
            {
                // Swaps the drop-list's data for a single item. The item carries the list's
                // current text and the value "choices." plus the choice ID, and the list gets
                // fresh empty text data. OnSlideBaseWrite later merges these single items into the
                // shared list.
                bwObjectData data = new bwObjectData();
                data.ItemList = new List<bwListItemData>();
                bwListItemData lid = new bwListItemData();
                lid.TextData = dl.Data.TextData;
                lid.ItemData = "choices." + this.ChoiceIdFromId(stageObj.Id);
                data.ItemList.Add(lid);
                bwTextData tdata = service.Factory.CreateTextData();
                dl.Data = data;
                dl.Data.TextData = tdata;

				//BLQ-5215: This custom EMF creation logic is the same as the TextBox data text creation
				InteractionBase<TModel>.SetSelectTextEmf(service, DropDown as ITextBaseFormat, DropDown.Slide.Size, dl, DropDown.Text, DropDown.RightToLeft);
            }
        }
    }
}
