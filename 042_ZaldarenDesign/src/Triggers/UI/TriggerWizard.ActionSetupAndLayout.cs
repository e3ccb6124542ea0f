/*
 * Lays out the trigger wizard dialog for whichever action is selected, and loads and reacts to its
 * action, event and state combos. UpdateUiLayout hides every top-level control except the bottom
 * panel, places the action row, picks a per-action setup method from Data.Action, appends the
 * conditions block and then resizes the dialog to the final height. Every layout method takes two
 * ref values: top, the y position of the next row, and tabIndex, the next tab order number.
 * Because of this, the order of the calls decides both the vertical stacking and the tab order.
 * Loading runs inside a BeginLoadData/EndLoadData counter, so the selection handlers ignore
 * changes made by code, and DataChange then runs the layout once the counter is back to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.DataModel;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Globalization;
using Zaldaren.Enums;
using Zaldaren.Design.Triggers.UI;
namespace Zaldaren.Design.Triggers.UI
{
    public partial class TriggerWizard : BaseDialogForm
    {
        #region AdjustVariable
        /// <summary>
        /// Builds up to four rows: the variable row, with the combo and the New button on one line;
        /// an operator row shown only when a variable is selected; a value row where several
        /// right-hand editors share one spot and their visibility picks which one shows; and the
        /// event row. AddEventObjectBlock then continues from the resulting top and tabIndex. Each
        /// input control is placed 7 pixels above its label's top.
        /// </summary>
        private void SetupUiForAdjustVariable(ref int top, ref int tabIndex)
        {


            labelActionObject.Location = new Point(ControlsMargin, top);
            labelActionObject.Visible = true;
            labelActionObject.TabIndex = tabIndex++;
            // The New button is placed first because the combo's width below is worked out from
            // the button's Left.
            ButtonNewVariable.Location = new Point(ClientRectangle.Width - ControlsMargin - ButtonNewVariable.Width, top - 7);
            comboBoxActionObject.Location = new Point(ControlsLeft, labelActionObject.Top - 7);
            // Fills the space between ControlsLeft and the button, leaving a 5 pixel gap. For
            // example, a client width of 400, a margin of 10, a button width of 30 and
            // ControlsLeft of 115 put the button at Left 360 and give the combo a width of 360 - 5
            // - 115 = 240.
            comboBoxActionObject.Width = ButtonNewVariable.Left - 5 - ControlsLeft;
            comboBoxActionObject.Visible = true;
            comboBoxActionObject.TabIndex = tabIndex++;
            ButtonNewVariable.Visible = true;
            ButtonNewVariable.TabIndex = tabIndex++;

            top = comboBoxActionObject.Bottom + ControlsSpace;
            labelOperator.Location = new Point(ControlsMargin, top);
            // The operator label and combo take tab indices even when they are hidden, so the
            // numbering of later controls stays the same whether or not a variable is selected.
            labelOperator.Visible = !(SelectedVariable == null);
            labelOperator.TabIndex = tabIndex++;
            comboBoxOperators.Location = new Point(ControlsLeft, labelOperator.Top - 7);
            comboBoxOperators.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxOperators.TabIndex = tabIndex++;
            comboBoxOperators.Visible = SelectedVariable != null;

            // Without a selected variable, top does not move, so the event row takes the y
            // position the operator row would have used.
            if (SelectedVariable != null)
                top = comboBoxOperators.Bottom + ControlsSpace;

            if (SelectedVariable != null)
            {
                labelVarvalue.Location = new Point(ControlsMargin, top);
                // For NOTAssignment, the value label, ValueOrVariableCombo and comboBoxVariable1
                // are hidden, and top is not advanced at the end of this block.
                labelVarvalue.Visible = !(Data.VariableOperator == Operators.NOTAssignment);
                labelVarvalue.TabIndex = tabIndex++;

                ValueOrVariableCombo.Location = new Point(ControlsLeft, labelVarvalue.Top - 7);
                // Gives two equal halves of the input area, each 5 pixels short. With a client
                // width of 400, a margin of 10 and ControlsLeft of 115, this is (275 / 2) - 5 =
                // 137 - 5 = 132 in integer arithmetic.
                var singlecontrolwidth = ((ClientRectangle.Width - ControlsMargin - ControlsLeft) / 2) - 5;
                ValueOrVariableCombo.Width = singlecontrolwidth;
                ValueOrVariableCombo.TabIndex = tabIndex++;
                ValueOrVariableCombo.Visible = !(Data.VariableOperator == Operators.NOTAssignment);

                comboboxVariable1.Width = singlecontrolwidth;
                // comboBoxVariable1, spinButtonTime, comboBoxVarTrueFalse and textBoxEx all get
                // the same location and width on the right half, so only their Visible flags
                // decide which one the user sees.
                comboboxVariable1.Location = new Point(ClientRectangle.Right - singlecontrolwidth - ControlsMargin, labelVarvalue.Top - 7);
                comboboxVariable1.TabIndex = tabIndex++;
                comboboxVariable1.Visible = ComboBoxVariable1Visible() && !(Data.VariableOperator == Operators.NOTAssignment);

                spinButtonTime.Width = singlecontrolwidth;
                spinButtonTime.Location = new Point(ClientRectangle.Right - singlecontrolwidth - ControlsMargin, labelVarvalue.Top - 7);
                spinButtonTime.TabIndex = tabIndex++;
                spinButtonTime.Visible = GetSpinButtonVisible;

                comboBoxVarTrueFalse.Width = singlecontrolwidth;
                comboBoxVarTrueFalse.Location = new Point(ClientRectangle.Right - singlecontrolwidth - ControlsMargin, labelVarvalue.Top - 7);
                comboBoxVarTrueFalse.TabIndex = tabIndex++;
                comboBoxVarTrueFalse.Visible = GetVariableBoolComboVisible;
                // The true/false combo is reloaded from Data.BoolValue on every layout pass, not
                // just when the variable changes.
                LoadTrueFalse(Data.BoolValue);

                // panelRandom is placed from ValueOrVariableCombo's bounds, unlike the other
                // right-hand editors, which are placed from the right edge.
                panelRandom.Location = ValueOrVariableCombo.Bounds.TopRight();
                panelRandom.TabIndex = tabIndex++;
                panelRandom.Visible = GetRandomPanelVisible;

                textBoxEx.Width = singlecontrolwidth;
                textBoxEx.Location = new Point(ClientRectangle.Right - singlecontrolwidth - ControlsMargin, labelVarvalue.Top - 7);
                textBoxEx.TabIndex = tabIndex++;
                // The text box is the fallback editor, shown only when no other right-hand editor
                // is. It reads the Visible values set just above for the true/false combo and the
                // random panel, so those must be assigned before this line.
                textBoxEx.Visible = !ComboBoxVariable1Visible() && !GetSpinButtonVisible && !comboBoxVarTrueFalse.Visible && !panelRandom.Visible;

                if (Data.VariableOperator != Operators.NOTAssignment)
                    top = ValueOrVariableCombo.Bottom + ControlsSpace;
            }

            labelEvent.Location = new Point(ControlsMargin, top);
            labelEvent.Visible = true;
            labelEvent.TabIndex = tabIndex++;
            // Uses the same 7 pixel upward offset against top as the other combos use against
            // their labels.
            comboBoxEvent.Location = new Point(ControlsLeft, top - 7);
            comboBoxEvent.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxEvent.Visible = true;
            comboBoxEvent.TabIndex = tabIndex++;
            top = comboBoxEvent.Bottom + ControlsSpace;

            // The event-object controls follow directly below the event row, using the advanced
            // top and tabIndex.
            AddEventObjectBlock(ref top, ref tabIndex);
        }
        #endregion
        #region Jump to url
        /// <summary>
        /// The three buttons are placed from right to left: buttonWindow touches the right margin,
        /// and each next button sits 5 pixels to its left. The text box then fills the space from
        /// ControlsLeft up to ButtonOpen. All of them share labelEvent's row.
        /// </summary>
        private void SetupUiForJumpToFileUrl(ref int top, ref int tabIndex)
        {
            labelEvent.Location = new Point(ControlsMargin, top);
            labelEvent.Visible = true;
            labelEvent.TabIndex = tabIndex++;

            buttonWindow.Location = new Point(ClientRectangle.Width - ControlsMargin - buttonWindow.Width, top - 7);
            ButtonTestURL.Location = new Point(buttonWindow.Left - 5 - ButtonTestURL.Width, top - 7);
            ButtonOpen.Location = new Point(ButtonTestURL.Left - 5 - ButtonOpen.Width, top - 7);

            textBoxEx.Location = new Point(ControlsLeft, top - 7);
            textBoxEx.Width = ButtonOpen.Left - 5 - ControlsLeft;
            textBoxEx.Visible = true;
            textBoxEx.TabIndex = tabIndex++;

            ButtonOpen.Visible = true;
            ButtonOpen.TabIndex = tabIndex++;
            // ButtonOpen is shared with the JavaScript action, which sets a different tooltip, so
            // each action sets the tooltip again.
            ButtonOpen.Tooltip = Properties.Resources.LoadFileDotDotDot;
            ButtonTestURL.Visible = true;
            ButtonTestURL.TabIndex = tabIndex++;
            buttonWindow.Visible = true;
            buttonWindow.TabIndex = tabIndex++;
            // After the jump-to-slide controls are added, comboBoxActionObject is hidden. This
            // overrides any visibility that SetupUiForJumpToSlide gave it.
            SetupUiForJumpToSlide(ref top, ref tabIndex);
            comboBoxActionObject.Visible = false;
        }

        #endregion
        #region Email
        /// <summary>
        /// A single full-width text box next to labelEvent, followed by the jump-to-slide controls.
        /// The action-object combo is hidden afterwards, as in the URL layout.
        /// </summary>
        private void SetupUiForSendEmail(ref int top, ref int tabIndex)
        {
            labelEvent.Location = new Point(ControlsMargin, top);
            labelEvent.Visible = true;
            labelEvent.TabIndex = tabIndex++;

            textBoxEx.Location = new Point(ControlsLeft, top - 7);
            textBoxEx.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            textBoxEx.Visible = true;
            textBoxEx.TabIndex = tabIndex++;

            SetupUiForJumpToSlide(ref top, ref tabIndex);
            comboBoxActionObject.Visible = false;
        }
        #endregion

        #region Execute JavaScript
        /// <summary>
        /// Only ButtonOpen is shown here, at the input column, with a JavaScript tooltip instead of
        /// the file-loading one.
        /// </summary>
        private void SetupUiForExecuteJavaScript(ref int top, ref int tabIndex)
        {
            labelEvent.Location = new Point(ControlsMargin, top);
            labelEvent.Visible = true;
            labelEvent.TabIndex = tabIndex++;
            ButtonOpen.Tooltip = Properties.Resources.AddEditJavaScript;
            ButtonOpen.Location = new Point(ControlsLeft, top - 7);
            ButtonOpen.Visible = true;
            ButtonOpen.TabIndex = tabIndex++;
            SetupUiForJumpToSlide(ref top, ref tabIndex);
            comboBoxActionObject.Visible = false;
        }
        #endregion



        #region Move Action


        /// <summary>
        /// Stacks three full-width rows: the object, the motion path and the event. Each next row
        /// starts at the bottom of the previous row's combo plus ControlsSpace, and the
        /// event-object block follows them.
        /// </summary>
        private void SetupUiForMove(ref int top, ref int tabIndex)
        {
            labelActionObject.Location = new Point(ControlsMargin, top);
            labelActionObject.Visible = true;
            labelActionObject.TabIndex = tabIndex++;

            comboBoxActionObject.Location = new Point(ControlsLeft, labelActionObject.Top - 7);
            comboBoxActionObject.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxActionObject.Visible = true;
            comboBoxActionObject.TabIndex = tabIndex++;

            top = comboBoxActionObject.Bottom + ControlsSpace;
            labelMotionPath.Location = new Point(ControlsMargin, top);
            labelMotionPath.Visible = true;
            labelMotionPath.TabIndex = tabIndex++;

            comboBoxMotionPath.Location = new Point(ControlsLeft, labelMotionPath.Top - 7);
            comboBoxMotionPath.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxMotionPath.Visible = true;
            comboBoxMotionPath.TabIndex = tabIndex++;

            top = comboBoxMotionPath.Bottom + ControlsSpace;
            labelEvent.Location = new Point(ControlsMargin, top);
            labelEvent.Visible = true;
            labelEvent.TabIndex = tabIndex++;
            comboBoxEvent.Location = new Point(ControlsLeft, top - 7);
            comboBoxEvent.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxEvent.Visible = true;
            comboBoxEvent.TabIndex = tabIndex++;
            top = comboBoxEvent.Bottom + ControlsSpace;

            AddEventObjectBlock(ref top, ref tabIndex);
        }
        #endregion

        /// <summary>
        /// Always the first row. Unlike the later rows, it adds ControlsMargin to the incoming top,
        /// which comes from GetTopOffSet, to leave a gap above the action label.
        /// </summary>
        private void PositionActionBlock(ref int top, ref int tabIndex)
        {
            labelAction.Location = new Point(ControlsMargin, ControlsMargin + top);
            labelAction.Visible = true;
            labelAction.TabIndex = tabIndex++;
            comboBoxAction.Location = new Point(ControlsLeft, labelAction.Top - 7);
            comboBoxAction.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxAction.Visible = true;
            comboBoxAction.TabIndex = tabIndex++;
            top = comboBoxAction.Bottom + ControlsSpace;
        }

        /// <summary>
        /// The x position where input controls start. It is 125 when the UI culture string is
        /// exactly "zh-TW" and 115 for every other culture. Every width worked out in this file
        /// subtracts this value.
        /// </summary>
        protected int ControlsLeft => Workspace.CurrentUiCulture.ToString() == "zh-TW" ? 125 : 115;


        /// <summary>
        /// Rebuilds the whole layout from scratch. The focused control is saved and restored in a
        /// finally block, because hiding controls in WinForms can move focus, and focus should come
        /// back even if a setup method throws.
        /// </summary>
        private void UpdateUiLayout()
        {
            var activecontrol = ActiveControl;
            try
            {
                UpdateTopUserControl();
                var top = GetTopOffSet();
                var tabIndex = GetStartingTabIndex();
                // Must run before any setup method: each one only makes its own controls visible,
                // so any control a method does not show again stays hidden.
                HideAllControls();
                PositionActionBlock(ref top, ref tabIndex);
                // Several actions share one layout: noAction and SubmitQuizSL use the
                // jump-to-slide layout; Resume and Pause use the timeline selector; CloseWindow,
                // FinishQuizSL and BlankSlideFeedbackQM use the close-window layout. An action
                // with no case here shows only the action row before the conditions.
                switch (Data.Action)
                {
                    case Action.noAction:
                        SetupUiForJumpToSlide(ref top, ref tabIndex);
                        break;
                    case Action.changeShapeState:
                        SetupUiForChangeStateOf(ref top, ref tabIndex);
                        break;
                    case Action.showSubSlide:
                        SetupUiForShowLayer(ref top, ref tabIndex);
                        break;
                    case Action.hideSubSlide:
                        SetupUiForHideLayer(ref top, ref tabIndex);
                        break;
                    case Action.ResumeTimeline:
                        SetupUiForSelectTimeline(ref top, ref tabIndex);
                        break;
                    case Action.PauseTimeline:
                        SetupUiForSelectTimeline(ref top, ref tabIndex);
                        break;
                    case Action.SeekTimeline:
                        SetupUiForSeekTimeline(ref top, ref tabIndex);
                        break;
                    case Action.jumpToSlide:
                        SetupUiForJumpToSlide(ref top, ref tabIndex);
                        break;
                    case Action.jumpToScene:
                        SetupUiForJumpToScene(ref top, ref tabIndex);
                        break;
                    case Action.LightboxSlide:
                        SetupUiForLightBoxSlide(ref top, ref tabIndex);
                        break;
                    case Action.CloseWindow:
                        SetupUiForCloseWindow(ref top, ref tabIndex);
                        break;
                    case Action.playMedia:
                        SetupUiForPlayMedia(ref top, ref tabIndex);
                        break;
                    case Action.pauseMedia:
                        SetupUiForPauseMedia(ref top, ref tabIndex);
                        break;
                    case Action.stopMedia:
                        SetupUiForStopMedia(ref top, ref tabIndex);
                        break;
                    case Action.submitInteraction:
                        SetupUiForSubmitInteraction(ref top, ref tabIndex);
                        break;
                    case Action.restartProject:
                        SetupUiForRestartCourse(ref top, ref tabIndex);
                        break;
                    case Action.exitProject:
                        SetupUiForExitCourse(ref top, ref tabIndex);
                        break;
                    case Action.adjustVar:
                        SetupUiForAdjustVariable(ref top, ref tabIndex);
                        break;
                    case Action.jumpToFileUrl:
                        SetupUiForJumpToFileUrl(ref top, ref tabIndex);
                        break;
                    case Action.sendEmail:
                        SetupUiForSendEmail(ref top, ref tabIndex);
                        break;
                    case Action.executeJavaScript:
                        SetupUiForExecuteJavaScript(ref top, ref tabIndex);
                        break;
                    case Action.Move:
                        SetupUiForMove(ref top, ref tabIndex);
                        break;
                    case Action.CompleteCourse:
                        SetupUiForCompleteCourse(ref top, ref tabIndex);
                        break;
                    case Action.SubmitQuizSL:
                        SetupUiForJumpToSlide(ref top, ref tabIndex);
                        break;
                    case Action.ReviewQuizSL:
                        SetupUiForReviewResults(ref top, ref tabIndex);
                        break;
                    case Action.ResetQuizSL:
                        SetupUiForResetResults(ref top, ref tabIndex);
                        break;
                    case Action.PrintQuizResultsSL:
                        SetupUiForPrintResults(ref top, ref tabIndex);
                        break;
                    case Action.FinishQuizSL:
                        SetupUiForCloseWindow(ref top, ref tabIndex);
                        break;
                    case Action.BlankSlideFeedbackQM:
                        SetupUiForCloseWindow(ref top, ref tabIndex);
                        break;
                }

                // The conditions block always goes below the action-specific controls, and the
                // final top it returns is the content height used to size the dialog.
                UpdateConditionsUI(ref top, ref tabIndex);
                UpdateDialogSize(top);

            }
            finally
            {
                ActiveControl = activecontrol;
            }
        }

        /// <summary>
        /// Walks only the form's direct child controls. Controls nested inside another container
        /// are not changed one by one here, but they disappear with their hidden parent.
        /// TopUserControl, if there is one, and learnMoreLabel are shown again afterwards.
        /// </summary>
        private void HideAllControls()
        {
            // hides all controls excluding the bottom pannel
            foreach (Control c in Controls)
            {
                if (!ReferenceEquals(c, bottomPanel) && !ReferenceEquals(c.Parent, bottomPanel))
                {
                    c.Visible = false;
                }
            }

            if (TopUserControl != null)
            {
                TopUserControl.Visible = true;
            }

            learnMoreLabel.Visible = true; // always visiable

        }

        /// <summary>
        /// The width is kept, and the height becomes the caption rectangle's height plus the
        /// content height plus the bottom panel. For example, a caption of 30, a top of 250 and a
        /// bottom panel of 45 give 325.
        /// </summary>
        private void UpdateDialogSize(int top)
        {
            var caption = CaptionRectangle(ClientRectangle);
            Size = new Size(Width, caption.Height + top + bottomPanel.Height);
        }

        /// <summary>
        /// When conditions are shown, this adds a label, a list that is full width between both
        /// margins, and Delete, Edit and Add buttons placed right to left under the list. Their tab
        /// indices are given as Add, Edit, Delete, so tabbing moves left to right.
        /// ButtonShowConditions is always placed, on the same row as those buttons when they are
        /// visible.
        /// </summary>
        private void UpdateConditionsUI(ref int top, ref int tabIndex)
        {
            if (ShowConditions)
            {
                labelOnCondition.Location = new Point(ControlsMargin, top);
                labelOnCondition.TabIndex = tabIndex++;
                labelOnCondition.Visible = true;

                top = labelOnCondition.Bottom + ControlsSpace;

                listBoxConditions.Location = new Point(ControlsMargin, top);
                listBoxConditions.Width = ClientRectangle.Width - ControlsMargin - ControlsMargin;
                listBoxConditions.TabIndex = tabIndex++;
                listBoxConditions.Visible = true;

                top = listBoxConditions.Bottom + ControlsSpace;
                ButtonDeleteCondition.Location = new Point(listBoxConditions.Right - ButtonDeleteCondition.Width, top);
                ButtonDeleteCondition.Visible = true;

                ButtonEditCondition.Location = new Point(ButtonDeleteCondition.Left - 5 - ButtonEditCondition.Width, top);
                ButtonEditCondition.Visible = true;

                ButtonAddCondition.Location = new Point(ButtonEditCondition.Left - 5 - ButtonAddCondition.Width, top);
                ButtonAddCondition.Visible = true;
                ButtonAddCondition.TabIndex = tabIndex++;
                ButtonEditCondition.TabIndex = tabIndex++; ;
                ButtonDeleteCondition.TabIndex = tabIndex++; ;
            }

            ButtonShowConditions.Location = new Point(ControlsMargin, top);
            ButtonShowConditions.TabIndex = tabIndex++;
            ButtonShowConditions.Visible = true;
            // The last step adds ControlsMargin rather than ControlsSpace, which leaves a bottom
            // margin inside the height passed to UpdateDialogSize.
            top = ButtonShowConditions.Bottom + ControlsMargin;
        }


        /// <summary>
        /// Restores what SaveListBoxShapesCheckState recorded: the states combo is matched by
        /// display name, and check marks are matched by Guid with a nested scan of saved entries
        /// against current items. Items whose Guid was not saved keep their current Checked value.
        /// </summary>
        private void LoadListBoxShapesCheckState()
        {
            // load combo's last selection
            if (statecombotext != string.Empty)
            {
                comboBoxStates.SelectedIndex = FindIndexOfDisplayName(comboBoxStates, statecombotext);
            }
            foreach (DictionaryEntry dd in listboxshapesstates)
            {
                foreach (TriggerWizardComboItem d in checkedListBoxShapes.Items)
                {
                    if (d.Guid == (System.Guid)dd.Key)
                    {
                        d.Checked = Convert.ToBoolean(dd.Value);
                    }
                }
            }
        }
        /// <summary>
        /// Keeps the states combo text, or an empty string when nothing is selected, and rebuilds
        /// the Guid-to-checked map from scratch, so entries for items that are gone are dropped.
        /// </summary>
        private void SaveListBoxShapesCheckState()
        {
            // save combo's last selection
            statecombotext = comboBoxStates.SelectedItem != null ? comboBoxStates.SelectedItem.ToString() : string.Empty;
            // clear checkboxstate
            listboxshapesstates.Clear();
            // save listbox's checkbox state
            foreach (TriggerWizardComboItem item in checkedListBoxShapes.Items)
            {
                listboxshapesstates.Add(item.Guid, item.Checked);
            }
        }

        /// <summary>
        /// Setting this always runs the full layout, even when the value is unchanged. Before the
        /// layout, the checked items of the visible shape list are captured. Because the layout can
        /// recreate the list items, their check marks are then applied again by Guid. Only checked
        /// items are captured, so items that were unchecked keep whatever state the rebuild gave
        /// them.
        /// </summary>
        private bool ShowConditions
        {
            get => showconditions;
            set
            {
                AddDraggableControlCondition();
                showconditions = value;
                /* this is a pretty stupid hack to deal with the fact that we can't databind checked listbox
                 */
                var statecombochecked = false;
                var tempstateshapes = new List<TriggerWizardComboItem>();
                if (checkedListBoxShapes.Visible)
                {
                    statecombochecked = true;
                    tempstateshapes.AddRange(checkedListBoxShapes.Items.Cast<TriggerWizardComboItem>().Where(item => item.Checked));
                }

                UpdateUiLayout();
                UpdateConditionsButtonText();

                // load listbox with check's from tempstated, since we update ui and create new listbox items
                if (statecombochecked)
                {
                    foreach (var temp in tempstateshapes)
                    {
                        foreach (TriggerWizardComboItem current in checkedListBoxShapes.Items)
                        {
                            if (current.Guid == temp.Guid)
                            {
                                current.Checked = temp.Checked;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// The button text always matches the current flag, so it is refreshed after every toggle.
        /// </summary>
        private void UpdateConditionsButtonText()
        {
            ButtonShowConditions.Text = ShowConditions ? Properties.Resources.AndHideConditions : Properties.Resources.AndShowConditions;
        }



        /// <summary>
        /// Does nothing without Data. On first show, conditions are expanded when the trigger has
        /// at least one condition not marked for deleting and neither SliderCondition nor
        /// DialCondition is set. The field is written directly rather than through ShowConditions,
        /// which avoids that setter's extra layout pass, and the single UpdateUiLayout below does
        /// the work.
        /// </summary>
        private void DataChange(bool firstshow = false)
        {
            if (Data == null)
                return;
            if (firstshow && this.Trigger != null)
            {
                if (Trigger.Conditions.Count(c => !c.MarkedForDeleting) > 0 && SliderCondition == null && DialCondition == null)
                {
                    this.showconditions = true;
                    UpdateConditionsButtonText();
                }
            }
            UpdateUiLayout();
        }


        /// <summary>
        /// A counter rather than a flag, so nested Begin/End pairs work. LoadingData stays true
        /// until every Begin has been matched by an End.
        /// </summary>
        private void BeginLoadData()
        {
            this.updatecount++;
        }
        private void EndLoadData()
        {
            this.updatecount--;
        }
        private bool LoadingData => this.updatecount > 0;




        #region LoadCombos

        /// <summary>
        /// Runs every combo fill inside the loading counter, so the selection handlers return early
        /// instead of writing to Data. The finally block lowers the counter even if loading throws.
        /// DataChange runs after EndLoadData, so the layout and anything it triggers see
        /// LoadingData as false.
        /// </summary>
        void LoadData()
        {
            BeginLoadData();
            try
            {
                LoadEvents();
                UpdateOnEventIndex(); // need to do this first then load object, then load Action , then update ui, then update actioncombos
                LoadEventObjects();
                this.hotKey.Keys = Data.OnKeyPressData;
                LoadActions(comboBoxAction);
                UpdateActionComboIndex();
                LoadConditions();
                if (Data.Action == Action.adjustVar)
                {
                    // For variable adjustments, the variable UI is set up from the currently
                    // selected action object. The null-conditional operator covers an empty
                    // selection, and a non-variable object is skipped.
                    var v = ((TriggerWizardComboItem)comboBoxActionObject.SelectedItem)?.Object as IVariable;
                    if (v != null)
                    {
                        UpdateVarUi(v);
                    }
                }
                this.checkBoxRestoreOnMouseLeave.Checked = Data.RestoreOnMouseLeave;

            }
            finally
            {
                EndLoadData();
            }

            DataChange(true);
        }
        void LoadActions(ComboBox combo)
        {
            
            // Without ITrigger, all known actions are listed except those whose Action value is 0;
            // otherwise the trigger's own supported list is used. Actions that ActionVisibleInUI
            // rejects are skipped further down.
            var actions = this.ITrigger == null ? TriggerActions.Items.Where(value => value.Action != 0).ToList() : this.ITrigger.SupportedActions();
            // Starting at None means the first action with any other group gets a heading. A
            // heading is added each time the group differs from the previous one, so groups A, A,
            // B, A produce headings A, B, A.
            var previousactiongroup = ActionGroup.None;

            // EndUpdate is in the finally block so the combo always leaves update mode, even if
            // building an item throws.
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();

                if (actions != null)
                {
                    foreach (TriggerAction action in actions)
                    {
                        if (!ActionVisibleInUI(action.Action)) continue;
                        var currentactiongroup = action.ActionGroup;
                        if (currentactiongroup != previousactiongroup)
                        {
                            combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, currentactiongroup, ActionGroupInfo.GetDescription(action.ActionGroup),true,true));
                            previousactiongroup = currentactiongroup;
                        }

                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, action, action.Description));
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// The action combo is matched by text, so this must return the same description that
        /// LoadActions used. Actions not in TriggerActions fall back to ActionInfo's cached string.
        /// </summary>
        string TriggerActionDescription(Action name)
        {
            TriggerAction a = TriggerActions.FindByAction(name);
            return a == null ? ActionInfo.ToCachedString(name) : a.Description;
        }

        private void UpdateActionComboIndex()
        {
            if (this.Data != null)
            {
                comboBoxAction.SelectedIndex = FindIndexOfDisplayName(comboBoxAction, TriggerActionDescription(Data.Action));
            }
            if (comboBoxAction.SelectedIndex == -1 && comboBoxAction.Items.Count > 0)
            {
                // If the stored action is not found, index 1 is chosen. `LoadActions` places a
                // group heading first whenever a group is set, so index 1 is normally the first
                // real action rather than a heading. When the list holds only one item, index 0
                // is chosen instead.
                comboBoxAction.SelectedIndex = comboBoxAction.Items.Count > 1 ? 1 : 0;
            }
            // Setting SelectedIndex above raises SelectedIndexChanged, which also calls
            // UpdateActionState, so it can run twice when the index changes.
            UpdateActionState();
        }
        private void ComboBoxActionSelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateActionState();
        }

        /// <summary>
        /// Skips heading-like items that cannot be selected. When up is set and the item above is
        /// at an index greater than 0, the selection moves up one and up is cleared; otherwise it
        /// moves down one if a next item exists. Setting SelectedIndex runs this handler again, so
        /// it keeps stepping until it lands on a selectable item. For example, a heading at index 1
        /// with up set cannot move to 0, so it moves to 2.
        /// </summary>
        private void ComboBoxToStateSelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            var item = (TriggerWizardComboItem)comboBoxToState.SelectedItem;
            var combo = sender as ComboBox; if (combo == null)
            {
                return;
            }
            if (!item.CanSelect)
            {
                if (this.up && ((combo.SelectedIndex - 1) > 0))
                {
                    up = false;
                    combo.SelectedIndex -= 1;
                }
                else if ((combo.SelectedIndex + 1) <= (combo.Items.Count - 1))
                {
                    combo.SelectedIndex += 1;
                }
            }
            else
            {
                var o = item.Object as ShapeStateName;
                // Stores the state's Name when the object is a ShapeStateName, and the object's
                // ToString text otherwise.
                Data.SetShapeStateName = o != null ? o.Name : item.Object.ToString();
            }
        }

        private void ComboBoxMotionPathSelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            var item = (TriggerWizardComboItem)comboBoxMotionPath.SelectedItem;
            Data.MotionPathGuid = item.Guid;
            // The Guid is always stored, and the animation falls back to
            // ShapeMotionAnimation.Default when the item holds no ShapeMotionAnimation.
            Data.NewMotionPath = item.Object is ShapeMotionAnimation ? (ShapeMotionAnimation)item.Object : ShapeMotionAnimation.Default;

        }

        private void ComboBoxEventSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.LoadingData || Data == null)
                return;
            if (this.comboBoxEvent.SelectedItem == null)
                return;
            var item = (TriggerWizardComboItem)comboBoxEvent.SelectedItem;
            // Skips non-selectable items the same way as the state combo, stepping up or down one
            // index and running this handler again until a selectable item is chosen.
            if (!item.CanSelect)
            {
                if (this.up && ((comboBoxEvent.SelectedIndex - 1) > 0))
                {
                    up = false;
                    comboBoxEvent.SelectedIndex -= 1;
                }
                else if ((comboBoxEvent.SelectedIndex + 1) <= (comboBoxEvent.Items.Count - 1))
                {
                    comboBoxEvent.SelectedIndex += 1;
                }
            }
            else
            {
                var e1 = item.Object as TriggerEvent;
                // Events without a TriggerEvent object are stored as "OnClick". The event objects
                // are reloaded because the available objects depend on the chosen event.
                Data.OnStringEvent = e1 != null ? e1.Id : "OnClick";
                LoadEventObjects();
                if (Data.OnStringEvent == "OnStateChange")
                {
                    // For OnStateChange, OnDrop, OnHover, OnIntersect and OnStopIntersect, the
                    // layout runs here and then again through DataChange, so it runs twice for
                    // these events.
                    UpdateUiLayout();
                }
                else if (Data.OnStringEvent == "OnDrop" || Data.OnStringEvent == "OnHover" || Data.OnStringEvent == "OnIntersect" || Data.OnStringEvent == "OnStopIntersect")
                {
                    UpdateUiLayout();
                }
                DataChange(false);

            }
        }



        #endregion
    }
}
