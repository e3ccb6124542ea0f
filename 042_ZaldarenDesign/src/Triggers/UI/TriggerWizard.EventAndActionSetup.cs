/*
 * Lays out the trigger wizard's action and event rows for the chosen action and trigger event,
 * placing, showing and tab-ordering the designer's controls one row at a time. Every setup method
 * takes a running vertical cursor and a tab index by reference. Each places a label at
 * ControlsMargin and its input at ControlsLeft seven pixels higher, stretches the input to the
 * right margin, and moves the cursor to the input's bottom plus ControlsSpace, so calls must run
 * in the order the rows should appear. Action setups fill their rows and then call
 * AddEventObjectBlock, which dispatches on Data.OnStringEvent to event-specific rows; many
 * variants reuse one shared layout.
 */
namespace Zaldaren.Design.Triggers.UI
{
    using System;
    using System.Linq;

    using Zaldaren.DataModel;
    using Zaldaren.Enums;
    using Zaldaren.Design.Triggers;
    using Zaldaren.Drawing;
    using Zaldaren.Windows.Forms;
    using System.Windows.Forms;
    using Zaldaren.Design.Properties;
    public partial class TriggerWizard : BaseDialogForm
    {
        /// <summary>
        /// Adds the rows that depend on the trigger event in Data.OnStringEvent. The string checks
        /// are independent ifs, so an event can add more than one block: OnKeyPress adds its key
        /// row and then falls through to the event-object row. OnClicksOutSide and OnTimelineEvent
        /// return before the event-object row is placed.
        /// </summary>
        private void AddEventObjectBlock(ref int top, ref int tabIndex)
        {
            // Default caption; the OnStateChange, slider and dial setups below overwrite it with
            // their own text.
            labelEventObject.Text = Data.OnStringEvent == "OnVariableValueChange"
                                    ? Properties.Resources.AndVariableColon
                                    : Properties.Resources.AndObjectColon;

            // OnClicksOutSide shows only the shapes list and no event-object combo.
            if (Data.OnStringEvent == "OnClicksOutSide")
            {
                SetupUiForOnClicksOutSide(ref top, ref tabIndex); return;
            }

            // No return here, so the key row sits above the event-object row that follows.
            if (Data.OnStringEvent == "OnKeyPress")
            {
                SetupUiForOnKeyPress(ref top, ref tabIndex);
            }

            // The timeline event uses its own time and cue point row instead of an event-object
            // row.
            if(Data.OnStringEvent == "OnTimelineEvent")
            {                
                SetupUiForOnTimelineEvent(ref top, ref tabIndex);
                return;
            }

            // Shared event-object row, shown only when CanHasEventTarget is true; the
            // event-specific rows below are stacked beneath it.
            if (CanHasEventTarget)
            {
                labelEventObject.Location = new System.Drawing.Point(ControlsMargin, top);
                labelEventObject.Visible = true;
                labelEventObject.TabIndex = tabIndex++;

                comboBoxEventObject.Location = new System.Drawing.Point(ControlsLeft, top - 7);
                // Width fills from ControlsLeft to ControlsMargin short of the client's right
                // edge; every full-width input in this file uses the same formula.
                comboBoxEventObject.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
                comboBoxEventObject.Visible = true;
                comboBoxEventObject.TabIndex = tabIndex++;
                top = comboBoxEventObject.Bottom + ControlsSpace;
            }

            // The blocks from here run after the event-object row, so they lay out below the
            // chosen object.
            if (Data.OnStringEvent == "OnStateChange")
            {
                SetupUiForOnStateChange(ref top, ref tabIndex);
            }

            if (Data.OnStringEvent == "OnMouseHover")
            {
                SetupUiForOnMouseHover(ref top, ref tabIndex);
            }

            if (Data.OnStringEvent == "OnDrop")
            {
                SetupUiForOnDrop(ref top, ref tabIndex);
                return;
            }

            if (Data.OnStringEvent == "OnIntersect")
            {
                SetupUiForOnIntersect(ref top, ref tabIndex);
            }

            if (Data.OnStringEvent == "OnStopIntersect")
            {
                SetupUiForOnStopIntersect(ref top, ref tabIndex);
            }

            if (Data.OnStringEvent == "OnHover")
            {
                SetupUiForOnHover(ref top, ref tabIndex);
            }

            if (Data.OnStringEvent == "OnAnimationComplete")
            {
                SetupUiForOnAnimationComplete(ref top, ref tabIndex);
            }

            // Slider and dial share one layout and differ only in caption and in the condition
            // looked up for their event.
            if (Data.OnStringEvent == "OnSliderMoves")
            {
                SetupUiForDraggableControlEvent(ref top, ref tabIndex, Properties.Resources.AndSliderColon, SliderCondition);
            }

            if (Data.OnStringEvent == "OnDialTurns")
            {
                SetupUiForDraggableControlEvent(ref top, ref tabIndex, Properties.Resources.AndDialColon, DialCondition);
            }

        }

        /// <summary>
        /// Reloads the included objects, the shapes list and the are/are-not options, then lays out
        /// the shapes list followed by a row with the are/are-not combo and the states combo side
        /// by side.
        /// </summary>
        private void SetupUiForOnStateChange(ref int top, ref int tabIndex)
        {
            // The handler is detached so that refilling comboBoxEventObject does not run it; the
            // finally block reattaches it even if a load step throws.
            comboBoxEventObject.SelectedIndexChanged -= ComboBoxEventObjectSelectedIndexChanged;

            try
            {
                LoadIncludes(comboBoxEventObject);

                // Check marks are saved before LoadShapes refills the list and restored
                // afterwards, so the user's checked shapes survive the reload.
                SaveListBoxShapesCheckState();

                LoadShapes(checkedListBoxShapes);

                LoadListBoxShapesCheckState();

                LoadAreNot(comboBoxAreNot);

                labelEventObject.Text = Properties.Resources.AndOnColon;

                // Reuses the shapes-list layout; LabelListBoxText has no entry for OnStateChange,
                // so the list's label text is the empty string.
                SetupUiForOnClicksOutSide(ref top, ref tabIndex);

                // comboBoxAreNot keeps its designer width; the states combo is sized from it.
                comboBoxAreNot.Location = new System.Drawing.Point(ControlsLeft, top - 7);

                comboBoxAreNot.Visible = true;

                comboBoxAreNot.TabIndex = tabIndex++;

                comboBoxStates.Location = new System.Drawing.Point(comboBoxAreNot.Right + 5, top - 7);

                // Takes the remaining width after the are/are-not combo and the 5-pixel gap, so
                // both combos end at the right margin.
                comboBoxStates.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft - comboBoxAreNot.Width - 5;

                comboBoxStates.Visible = true;

                comboBoxStates.TabIndex = tabIndex++;

                top = comboBoxStates.Bottom + ControlsSpace;


            }
            finally
            {
                // Reattached in finally so the handler is never left detached after this method.
                comboBoxEventObject.SelectedIndexChanged +=
                ComboBoxEventObjectSelectedIndexChanged;
            }
        }

        /// <summary>
        /// Puts the restore-on-mouse-leave checkbox on its own full-width row, with no label.
        /// </summary>
        private void SetupUiForOnMouseHover(ref int top, ref int tabIndex)
        {
            checkBoxRestoreOnMouseLeave.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            checkBoxRestoreOnMouseLeave.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            checkBoxRestoreOnMouseLeave.Visible = true;
            checkBoxRestoreOnMouseLeave.TabIndex = tabIndex++;
            top = checkBoxRestoreOnMouseLeave.Bottom + ControlsSpace;
        }

        /// <summary>
        /// Places a label and the hot key input on one row for the key-press event.
        /// </summary>
        private void SetupUiForOnKeyPress(ref int top, ref int tabIndex)
        {
            labelKey.Location = new System.Drawing.Point(ControlsMargin, top);
            labelKey.Visible = true;
            labelKey.TabIndex = tabIndex++;

            hotKey.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            hotKey.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            hotKey.Visible = true;
            hotKey.TabIndex = tabIndex++;

            top = hotKey.Bottom + ControlsSpace;
        }

        /// <summary>
        /// Places the animation row, then fills it with the animations of the shape selected in the
        /// event-object combo.
        /// </summary>
        private void SetupUiForOnAnimationComplete(ref int top, ref int tabIndex)
        {
            labelAnimation.Location = new System.Drawing.Point(ControlsMargin, top);
            labelAnimation.Visible = true;
            labelAnimation.TabIndex = tabIndex++;

            comboBoxAnimations.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            comboBoxAnimations.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxAnimations.Visible = true;
            comboBoxAnimations.TabIndex = tabIndex++;
            top = comboBoxAnimations.Bottom + ControlsSpace;

            // The hard cast passes a null selection on as null but throws if the selected item is
            // not a TriggerWizardComboItem.
            LoadAnimationForShape(comboBoxAnimations, (TriggerWizardComboItem)comboBoxEventObject.SelectedItem);
        }

        /// <summary>
        /// Evaluated on each access, so it reflects the trigger's current conditions.
        /// </summary>
        private ITriggerConditionItem SliderCondition => GetDraggableControlCondition("OnSliderMoves");

        private ITriggerConditionItem DialCondition => GetDraggableControlCondition("OnDialTurns");

        /// <summary>
        /// Returns the trigger's only live condition when it can be edited inline for a slider or
        /// dial, otherwise null. All four tests must pass: the event matches, exactly one condition
        /// is not marked for deleting, its data type is VariableVariable or VariableValue, and its
        /// operator is in DraggableControlOperators. For example, two live conditions, or one with
        /// an unlisted operator, both give null.
        /// </summary>
        private ITriggerConditionItem GetDraggableControlCondition(string triggerEvent)
        {
            if (Trigger.Data.OnStringEvent == triggerEvent)
            {
                //only show the conditions if there is only 1 condition to display that we can support.
                if (Trigger.Conditions.Count(c => !c.MarkedForDeleting) == 1)
                {
                    var condition = Trigger.Conditions.First(c => !c.MarkedForDeleting);

                    //These are the only datatypes we support for a draggable control condition
                    if (condition.TriggerConditionDataType == TriggerConditionDataType.VariableVariable || condition.TriggerConditionDataType == TriggerConditionDataType.VariableValue)
                    {
                        if (!DraggableControlOperators.Contains(condition._Operator))
                        {
                            return null;
                        }
                        return condition;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Lays out the condition row for a slider or dial event and fills its operator and value
        /// combos from the supported condition, if any.
        /// </summary>
        private void SetupUiForDraggableControlEvent(ref int top, ref int tabIndex, string eventObjectLabel, ITriggerConditionItem condition)
        {
            labelEventObject.Text = eventObjectLabel;

            // The row shows only when ShowConditions is false and there is either no live
            // condition or a supported one. Example: one live condition whose operator is unlisted
            // makes condition null while Any is true, so showConditions is false.
            var showConditions = (!Trigger.Conditions.Any(c => !c.MarkedForDeleting) || condition != null) && ShowConditions == false; ;

            labelCondition.Location = new System.Drawing.Point(ControlsMargin, top);
            labelCondition.Visible = showConditions;
            // Tab indices are used up and positions set even when the row is hidden, so later rows
            // get the same tab numbers either way.
            labelCondition.TabIndex = tabIndex++;

            comboBoxConditions.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            comboBoxConditions.TabIndex = tabIndex++;
            comboBoxConditions.Visible = showConditions;

            comboBoxConditionValue.Location = new System.Drawing.Point(comboBoxConditions.Right + 5, top - 7);
            comboBoxConditionValue.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft - comboBoxConditions.Width - 5;
            comboBoxConditionValue.TabIndex = tabIndex++;
            comboBoxConditionValue.Visible = showConditions;

            //load current values, if any
            LoadDraggableControlOperators(comboBoxConditions, condition);
            LoadNumericVariables(comboBoxConditionValue, condition);
            // The cursor advances only for a visible row, so a hidden condition row takes no
            // vertical space.
            if (showConditions) {
                top = comboBoxConditions.Bottom + ControlsSpace;
            }
        }
        /// <summary>
        /// shows the ui when user chooses the OnTimelineEvent event
        /// </summary>
        private void SetupUiForOnTimelineEvent(ref int top, ref int tabIndex)
        {
            // Both combos are filled before layout, using the stored cue point and the current
            // slide.
            LoadTimelineOptions(comboBoxTime,Data.CuePoint, ProjectProvider.CurrentSlideBase);
            LoadCuePoints(comboBoxCuePoint, Data.CuePoint, ProjectProvider.CurrentSlideBase);
            comboBoxTime.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            comboBoxTime.Visible = true;
            comboBoxTime.TabIndex = tabIndex++;
            // The cue point combo and the time spinner are given the same slot right of
            // comboBoxTime; this method leaves their visibility unchanged.
            comboBoxCuePoint.Location = new System.Drawing.Point(comboBoxTime.Right + 5, top - 7);
            comboBoxCuePoint.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft - comboBoxTime.Width - 5;
            comboBoxCuePoint.TabIndex = tabIndex++;

            numericUpDownTime.Location = new System.Drawing.Point(comboBoxTime.Right + 5, top - 7);
            numericUpDownTime.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft - comboBoxTime.Width - 5;
            numericUpDownTime.Value = Data.Time.TotalSeconds;
            numericUpDownTime.TabIndex = tabIndex++;
            top = comboBoxTime.Bottom + ControlsSpace;
        }
        /// <summary>
        /// Cue points come from the slide of the seek target, or from the current slide when
        /// GetSlideBase returns null.
        /// </summary>
        private void SetupSeekTimelineCuePoints()
        {
            LoadCuePoints(comboBoxSeekCuePoint, Data.SeekTimelineData.CuePoint, trigger.GetSlideBase(Data.SeekTimelineData.Target) ?? ProjectProvider.CurrentSlideBase);
        }
        /// <summary>
        /// Lays out, from top to bottom, the seek time row, the seek object row and the event row,
        /// then the event-specific block.
        /// </summary>
        private void SetupUiForSeekTimeline(ref int top, ref int tabIndex)
        {
            // The flag stays true for the whole setup, including the nested AddEventObjectBlock
            // call, and is cleared only at the end.
            settingUpSeekTimelineUi = true;
            LoadTimelineOptions(comboBoxSeekTime, Data.SeekTimelineData.CuePoint, trigger.GetSlideBase(Data.SeekTimelineData.Target) ?? ProjectProvider.CurrentSlideBase);
            SetupSeekTimelineCuePoints();

            // BeginUpdate and EndUpdate stop the combo from repainting while it is refilled.
            comboBoxSeekObject.BeginUpdate();
            LoadSubSlides(comboBoxSeekObject, true, false);
            // Inserts the slide itself at index 1, right after the first item LoadSubSlides added;
            // Insert at 1 needs at least one item in the list.
            comboBoxSeekObject.Items.Insert(1, new TriggerWizardComboItem(Shapes.Slide.Guid, Shapes.Slide, Shapes.Slide.DisplayName));
            comboBoxSeekObject.EndUpdate();

            comboBoxSeekTime.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            comboBoxSeekTime.Visible = true;
            comboBoxSeekTime.TabIndex = tabIndex++;
            comboBoxSeekCuePoint.Location = new System.Drawing.Point(comboBoxSeekTime.Right + 5, top - 7);
            comboBoxSeekCuePoint.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft - comboBoxSeekTime.Width - 5;
            comboBoxSeekCuePoint.TabIndex = tabIndex++;

            numericUpDownSeekTime.Location = new System.Drawing.Point(comboBoxSeekTime.Right + 5, top - 7);
            numericUpDownSeekTime.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft - comboBoxSeekTime.Width - 5;
            numericUpDownSeekTime.Value = Data.SeekTimelineData.TimeSeconds;
            numericUpDownSeekTime.TabIndex = tabIndex++;
            top = comboBoxSeekTime.Bottom + ControlsSpace;

            labelSeekObject.Location = new System.Drawing.Point(ControlsMargin, top);
            labelSeekObject.Visible = true;
            labelSeekObject.TabIndex = tabIndex++;

            comboBoxSeekObject.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            comboBoxSeekObject.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxSeekObject.Visible = true;
            comboBoxSeekObject.TabIndex = tabIndex++;

            // Selects the first item whose Guid equals the stored seek target; items that are not
            // TriggerWizardComboItem become null and never match. If nothing matches,
            // FirstOrDefault gives the default tuple, so index 0 is selected. Example: target at
            // position 3 gives SelectedIndex 3.
            comboBoxSeekObject.SelectedIndex = comboBoxSeekObject.Items.OfType<object>().Select((item, index) => { return (item: item as TriggerWizardComboItem, index); })
                .FirstOrDefault(tuple => tuple.item?.Guid == Data.SeekTimelineData.Target).index;

            top = comboBoxSeekObject.Bottom + ControlsSpace;

            labelEvent.Location = new System.Drawing.Point(ControlsMargin, top);
            labelEvent.Visible = true;
            labelEvent.TabIndex = tabIndex++;

            comboBoxEvent.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            comboBoxEvent.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxEvent.Visible = true;
            comboBoxEvent.TabIndex = tabIndex++;

            top = comboBoxEvent.Bottom + ControlsSpace;

            // The event rows are stacked below the seek rows.
            AddEventObjectBlock(ref top, ref tabIndex);

            settingUpSeekTimelineUi = false;
        }

        private void SetupUiForOnHover(ref int top, ref int tabIndex)
        {
            SetupUiForOnClicksOutSide(ref top, ref tabIndex);
        }

        private void SetupUiForOnDrop(ref int top, ref int tabIndex)
        {
            SetupUiForOnClicksOutSide(ref top, ref tabIndex);
        }

        private void SetupUiForOnIntersect(ref int top, ref int tabIndex)
        {
            SetupUiForOnClicksOutSide(ref top, ref tabIndex);
        }

        private void SetupUiForOnStopIntersect(ref int top, ref int tabIndex)
        {
            SetupUiForOnClicksOutSide(ref top, ref tabIndex);
        }


        /// <summary>
        /// Caption for the shapes list, chosen by event; any event without an entry here, such as
        /// OnStateChange, gets the empty string.
        /// </summary>
        private string LabelListBoxText
        {
            get
            {
                if (Data.OnStringEvent == "OnDrop")
                {
                    return Properties.Resources.AndDroppedOnColon;
                }

                if (Data.OnStringEvent == "OnIntersect")
                {
                    return Properties.Resources.AndIntersectsWithColon;
                }

                if (Data.OnStringEvent == "OnStopIntersect")
                {
                    return Properties.Resources.AndWithColon;
                }

                if (Data.OnStringEvent == "OnHover")
                {
                    return Properties.Resources.AndHoverOverColon;
                }

                if (Data.OnStringEvent == "OnClicksOutSide")
                {
                    return Properties.Resources.AndClicksOutSideColon;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Shared shapes-list layout, reused by the OnStateChange, OnHover, OnDrop, OnIntersect and
        /// OnStopIntersect setups; only the label text changes with the event.
        /// </summary>
        private void SetupUiForOnClicksOutSide(ref int top, ref int tabIndex)
        {
            labelListBox.Location = new System.Drawing.Point(ControlsMargin, top);
            labelListBox.Visible = true;
            labelListBox.TabIndex = tabIndex++;
            labelListBox.Text = LabelListBoxText;

            //checkedListBoxShapes
            checkedListBoxShapes.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            checkedListBoxShapes.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            checkedListBoxShapes.Visible = true;
            checkedListBoxShapes.TabIndex = tabIndex++;
            top = checkedListBoxShapes.Bottom + ControlsSpace;
        }

        /// <summary>
        /// Show layer, hide layer, select timeline, jump to scene, the media actions, submit
        /// interaction and complete course all reuse the jump-to-slide layout.
        /// </summary>
        private void SetupUiForShowLayer(ref int top, ref int tabIndex)
        {
            SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        private void SetupUiForHideLayer(ref int top, ref int tabIndex)
        {
            SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        /// <summary>
        /// Like the jump-to-slide layout but without the action-object row; restart and exit course
        /// reuse it.
        /// </summary>
        protected void SetupUiForCloseWindow(ref int top, ref int tabIndex)
        {
            labelEvent.Location = new System.Drawing.Point(ControlsMargin, top);
            labelEvent.Visible = true;
            labelEvent.TabIndex = tabIndex++;

            comboBoxEvent.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            comboBoxEvent.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxEvent.Visible = true;
            comboBoxEvent.TabIndex = tabIndex++;

            top = comboBoxEvent.Bottom + ControlsSpace;

            AddEventObjectBlock(ref top, ref tabIndex);
        }

        /// <summary>
        /// Lays out the action-object row, then the event row, then the event-specific block, in
        /// that order.
        /// </summary>
        protected void SetupUiForJumpToSlide(ref int top, ref int tabIndex)
        {
            labelActionObject.Location = new System.Drawing.Point(ControlsMargin, top);
            labelActionObject.Visible = true;
            labelActionObject.TabIndex = tabIndex++;

            // The label was just placed at top, so labelActionObject.Top - 7 equals top - 7, the
            // same offset the other rows use.
            comboBoxActionObject.Location = new System.Drawing.Point(ControlsLeft, labelActionObject.Top - 7);
            comboBoxActionObject.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxActionObject.Visible = true;
            comboBoxActionObject.TabIndex = tabIndex++;

            top = comboBoxActionObject.Bottom + ControlsSpace;


            labelEvent.Location = new System.Drawing.Point(ControlsMargin, top);
            labelEvent.Visible = true;
            labelEvent.TabIndex = tabIndex++;

            comboBoxEvent.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            comboBoxEvent.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxEvent.Visible = true;
            comboBoxEvent.TabIndex = tabIndex++;

            top = comboBoxEvent.Bottom + ControlsSpace;

            AddEventObjectBlock(ref top, ref tabIndex);
        }

        protected void SetupUiForSelectTimeline(ref int top, ref int tabIndex)
        {
            SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        private void SetupUiForJumpToScene(ref int top, ref int tabIndex)
        {
            SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        /// <summary>
        /// The checkbox row comes first and sits above the jump-to-slide rows.
        /// </summary>
        private void SetupUiForLightBoxSlide(ref int top, ref int tabIndex)
        {
            SetupUiForCheckbox(ref top, ref tabIndex);

            // The text is set after the checkbox is placed; layout here does not depend on its
            // caption.
            checkBoxOption.Text = this.lightboxNavigationText;

            SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        /// <summary>
        /// A single checkbox row with no label and no width change.
        /// </summary>
        protected void SetupUiForCheckbox(ref int top, ref int tabIndex)
        {
            checkBoxOption.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            checkBoxOption.Visible = true;
            checkBoxOption.TabIndex = tabIndex++;

            top = checkBoxOption.Bottom + ControlsSpace;
        }


        /// <summary>
        /// Same layout as SetupUiForCheckbox, using the second checkbox.
        /// </summary>
        protected void SetupUiForCheckbox2(ref int top, ref int tabIndex)
        {
            checkBoxOption2.Location = new System.Drawing.Point(ControlsLeft, top - 7);
            checkBoxOption2.Visible = true;
            checkBoxOption2.TabIndex = tabIndex++;

            top = checkBoxOption2.Bottom + ControlsSpace;
        }

        //Media

        private void SetupUiForPlayMedia(ref int top, ref int tabIndex)
        {
            SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        private void SetupUiForPauseMedia(ref int top, ref int tabIndex)
        {
            SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        private void SetupUiForStopMedia(ref int top, ref int tabIndex)
        {
            SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        private void SetupUiForSubmitInteraction(ref int top, ref int tabIndex)
        {
            SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

       
        /// <summary>
        /// Restart course uses the close-window layout, with no action-object row.
        /// </summary>
        private void SetupUiForRestartCourse(ref int top, ref int tabIndex)
        {
            SetupUiForCloseWindow(ref top, ref tabIndex);
        }

       
        private void SetupUiForExitCourse(ref int top, ref int tabIndex)
        {
            SetupUiForCloseWindow(ref top, ref tabIndex);
        }

        private void SetupUiForCompleteCourse(ref int top, ref int tabIndex)
        {
            SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        /// <summary>
        /// Looks up the variable for Data.VariableGuid in the current project's variables on every
        /// access.
        /// </summary>
        private IVariable SelectedVariable
        {
            get
            {
                return ProjectFile.Current.Variables.Find(Data.VariableGuid);
            }
        }
    }
}
