/*
 * Fills and reacts to the trigger wizard's object pickers (the event-object, action-object,
 * operator and true/false combo boxes) and writes each choice into the shared Data model. The
 * selection handlers branch on Data.Action or Data.OnStringEvent to decide which Guid or subtype
 * field of Data a choice updates, then raise DataChange when updatecount is zero. Picking a
 * command row creates a new sound, video or sub-slide, or opens a file dialog, and then reselects
 * the new object by its Guid. Rows that cannot be selected are stepped over in the direction given
 * by the up flag that ComboBoxKeyDown records. The Find helpers map a Guid, subtype or display
 * name back to a combo index and return -1 when nothing matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Enums;
using Zaldaren.Design.Commands;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Triggers.UI
{
    public partial class TriggerWizard : BaseDialogForm
    {
        /// <summary>
        /// Fills comboBoxEventObject with the candidates for the current event name: read-write
        /// variables, media, slider shapes, dial shapes whose DialType is not None, or every shape
        /// for any other event. Only the variable case restores a selection here. A variable that
        /// cannot be found gives an empty name, which FindIndexOfDisplayName maps to the first
        /// selectable row.
        /// </summary>
        void LoadEventObjects(){

            if (Data.OnStringEvent == "OnVariableValueChange")
            {
                LoadVariables(comboBoxEventObject, null, VariableAccess.readwrite, false);
                IVariable variableChange = ProjectFile.Current.Variables.Find(Data.VariableChangeGuid);
                comboBoxEventObject.SelectedIndex = FindIndexOfDisplayName(comboBoxEventObject, variableChange == null ? string.Empty : variableChange.Name);
            }
            else if (Data.OnStringEvent == "OnMediaComplete")
            {
                LoadMedia(comboBoxEventObject);
            }
            else if (Data.OnStringEvent == "OnSliderMoves"){
                LoadShapes(comboBoxEventObject, shape => shape is Zaldaren.Design.Shapes.ISlider );
            }
            else if (Data.OnStringEvent == "OnDialTurns"){
                LoadShapes(comboBoxEventObject, shape => shape.DialData.DialType != Zaldaren.Enums.DialType.None);
            }else{
                LoadAllShapes();
            }

        }
        /// <summary>
        /// Copies the hotkey control's keys into Data as they change, but ignores changes raised
        /// while LoadingData is set or before Data exists.
        /// </summary>
        private void HotKeyHotKeyChanged(object sender, EventArgs e)
        {
            if (LoadingData || Data == null) return;
            Data.OnKeyPressData = hotKey.Keys;
        }

        private void HotKeyLeave(object sender, EventArgs e)
        {
            AcceptButton = okButton;
        }

        /// <summary>
        /// Clearing AcceptButton while the hotkey box has focus lets Enter reach the box as a key
        /// to record instead of pressing OK. HotKeyLeave restores okButton.
        /// </summary>
        private void HotKeyEnter(object sender, EventArgs e)
        {
            AcceptButton = null;
        }

        /// <summary>
        /// Records whether the last key in a combo was the Up arrow. The selection handlers read up
        /// to step over a non-selectable row upward instead of downward.
        /// </summary>
        private void ComboBoxKeyDown(object sender, KeyEventArgs e)
        {
            up = e.KeyData == Keys.Up;
        }

        /// <summary>
        /// Runs the add command carried by a combo item and keeps the first added shape as the
        /// wizard's sound clip. item.Object must be an IShapeAddCommand or null, because any other
        /// type makes the cast throw.
        /// </summary>
        private void AddSoundClip(TriggerWizardComboItem item){
            if (item == null) return;
            IShapeAddCommand command = (IShapeAddCommand)item.Object;
            if (command != null)
            {
                IList<IShape> addedShapes = command.Add();
                if (addedShapes.Count > 0)
                {
                    // Only one clip created through the wizard is kept. The clip from an earlier
                    // pick is removed from the current slide before the new one takes its place.
                    if (soundclip != null)
                    {
                        (ProjectProvider.CurrentSlide as ISlideBase)?.Shapes.Remove(soundclip);
                        soundclip = null;
                    }
                    // soundclip stays null when the first added shape is not an ISound, so the
                    // advance mode below is set only on a real sound shape.
                    soundclip = addedShapes[0] as Zaldaren.Design.Shapes.ISound;
                    if (soundclip != null)
                    {
                        soundclip.AdvanceMode = Zaldaren.Enums.AdvanceMode.ByUser;
                    }
                }
            }
        }
        /// <summary>
        /// The sound shape created by AddSoundClip, or null. ProcessAddedSoundClip reads it to
        /// decide which Guid to select.
        /// </summary>
        private Zaldaren.Design.Shapes.ISound soundclip;
        /// <summary>
        /// Chooses the Guid to select after a sound add. It uses the new clip's Guid when a clip
        /// exists, and otherwise the Guid already stored for the current play, pause or stop
        /// action. For any other action with no clip the Guid stays Guid.Empty, which makes
        /// FindIndexOfGuid pick row 0 when the combo has rows.
        /// </summary>
        private void ProcessAddedSoundClip(ActionSubType subtype){
            Guid guid = Guid.Empty;
            if (soundclip != null)
            {
				guid = soundclip.Guid;
                if (Data.Action == Action.playMedia || Data.Action == Action.pauseMedia || Data.Action == Action.stopMedia)
                {
                    // The media list is reloaded before the selection so that the new clip is one
                    // of its rows. Without the reload FindIndexOfGuid would return -1 and clear
                    // the selection.
                    LoadMedia(comboBoxActionObject);
                    Data.ActionSubType = subtype;
                }
                // When the trigger fires on media completion, the event combo is reloaded too, so
                // the new clip can also be chosen as the event source.
                if (Data.OnStringEvent == "OnMediaComplete"){
                    LoadMedia(comboBoxEventObject);
                }
            }else if (Data.Action == Action.playMedia){
                guid = Data.PlaySoundGuid;
            }else if (Data.Action == Action.pauseMedia){
                guid = Data.PauseSoundGuid;
            }else if (Data.Action == Action.stopMedia){
                guid = Data.StopSoundGuid;
            }
            // OnMediaComplete takes precedence here: the Guid is selected in the event combo and
            // the action combo is left unchanged.
            if (Data.OnStringEvent == "OnMediaComplete"){
                comboBoxEventObject.SelectedIndex = FindIndexOfGuid(comboBoxEventObject, guid);
            }else{
                comboBoxActionObject.SelectedIndex = FindIndexOfGuid(comboBoxActionObject, guid);
            }
        }

        /// <summary>
        /// Does for video what AddSoundClip does for sound. The previous wizard-made video is
        /// removed from the current slide, and the first added shape becomes videoclip if it is an
        /// IVideoShape. A null result from Add is skipped here rather than dereferenced.
        /// </summary>
        private void AddVideoClip(TriggerWizardComboItem item){
            if (item == null) return;
        
            IShapeAddCommand command = (IShapeAddCommand)item.Object;
            if (command != null)
            {
                IList<IShape> addedShapes = command.Add();
                if (addedShapes != null)
                {
                    if (addedShapes.Count > 0)
                    {
                        if (videoclip != null)
                        {
                            ((ISlideBase)ProjectProvider.CurrentSlide).Shapes.Remove(videoclip);
                            videoclip = null;
                        }
                        videoclip = addedShapes[0] as Shapes.Controls.IVideoShape;
                    }
                }
            }
        }
        /// <summary>
        /// Does for video what ProcessAddedSoundClip does for sound. For media actions it also sets
        /// the new video's Play to FromTrigger and its StartTime to 0 before the Guid is selected.
        /// </summary>
        void ProcessAddedVideoClip(ActionSubType subtype){
                Guid guid = Guid.Empty;
                if (videoclip != null)
                {
                    guid = videoclip.Guid;
                    if (Data.Action == Action.playMedia || Data.Action == Action.pauseMedia || Data.Action == Action.stopMedia)
                    {
                        LoadMedia(comboBoxActionObject);
                        Data.ActionSubType = subtype;
						videoclip.Play = Zaldaren.Enums.PlayMovie.FromTrigger;
						videoclip.StartTime = 0;
                    }
                    if (Data.OnStringEvent == "OnMediaComplete")
                    {
                        LoadMedia(comboBoxEventObject);
                    }
                }else if (Data.Action == Action.playMedia){
                    guid = Data.PlayVideoGuid;
                }else if (Data.Action == Action.pauseMedia){
                    guid = Data.PauseVideoGuid;
                }else if (Data.Action == Action.stopMedia){
                    guid = Data.StopVideoGuid;
                }
                if (Data.OnStringEvent == "OnMediaComplete"){
                    comboBoxEventObject.SelectedIndex = FindIndexOfGuid(comboBoxEventObject, guid);
                }else{
                    comboBoxActionObject.SelectedIndex = FindIndexOfGuid(comboBoxActionObject, guid);
                }
        }

		/// <summary>
		/// Acts on a command row picked in the action-object combo. When the row holds a
		/// CommandBase, its own ActionSubType takes the place of Data.ActionSubType. MediaSound and
		/// MediaVideo then add and select a clip, sub-slide and timeline actions create a new
		/// SubSlide on the current slide, and every other action opens a file dialog.
		/// </summary>
		private void HandleNewObject(TriggerWizardComboItem item){
			Zaldaren.Enums.ActionSubType subtype = Data.ActionSubType;
			if(item != null && item.Object != null && item.Object is CommandBase){
				subtype = item.ActionSubType;
			}
			if (subtype == Zaldaren.Enums.ActionSubType.MediaSound){
				AddSoundClip(item);
				ProcessAddedSoundClip(subtype);
			}else if(subtype == Zaldaren.Enums.ActionSubType.MediaVideo){
				AddVideoClip(item);
				ProcessAddedVideoClip(subtype);
			}else if (Data.Action == Action.showSubSlide || Data.Action == Action.hideSubSlide){
				// create a new subslide
                Zaldaren.Timeline.Interfaces.Model.ITimeManager current = ProjectProvider.CurrentSlideBase as Zaldaren.Timeline.Interfaces.Model.ITimeManager;
                // The finally block puts back the time manager that was selected on entry, even if
                // creating the sub-slide or reloading the list throws.
                try{
                    ISubSlide subs;
                    if(Features.ModelChangeSlides.IsAvailable()){
                        subs = new SubSlide(ProjectProvider.CurrentSlide.SubSlides);
                    }else{
                        subs = new SubSlide(ProjectProvider.CurrentSlide.SubSlides);
                    }
                    // The list is reloaded after the SubSlide is constructed so that its Guid can
                    // be found and selected.
                    LoadSubSlides(comboBoxActionObject, false, true);
                    comboBoxActionObject.SelectedIndex = FindIndexOfGuid(comboBoxActionObject, subs.Guid);
                }finally{
                    ProjectProvider.CurrentSlide.SetSelectedTimeManager(current,  Zaldaren.Timeline.Interfaces.Model.TimeManagerChangeReason.None);
                }
			}else if (Data.Action == Action.ResumeTimeline || Data.Action == Action.PauseTimeline){
				// create a new subslide
                Zaldaren.Timeline.Interfaces.Model.ITimeManager current = ProjectProvider.CurrentSlideBase as Zaldaren.Timeline.Interfaces.Model.ITimeManager;
                try{
                    ISubSlide subs;
                    if(Features.ModelChangeSlides.IsAvailable()){
                        subs = new SubSlide(ProjectProvider.CurrentSlide.SubSlides);
                    }else{
                        subs = new SubSlide(ProjectProvider.CurrentSlide.SubSlides);
                    }
                    // Same sequence as the sub-slide branch: create, reload, select by Guid, then
                    // restore the time manager that was selected on entry.
                    LoadSubSlides(comboBoxActionObject, false, true);
                    comboBoxActionObject.SelectedIndex = FindIndexOfGuid(comboBoxActionObject, subs.Guid);
                }finally{
                    ProjectProvider.CurrentSlide.SetSelectedTimeManager(current,  Zaldaren.Timeline.Interfaces.Model.TimeManagerChangeReason.None);
                }
			}else{
                this.OpenFile();
            }
		}


        /// <summary>
        /// Shows an open-file dialog seeded with textBoxEx.Text and writes the chosen path back
        /// only on OK, so cancelling leaves the text unchanged. viewmode is passed by reference to
        /// the helper that shows the dialog.
        /// </summary>
        void OpenFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = false;
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                dialog.Filter = Zaldaren.Resources.Properties.Resources.AllFilesFilter;
                dialog.FileName = textBoxEx.Text;
                
                if (Windows.Forms.VisualStyles.Dialog.ShowDialog(dialog, ref viewmode) == DialogResult.OK)
                {
                    textBoxEx.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Writes the action-object choice into the Data field that matches Data.Action and reloads
        /// the combos that depend on it. Changes made while LoadingData is set, or with no selected
        /// item, are ignored.
        /// </summary>
        private void ComboBoxActionObjectSelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            ComboBox combo = sender as ComboBox;
            if (combo == null) return;
            if (combo.SelectedItem == null) return;
            TriggerWizardComboItem item = (TriggerWizardComboItem)combo.SelectedItem;
            // A non-selectable row is stepped over by changing SelectedIndex, which raises this
            // handler again for the new row. With up set and the row above at index 1 or more, it
            // moves up; otherwise it moves down if a row exists. Example: with up set at row 1, 0
            // > 0 fails, so the selection moves to row 2.
            if(!item.CanSelect)
			{
                if (up && combo.SelectedIndex - 1 > 0)
                {
                    up = false;
                    combo.SelectedIndex = combo.SelectedIndex - 1;
                }else{
                
                    if ( combo.SelectedIndex + 1 <= combo.Items.Count - 1 )
                    {
                        combo.SelectedIndex = combo.SelectedIndex + 1;
                    }
                }
				return;
			}
            // Command rows create a new object instead of pointing at an existing one, so they
            // bypass the Data updates below.
            if (item.Object is BaseCommand)
            {
                HandleNewObject(item);
				return;
            }
            // For slide jumps, a subtype row (previous or next) stores only the subtype. Any other
            // row sets the subtype to Me and stores a target Guid.
            if (Data.Action == Action.jumpToSlide)
            {
                if (item.Object is ActionSubType)
                {
                    ActionSubType sub = (ActionSubType)item.Object;
                    this.Data.ActionSubType = sub;
                }
                else
                {
                    this.Data.ActionSubType = ActionSubType.Me;
                    // A row without a Guid stores nothing, unless it also carries no object, as
                    // the blank first row does; that case clears the target.
                    if (item.Guid == Guid.Empty)
                    {
                        if (item.Object == null)
                        {
                            this.Data.JumpToSlideGuid = Guid.Empty;
                        }
                        return;
                    }
                    IBranchItem b = (IBranchItem)item.Object;
                    // When the chosen branch item is not an ISlide but has a child list, the Guid
                    // of a neighbouring row is stored instead. That is the row above when moving
                    // up with index 2 or more, and otherwise the row below. Example: with up set
                    // at index 3, the Guid of row 2 is stored.
                    if (!(b is ISlide) && b.List != null)
                    {
                        if (up && combo.SelectedIndex - 1 > 0)
                        {
                            this.Data.JumpToSlideGuid = ((TriggerWizardComboItem)combo.Items[combo.SelectedIndex - 1]).Guid;
                        }
                        else
                        {
                            this.Data.JumpToSlideGuid = ((TriggerWizardComboItem)combo.Items[combo.SelectedIndex + 1]).Guid;
                        }
                        up = false;
                    }
                    else
                    {
                        this.Data.JumpToSlideGuid = item.Guid;
                    }
                }
                    
            }
            else if (Data.Action == Action.LightboxSlide)
            {
                // Follows the same rules as jumpToSlide but writes LightBoxSlideGuid.
                if (item.Object is ActionSubType)
                {
                    ActionSubType sub = (ActionSubType)item.Object;
                    this.Data.ActionSubType = sub;
                }
                else
                {
                    this.Data.ActionSubType = ActionSubType.Me;
                    if (item.Guid == Guid.Empty)
                    {
                        if (item.Object == null)
                        {
                            this.Data.LightBoxSlideGuid = Guid.Empty;
                        }
                        return;
                    }
                    IBranchItem b = (IBranchItem)item.Object;
                    if (!(b is ISlide) && b.List != null)
                    {
                        if (up && combo.SelectedIndex - 1 > 0)
                        {
                            this.Data.LightBoxSlideGuid = ((TriggerWizardComboItem)combo.Items[combo.SelectedIndex - 1]).Guid;
                        }
                        else
                        {
                            this.Data.LightBoxSlideGuid = ((TriggerWizardComboItem)combo.Items[combo.SelectedIndex + 1]).Guid;
                        }
                        up = false;
                    }
                    else
                    {
                        this.Data.LightBoxSlideGuid = item.Guid;
                    }
                }
                    
            }
            else if (Data.Action == Action.jumpToScene)
            {
                // Scene targets are stored directly, with no neighbouring-row redirection.
                if (item.Object is ActionSubType)
                {
                    ActionSubType sub = (ActionSubType)item.Object;
                    this.Data.ActionSubType = sub;
                }
                else
                {
                    this.Data.ActionSubType = ActionSubType.Me;
                    if (item.Guid == Guid.Empty)
                    {
                        if (item.Object == null)
                        {
                            this.Data.JumpToSceneGuid = Guid.Empty;
                        }
                        return;
                    }
                    this.Data.JumpToSceneGuid = item.Guid;
                }
            }
            else if (Data.Action == Action.showSubSlide)
                this.Data.ShowSubSlideGuid = item.Guid;

            else if (Data.Action == Action.hideSubSlide)
            {
                // Hide, resume and pause store the row's own subtype together with its Guid.
                this.Data.ActionSubType = item.ActionSubType;
                this.Data.HideSubSlideGuid = item.Guid;
            }
            else if (Data.Action == Action.ResumeTimeline)
            {
                this.Data.ActionSubType = item.ActionSubType;
                this.Data.ResumeTimelineGuid = item.Guid;
            }
            else if (Data.Action == Action.PauseTimeline)
            {
                this.Data.ActionSubType = item.ActionSubType;
                this.Data.PauseTimelineGuid = item.Guid;
            }
            else if (Data.Action == Action.changeShapeState)
            {
                // Player control buttons keep their target in FrameStateGuid and other shapes in
                // SetShapeStateGuid. The other field is cleared so that only one target is set.
                if (item.TypeName == "PlayerControlButton")
                {
                    this.Data.FrameStateGuid = item.Guid;
                    this.Data.SetShapeStateGuid = Guid.Empty;
                }
                else
                {
                    this.Data.FrameStateGuid = Guid.Empty;
                    this.Data.SetShapeStateGuid = item.Guid;
                }
                // The target-state combo is refilled for the newly chosen shape.
                LoadStatesForShape(comboBoxToState, item);
            }
            else if (Data.Action == Action.playMedia)
            {
                // An unassigned row keeps the current Data.ActionSubType, so its Guid is stored
                // under the sound or video field already in use. An assigned row brings its own
                // subtype.
                ActionSubType sub = item.ActionSubType;
                if (item.IsUnassigned)
                {
                    sub = this.Data.ActionSubType;
                }
                else
                {
                    this.Data.ActionSubType = item.ActionSubType;
                }
                if (sub == ActionSubType.MediaSound)
                {
                    this.Data.PlaySoundGuid = item.Guid;
                }
                else if (sub == ActionSubType.MediaVideo)
                {
                    this.Data.PlayVideoGuid = item.Guid;
                    this.Data.ActionSubType = ActionSubType.MediaVideo;
                }
            }
            else if (Data.Action == Action.pauseMedia)
            {
                ActionSubType sub = item.ActionSubType;
                if (item.IsUnassigned)
                {
                    sub = this.Data.ActionSubType;
                }
                else
                {
                    this.Data.ActionSubType = item.ActionSubType;
                }
                if (sub == ActionSubType.MediaSound)
                {
                    this.Data.PauseSoundGuid = item.Guid;
                }
                else if (sub == ActionSubType.MediaVideo)
                {
                    this.Data.PauseVideoGuid = item.Guid;
                }
            }
            else if (Data.Action == Action.stopMedia)
            {
                ActionSubType sub = item.ActionSubType;
                if (item.IsUnassigned)
                {
                    sub = this.Data.ActionSubType;
                }
                else
                {
                    this.Data.ActionSubType = item.ActionSubType;
                }
                if (sub == ActionSubType.MediaSound)
                {
                    this.Data.StopSoundGuid = item.Guid;
                }
                else if (sub == ActionSubType.MediaVideo)
                {
                    this.Data.StopVideoGuid = item.Guid;
                }

            }
            else if (Data.Action == Action.submitInteraction)
            {
                // Stores the interaction to submit; the row's Guid is used as it is.
                this.Data.SubmitInteractionGuid = item.Guid;
            }
            else if (Data.Action == Action.adjustVar){
                this.Data.VariableGuid = item.Guid;
                // The operators and the value-or-variable choices depend on the chosen variable,
                // so both are reloaded.
                LoadOperators(comboBoxOperators, item.Guid, true);
                LoadValueOrVariable(ValueOrVariableCombo);
            }
            else if (Data.Action == Action.Move){
                this.Data.MoveShapeGuid = item.Guid;
                LoadMotionPathsForShape(comboBoxMotionPath, item);
            }
            // DataChange is raised only when updatecount is zero, that is, outside batched
            // updates.
            if(updatecount == 0)
            {
                DataChange(false);
            }
            // UpdateVarUi runs after DataChange and gets null when the row holds no IVariable. It
            // then skips the typed editors but still refreshes the operator selection and the
            // layout.
            if (Data.Action == Action.adjustVar){
                UpdateVarUi(item.Object as IVariable);
            }
        }


        /// <summary>
        /// Looks up a variable by Guid in the trigger's project and returns the first match. It
        /// returns null when there is no trigger, no project or no match.
        /// </summary>
        IVariable GetVariableFromGuid(Guid guid){
            if(this.ITrigger != null && this.ITrigger.Project != null){
                return this.ITrigger.Project.Variables.FirstOrDefault( var => var.Guid == guid );
            }else{
                return null;
            }
        }

        /// <summary>
        /// The spin box shows only for adjustVar on a Number variable, with the first
        /// value-or-variable entry (index 0) chosen and the operators visible.
        /// </summary>
        bool GetSpinButtonVisible{
            get {
                bool visible = false;
                if (Data.Action == Action.adjustVar){
                    IVariable variable = GetVariableFromGuid(this.Data.VariableGuid);
                    if(variable != null){
                        visible = variable.VariableDataType == VariableDataType.Number && ValueOrVariableCombo.SelectedIndex == 0;
                    }
                    if (!OperatorsVisible()){
                        visible = false;
                    }
                }
                return visible;
            }
        }



        /// <summary>
        /// The random-range panel follows the same rules as the spin box but needs the third entry
        /// (index 2) to be chosen.
        /// </summary>
        bool GetRandomPanelVisible{
            get {
                bool visible = false;
                if (Data.Action == Action.adjustVar){
                    IVariable variable = GetVariableFromGuid(this.Data.VariableGuid);
                    if(variable != null){
                        visible = variable.VariableDataType == VariableDataType.Number && ValueOrVariableCombo.SelectedIndex == 2;
                    }
                    if (!OperatorsVisible()){
                        visible = false;
                    }
                }
                return visible;
            }
        }

        /// <summary>
        /// The true/false combo shows for a Boolean variable with entry 0 chosen. Unlike the two
        /// properties above, it does not check OperatorsVisible.
        /// </summary>
        bool GetVariableBoolComboVisible{
            get {
                bool visible = false;
                if (Data.Action == Action.adjustVar){
                    IVariable variable = GetVariableFromGuid(this.Data.VariableGuid);
                    if(variable != null){
                        visible = variable.VariableDataType == VariableDataType.Boolean && ValueOrVariableCombo.SelectedIndex == 0;
                    }
                }
                return visible;
            }
        }

        /// <summary>
        /// Loads the editor that matches the variable's type with the values stored in Data, then
        /// selects the stored operator by its description. A Boolean compares BoolValue with "True"
        /// ignoring case, so "true" and "TRUE" both select the first row.
        /// </summary>
        void UpdateVarUi(IVariable variable){
            if(variable != null){
                switch (variable.VariableDataType) {
                    case VariableDataType.Boolean:
                        this.LoadTrueFalse(this.trigger.Data.BoolValue.Equals(true.ToString(), StringComparison.OrdinalIgnoreCase));
                    break;
                    case VariableDataType.Number:
                        spinButtonTime.PostFix = string.Empty;
                        // The spin box is opened to the full double range so that any stored
                        // DoubleValue can be shown. The random bounds are capped at int.MaxValue.
                        spinButtonTime.Minimum = double.MinValue;
                        spinButtonTime.Maximum = double.MaxValue;
                        spinButtonTime.Value = this.Data.DoubleValue;

                        spinButtonRandomMin.Maximum = int.MaxValue;
                        spinButtonRandomMax.Maximum = int.MaxValue;

                        spinButtonRandomMin.Value = this.Data.RandomMin;
                        spinButtonRandomMax.Value = this.Data.RandomMax;
                    break;
                    case VariableDataType.String:
                        textBoxEx.Text = this.Data.VariableValue1;
                    break;
                }
            }
            comboBoxOperators.SelectedIndex = FindIndexOfDisplayName(comboBoxOperators, OperatorsInfo.GetDescription(this.Data.VariableOperator));
            UpdateToggleUI();
            this.UpdateUiLayout();
        }

        /// <summary>
        /// Shows the value-or-variable controls when the selected operator is not None, or, with no
        /// operator selected, when the action is adjustVar. OperatorsVisible must also hold.
        /// </summary>
        void UpdateToggleUI(){
            TriggerWizardComboItem item = (TriggerWizardComboItem)comboBoxOperators.SelectedItem;
            bool visible;
            if(item != null){
                visible = (Operators)item.Object != Operators.None;
            }else{
                visible = Data.Action == Action.adjustVar;
            }
            visible = visible && OperatorsVisible();
             
            ValueOrVariableCombo.Visible = visible;
            labelVarvalue.Visible = visible;
            // When the controls are hidden, ValueOrVariableCombo is moved to index 1 and
            // comboboxVariable1 reselects the variable held in Data.VariableGuid.
            if(!visible )
            {
                if ( ValueOrVariableCombo.Items.Count >= 1 )
                {
                    this.ValueOrVariableCombo.SelectedIndex = 1;
                }
                comboboxVariable1.SelectedIndex = FindIndexOfGuid(comboboxVariable1, Data.VariableGuid);
            }

            this.UpdateUiLayout();
        }
        /// <summary>
        /// Parses a stored boolean string ignoring case. Any text other than "True" in some casing
        /// gives false.
        /// </summary>
        void LoadTrueFalse(string booleanString){
            bool defaultvalue = booleanString.Equals(true.ToString(), StringComparison.OrdinalIgnoreCase);
            LoadTrueFalse(defaultvalue);
        }
        /// <summary>
        /// Rebuilds the combo with True at index 0 and False at index 1, so the default maps
        /// straight to an index. BeginUpdate and EndUpdate stop the list from redrawing after each
        /// add.
        /// </summary>
        void LoadTrueFalse(bool defaultvalue = true){
            comboBoxVarTrueFalse.BeginUpdate();
            try{
                comboBoxVarTrueFalse.Items.Clear();
                comboBoxVarTrueFalse.Items.Add(new TriggerWizardComboItem(Guid.Empty, true,  BooleanInfo.ToLocalizedString(true)));
                comboBoxVarTrueFalse.Items.Add(new TriggerWizardComboItem(Guid.Empty, false,  BooleanInfo.ToLocalizedString(false)));
            }finally{
                comboBoxVarTrueFalse.EndUpdate();
            }
            comboBoxVarTrueFalse.SelectedIndex = defaultvalue ? 0 : 1;
        }

        /// <summary>
        /// Stores the chosen operator in Data and then refreshes which value controls are shown.
        /// </summary>
        private void ComboBoxOperatorsSelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != comboBoxOperators.SelectedItem)
            {
                TriggerWizardComboItem item = (TriggerWizardComboItem)comboBoxOperators.SelectedItem;
                Data.VariableOperator = (Operators)item.Object;
                this.UpdateToggleUI();
            }
        }


        /// <summary>
        /// Turns the chosen row back into the save string for True or False. A row whose object is
        /// not the bool true saves False.
        /// </summary>
        private void ComboBoxVarTrueFalseSelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxVarTrueFalse.SelectedItem == null)
            {
                return;
            }
            TriggerWizardComboItem titem = (TriggerWizardComboItem)comboBoxVarTrueFalse.SelectedItem;
            Data.BoolValue =
                titem.Object is bool && (bool) titem.Object == true
                    ? BooleanInfo.GetSaveAsString(
                        Zaldaren.Design.Triggers.UI.Boolean.True)
                    : BooleanInfo.GetSaveAsString(
                        Zaldaren.Design.Triggers.UI.Boolean.False);
        }


        /// <summary>
        /// Reacts to a change in the action combo. It steps over non-selectable rows in the same
        /// way as the action-object handler, then updates the label and, when updatecount is zero,
        /// Data.Action. After that the action-object list, the events and the event index are
        /// reloaded in that order for the new action.
        /// </summary>
        private void UpdateActionState()
        {
            if (comboBoxAction != null)
                if (comboBoxAction.SelectedItem != null && comboBoxAction.SelectedItem is TriggerWizardComboItem)
                {
                    if(!((TriggerWizardComboItem)comboBoxAction.SelectedItem).CanSelect ){
                        if (up && comboBoxAction.SelectedIndex - 1 > 0)
                        {
                            up = false;
                            comboBoxAction.SelectedIndex = comboBoxAction.SelectedIndex - 1;
                        }else{
                
                            if ( comboBoxAction.SelectedIndex + 1 <= comboBoxAction.Items.Count - 1 )
                            {
                                comboBoxAction.SelectedIndex = comboBoxAction.SelectedIndex + 1;
                            }
                        }
                        return;
                    }

                    TriggerAction a = SelectedAction;
                    

                    labelActionObject.Text = a.UiLabelTitle;
                    if(updatecount == 0)
                    {
                        Data.Action = a.Action;
                        DataChange(false);
                    }
                    LoadOpenData(comboBoxActionObject);
                    LoadEvents();
                    UpdateOnEventIndex();
                }
        }

        /// <summary>
        /// Rebuilds a combo with a blank first row, then the previous and next shortcut rows that
        /// suit the action, then the branch tree. When the trigger has no project, the current
        /// project from ProjectProvider supplies the tree.
        /// </summary>
        void LoadBranchList(ComboBox combo, bool justparents, TriggerAction triggerAction)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem());
                switch (ActionInfo.GetAction(triggerAction.EnumName))
                {
                    case Action.jumpToSlide:
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, ActionSubType.JumpToPrevious, Zaldaren.Resources.Properties.Resources.PreviousSlide));
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, ActionSubType.JumpToNext, Zaldaren.Resources.Properties.Resources.NextSlide));
                        break;
                    case Action.jumpToScene:
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, ActionSubType.JumpToPrevious, Zaldaren.Resources.Properties.Resources.PreviousScene));
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, ActionSubType.JumpToNext, Zaldaren.Resources.Properties.Resources.NextScene));
                        break;
                    case Action.LightboxSlide:
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, ActionSubType.JumpToNext, Zaldaren.Resources.Properties.Resources.NextSlide));
                        break;
                }
                LoadBranchList(trigger.Project == null ? (IBranchList)ProjectProvider.Current : trigger.BranchList, combo, justparents);
            }
            finally
            {
                combo.EndUpdate();
            }
        }
        /// <summary>
        /// Adds branch items depth-first, each parent before its children. Sub-slides get no row,
        /// but their children are still visited. With justparents set, only the top level is added.
        /// Each branch item must also be an IBranchList, or the recursive cast throws.
        /// </summary>
        void LoadBranchList(IBranchList branchList, ComboBox combo, bool justparents)
        {
            IList sublist = branchList == null ? null : branchList.List;
            if (sublist == null) return;
            foreach (object item in sublist)
            {
                IBranchItem branchItem = item as IBranchItem;
                if (branchItem != null)
                {
                    //do not load sub slides
                    if (!(branchItem is Zaldaren.Design.ISubSlide))
                    {
                        // Slides get a row height of 48 and other branch items 24. Header status
                        // comes from IsBranchItemHeader.
                        TriggerWizardComboItem comboItem = new TriggerWizardComboItem(branchItem.Guid, branchItem,
                                                                                      branchItem.DisplayName,
                                                                                      IsBranchItemHeader(branchItem), true)
                        {
                            ItemHeight = branchItem is Zaldaren.Design.ISlide ? 48 : 24
                        };
                        combo.Items.Add(comboItem);
                    }
                    if (!justparents)
                    {
                        LoadBranchList((IBranchList)branchItem, combo, false);
                    }
                }
            }
        }
        /// <summary>
        /// Scenes count as headers only in the jumpToSlide and LightboxSlide lists. Everywhere else
        /// they are ordinary rows.
        /// </summary>
        bool IsBranchItemHeader(IBranchItem bitem)
        {
            return bitem is Zaldaren.Design.IScene && (Data.Action == Action.jumpToSlide || Data.Action == Action.LightboxSlide);

        }
        int FindIndexOfGuid(ComboBox combo, Guid guid)
        {
            return FindIndexOfGuid(combo.Items, guid);
        }

        int FindIndexOfGuid(CheckedListBox listbox, Guid guid)
        {
            return FindIndexOfGuid(listbox.Items, guid);
        }

        /// <summary>
        /// Guid.Empty selects row 0, or gives -1 on an empty list. Any other Guid returns the index
        /// of the first TriggerWizardComboItem with that Guid, or -1 if none has it; entries of
        /// other types are skipped.
        /// </summary>
        int FindIndexOfGuid(IList list, Guid guid)
        {
            if (guid == Guid.Empty)
            {
                return list.Count > 0 ? 0 : -1;
            }
            for (int i = 0; i <= list.Count - 1; i++)
            {
                if (list[i] is TriggerWizardComboItem && ((TriggerWizardComboItem)list[i]).Guid == guid)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns the index of the first row that carries the given subtype, or -1 if no row does.
        /// </summary>
        int FindIndexOfSubType(ComboBox combo, ActionSubType subtype)
        {
            for (int i = 0; i <= combo.Items.Count - 1; i++)
            {
                if (combo.Items[i] is TriggerWizardComboItem && ((TriggerWizardComboItem)combo.Items[i]).ActionSubType == subtype)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// With null or empty text, returns the first selectable item. Otherwise it returns the
        /// first item whose DisplayName equals the text ignoring case, so "score" matches "Score".
        /// Returns -1 when nothing matches.
        /// </summary>
        static int FindIndexOfDisplayName(ComboBox combo, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                //find first selectable item of type TriggerWizardComboItem
                for (int i = 0; i <= combo.Items.Count - 1; i++)
                {
                    TriggerWizardComboItem item = combo.Items[i] as TriggerWizardComboItem;
                    if (item != null && item.CanSelect)
                    {
                        return i;
                    }
                }
                return -1;
            }
            for (int i = 0; i <= combo.Items.Count - 1; i++)
            {
                if (combo.Items[i] is TriggerWizardComboItem && string.Compare(((TriggerWizardComboItem)combo.Items[i]).DisplayName, text, true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
