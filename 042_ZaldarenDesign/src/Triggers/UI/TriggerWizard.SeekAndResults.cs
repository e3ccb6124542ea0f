/*
 * Event handlers and helpers for the trigger wizard's seek-timeline, time and condition combo
 * boxes, plus hooks for result actions and disposal. The seek handlers write the user's choices
 * into Data.SeekTimelineData, and return early while settingUpSeekTimelineUi is set so that
 * filling the combos from code does not overwrite the stored data. Picking a seek object stores
 * its Guid and then rebuilds the cue point list for that target. AddDraggableControlCondition
 * turns the operator and value combos into a condition on the trigger for slider and dial events,
 * then reloads the condition list.
 */
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Enums;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Resources;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Design.Triggers.UI
{
    public partial class TriggerWizard : BaseDialogForm
    {
        void comboBoxSeekCuePoint_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (settingUpSeekTimelineUi)
                return;

            var marker = comboBoxSeekCuePoint.SelectedItem as Marker;
            // With no marker selected, the cue point id stored is 0.
            var id = marker?.Id ?? 0;
            this.Data.SeekTimelineData.CuePoint = id;
            if (marker != null)
            {
                // Marker time is in milliseconds, so 2500 becomes 2.5 seconds. When no marker is
                // selected, TimeSeconds keeps its previous value.
                this.Data.SeekTimelineData.TimeSeconds = TimeSpan.FromMilliseconds(marker.Time).TotalSeconds;
            }
        }

        void comboBoxSeekObject_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (settingUpSeekTimelineUi)
                return;

            var combo = comboBoxSeekObject.SelectedItem as TriggerWizardComboItem;
            if (combo != null)
            {
                this.Data.SeekTimelineData.Target = combo.Guid;
                this.SetupSeekTimelineCuePoints();
            }
        }
				
		void comboBoxTime_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Index 1 is the to-time option. If no cue point is chosen yet and the list has
            // entries, the first one is selected so the option has a target.
            if (comboBoxTime.SelectedIndex == 1 // To Time
                && comboBoxCuePoint.SelectedIndex == -1 && comboBoxCuePoint.Items.Count > 0)
            {
                comboBoxCuePoint.SelectedIndex = 0;
            }
        }

        void comboBoxSeekTime_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (settingUpSeekTimelineUi)
                return;

            // For index 0 the cue point becomes -1 when the model change triggers feature is
            // available, and the TargetTimeData default otherwise.
            if (comboBoxSeekTime.SelectedIndex == 0)
            {
                Data.SeekTimelineData.CuePoint = Features.ModelChangeTriggers.IsAvailable() ? -1 : TargetTimeData.Defaults.CuePoint;
            }
            else
            {
                // Picking the cue point option selects the first cue point when the list has any,
                // so the data refers to a cue point while that option is chosen.
                if (comboBoxSeekCuePoint.Items.Count > 0)
                    comboBoxSeekCuePoint.SelectedIndex = 0;
            }
        }     

        private void comboBoxConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The value box is enabled only for operators after the first entry. A blank value is
            // filled with "0" so the condition always has an operand.
            comboBoxConditionValue.Enabled = comboBoxConditions.SelectedIndex > 0;
            if (comboBoxConditions.SelectedItem != null && comboBoxConditions.SelectedIndex > 0
                && string.IsNullOrWhiteSpace(comboBoxConditionValue.Text))
            {
                comboBoxConditionValue.Text = "0";
            }
        }

        private void AddDraggableControlCondition()
        {
            // Returns without changes when the conditions UI is shown or the event is neither a
            // slider move nor a dial turn.
            if (ShowConditions || (Data.OnStringEvent != "OnSliderMoves"
                && Data.OnStringEvent != "OnDialTurns"))
                return; // Only add for OnSliderMoves and OnDialTurns
                
            // Picks the existing slider or dial condition, which may be null until one is added
            // below.
            var draggableControlCondition = Data.OnStringEvent == "OnSliderMoves" ? SliderCondition : DialCondition;
            if (draggableControlCondition != null) draggableControlCondition.MarkedForDeleting = (Operators)comboBoxConditions.SelectedEnum == Operators.None;

            // The None operator only marks the existing condition for deletion and reloads the
            // list. No new condition is built.
            if ((Operators)comboBoxConditions.SelectedEnum == Operators.None)
            {
                LoadConditions();
                return;
            }

            // The text is looked up as a variable name first and parsed as a float only if no
            // variable matches. For example, "12.5" with no such variable gives the constant 12.5.
            var varName = comboBoxConditionValue.Text.Trim();
            if (string.IsNullOrWhiteSpace(varName))
                return;
            float value = 0;
            var variable = ProjectProvider.Current.Variables.GetVariableByName(varName);

            if (variable != null)
            {
                // constant checked later in numeric check
                if (variable.VariableDataType != VariableDataType.Number)
                {
                    MessageBoxEx.ShowWarning(string.Format("There variable \"{0}\" must be numeric.", varName), MessageBoxButtons.OK);
                    return;
                }
            }
            else if (!float.TryParse(varName, out value)) // Must be constant
            {
                MessageBoxEx.ShowWarning(string.Format("There is no variable named \"{0}\".", varName), MessageBoxButtons.OK);
                return;
            }

            // The condition is created only after validation passes, so bad input never adds an
            // empty condition.
            if (draggableControlCondition == null)
                draggableControlCondition = this.Trigger.Conditions.AddCondition(null);

            var draggableControl = VariableControlConverter.ConvertToVariableControl(ITrigger);
            
            draggableControlCondition._Operator = ((Operators)comboBoxConditions.SelectedEnum);
            // A constant gives VariableValue with FloatValue1 set. A variable gives
            // VariableVariable with Variable2Guid set and FloatValue1 zeroed.
            draggableControlCondition.TriggerConditionDataType = variable == null ? TriggerConditionDataType.VariableValue : TriggerConditionDataType.VariableVariable;
            draggableControlCondition.FloatValue1 = variable == null ? value : 0;
            // The left operand is the variable bound to the dragged control, or Guid.Empty if the
            // conversion returns null.
            draggableControlCondition.VariableGuid = draggableControl != null ? ((ICollectionItem)draggableControl.Variable).Guid : Guid.Empty;
            draggableControlCondition.Variable2Guid = variable != null ? ((ICollectionItem)variable).Guid : Guid.Empty;

            LoadConditions();
        }

        /// <summary>
        /// Review, print and reset results all reuse the jump-to-slide layout. The ref arguments
        /// carry the next position and tab index back to the caller.
        /// </summary>
        protected virtual void SetupUiForReviewResults(ref int top, ref int tabIndex)
        {
            this.SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        protected virtual void SetupUiForPrintResults(ref int top, ref int tabIndex)
        {
            this.SetupUiForJumpToSlide(ref top, ref tabIndex);
        }

        protected virtual void SetupUiForResetResults(ref int top, ref int tabIndex)
        {
            this.SetupUiForJumpToSlide(ref top, ref tabIndex);
        }
        
        /// <summary>
        /// Two actions are always hidden. Any other action is hidden when it is unsupported while
        /// the current trigger's data is supported.
        /// </summary>
        bool ActionVisibleInUI(Action action)
        {
            if (action == Action.FinishQuizSL)
            {
                return false; //  Don't show this in the UI
            }
            
            if (action == Action.BlankSlideFeedbackQM)
            {
                return false; // Don't show this in the UI
            }

            if (!TriggersManager.IsTriggerActionSupported(new TriggerData() { Action = action })
                && TriggersManager.IsTriggerActionSupported(Trigger.Data))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Triggers allow additional actions correspond to a UI
        /// override this to add or remove actions to a trigger from the UI
        /// For example, the UI could have a checkbox for the option
        /// and when it's cleared it may need to remove a trigger action.
        /// </summary>
        public virtual ITriggerBase GetTriggerToApply(ITriggerBase trigger, Action action)
        {
            // The base version applies the trigger unchanged.
            return trigger;
        }

        protected override void Dispose(bool disposing)
        {
            // Drawing resources are released whether or not disposing is true, before the designer
            // components are disposed.
            ObjectComboDrawing.DisposeResources();
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
