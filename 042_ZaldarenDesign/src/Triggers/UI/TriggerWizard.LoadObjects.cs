/*
 * Fills the trigger wizard's combo boxes that choose an action's target and the object that raises
 * the event, then selects the entry that matches the stored trigger data. LoadOpenData branches on
 * Data.Action, calls the matching loader (branch list, sub-slides, timelines, media, shapes,
 * variables, interactions, custom actions, course completion) and restores the selection through
 * FindIndexOfGuid or FindIndexOfSubType. Most loaders clear the combo, add a blank first item and
 * then the real entries, all between BeginUpdate and EndUpdate. Some branches also write a
 * corrected ActionSubType back into Data. LoadAllShapes separately rebuilds comboBoxEventObject
 * from the current slide and its navigation, then selects an entry through a chain of fallbacks.
 */
using Zaldaren.Collections;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Internal;
using Zaldaren.Licensing;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.Triggers.UI
{
    public partial class TriggerWizard : BaseDialogForm
    {
        /// <summary>
        /// Restores the action-target controls from Data. A null Data leaves the combo untouched.
        /// When IsOpenAction rejects the action, the only effect is that the combo is enabled
        /// inside the load bracket.
        /// </summary>
        private void LoadOpenData(ComboBox combo)
        {
            if (Data == null)
            {
                return;
            }
            // The finally block pairs this call with EndLoadData on every exit path, including the
            // early return for custom actions and any exception thrown by a loader.
            BeginLoadData();
            try
            {
                combo.Enabled = true;
                if (IsOpenAction(Data.Action))
                {
                    var action = TriggerActions.FindByAction(Data.Action);
                    // Custom actions are checked before the built-in branches below, and the
                    // return that follows skips all of them.
                    if (action != null && action.IsCustomAction)
                    {
                        LoadCustomActionItems(combo, action);
                        // When CustomActionData is null, the lookup uses Guid.Empty instead of a
                        // stored id.
                        combo.SelectedIndex = FindIndexOfGuid(combo, Data.CustomActionData != null ? Data.CustomActionData.Guid : Guid.Empty);
                        return;
                    }

                    if (Data.Action == Action.jumpToSlide)
                    {
                        LoadBranchList(combo, false, TriggerActions.FindByAction(Data.Action));

                        // Previous and next are selected by the fixed positions 1 and 2, so these
                        // cases depend on the order in which LoadBranchList adds its entries.
                        switch (Data.ActionSubType)
                        {
                            case Zaldaren.Enums.ActionSubType.JumpToPrevious:
                                combo.SelectedIndex = 1;
                                break;
                            case Zaldaren.Enums.ActionSubType.JumpToNext:
                                combo.SelectedIndex = 2;
                                break;
                            default:
                            {
                                // Math.Max turns a missing slide (-1) into index 0, so a deleted
                                // target selects the first entry instead of leaving the combo
                                // without a selection.
                                combo.SelectedIndex = System.Math.Max(FindIndexOfGuid(combo, Data.JumpToSlideGuid), 0);
                                break;
                            }
                        }
                    }
                    else if (Data.Action == Action.LightboxSlide)
                    {
                        // The lightbox navigation option is kept in a separate checkbox. It is set
                        // before the list is loaded.
                        checkBoxOption.Checked = Data.LightBoxShowNavigation;
                        LoadBranchList(combo, false, TriggerActions.FindByAction(Data.Action));

                        // The lightbox list has only a "next" slot, so JumpToNext maps to index 1
                        // rather than the index 2 used for slides.
                        if (Data.ActionSubType == Zaldaren.Enums.ActionSubType.JumpToNext)
                        {
                            combo.SelectedIndex = 1;
                        }
                        else
                        {
                            combo.SelectedIndex = FindIndexOfGuid(combo, Data.LightBoxSlideGuid);
                        }
                    }
                    else if (Data.Action == Action.jumpToScene)
                    {
                        LoadBranchList(combo, true, TriggerActions.FindByAction(Action.jumpToScene));
                        switch (Data.ActionSubType)
                        {
                            case Zaldaren.Enums.ActionSubType.JumpToPrevious:
                                {
                                    combo.SelectedIndex = 1;
                                    break;
                                }
                            case Zaldaren.Enums.ActionSubType.JumpToNext:
                                {
                                    combo.SelectedIndex = 2;
                                    break;
                                }
                            default:
                                // Unlike the slide case, this lookup is not clamped: a scene that
                                // is not in the list gives -1 and leaves nothing selected.
                                combo.SelectedIndex = FindIndexOfGuid(combo, Data.JumpToSceneGuid);
                                break;
                        }
                    }
                    else if (Data.Action == Action.showSubSlide)
                    {
                        // The list is loaded without the "this layer" entry, and the target is
                        // restored from ShowSubSlideGuid.
                        LoadSubSlides(combo, false);
                        if (Data.ActionSubType == Zaldaren.Enums.ActionSubType.Me && Data.Action == Action.hideSubSlide)
                        {
                            combo.SelectedIndex = FindIndexOfSubType(combo, Zaldaren.Enums.ActionSubType.Me);
                        }
                        else
                        {
                            // A ShowSubSlideGuid that is not in the list yields -1, which leaves
                            // the combo without a selection.
                            combo.SelectedIndex = FindIndexOfGuid(combo, Data.ShowSubSlideGuid);
                        }
                    }
                    else if (Data.Action == Action.hideSubSlide)
                    {
                        // With addThisLayer set, a "this layer" entry tagged Me is added only when
                        // the current slide is a layer or has a Feedback role.
                        LoadSubSlides(combo, true);
                        // A stored Me target may have no matching entry here. Example: on an
                        // ordinary slide, FindIndexOfSubType returns -1, so Data is downgraded to
                        // Specific and Math.Max(-1, 0) selects the blank first item.
                        if (Data.ActionSubType == Zaldaren.Enums.ActionSubType.Me)
                        {
                            int index = FindIndexOfSubType(combo, Zaldaren.Enums.ActionSubType.Me);
                            if (index == -1)
                            {
                                Data.ActionSubType = Zaldaren.Enums.ActionSubType.Specific;
                            }
                            combo.SelectedIndex = System.Math.Max(index, 0);
                        }
                        else if (this.Trigger.Data.Action != Action.hideSubSlide)
                        {
                            // A slide whose own role or whose master's role is "Feedback" is
                            // treated like a layer, so hiding "this layer" becomes the default.
                            var forceThisSlide = (Shapes?.Slide != null && (Shapes.Slide.Role == "Feedback" || Shapes.Slide.MasterSlide.Role == "Feedback"));
                            if ((Shapes != null && Shapes.Slide is ISubSlide) || forceThisSlide)
                            {
                                combo.SelectedIndex = FindIndexOfSubType(combo, Zaldaren.Enums.ActionSubType.Me);
                                Data.ActionSubType = Zaldaren.Enums.ActionSubType.Me;
                            }
                            else
                            {
                                // On an ordinary slide the default is the blank first entry, and
                                // Data is set to Specific to match it.
                                combo.SelectedIndex = 0;
                                Data.ActionSubType = Zaldaren.Enums.ActionSubType.Specific;
                            }
                        }
                        else
                        {
                            var forceThisSlide = (Shapes?.Slide != null && (Shapes.Slide.Role == "Feedback" || Shapes.Slide.MasterSlide.Role == "Feedback"));
                            // This branch restores an existing hide trigger. A Specific target
                            // whose layer is still listed is selected directly; otherwise the code
                            // falls back to Me on a layer or feedback slide.
                            int guidSlide = FindIndexOfGuid(combo, Data.HideSubSlideGuid);
                            if (Data.ActionSubType == Zaldaren.Enums.ActionSubType.Specific && guidSlide != -1)
                            {
                                combo.SelectedIndex = guidSlide;
                            }
                            else if ((Shapes != null && Shapes.Slide is ISubSlide) || forceThisSlide)
                            {
                                combo.SelectedIndex = FindIndexOfSubType(combo, Zaldaren.Enums.ActionSubType.Me);
                                Data.ActionSubType = Zaldaren.Enums.ActionSubType.Me;
                            }
                            else
                            {
                                // When the stored layer no longer exists, guidSlide is -1 and the
                                // combo is left without a selection.
                                combo.SelectedIndex = guidSlide;
                            }
                        }
                    }
                    else if (Data.Action == Action.ResumeTimeline || Data.Action == Action.PauseTimeline)
                    {
                        // Pause and resume keep their timeline ids in separate fields, so the
                        // field is chosen from the action before the list is loaded.
                        var timelineGuid = Data.Action == Action.ResumeTimeline ? Data.ResumeTimelineGuid : Data.PauseTimelineGuid;
                        LoadTimelines(combo);
                        combo.SelectedIndex = FindIndexOfGuid(combo, timelineGuid);
                    }
                    else if (Data.Action == Action.changeShapeState)
                    {
                        LoadVisibleShapes(combo);
                        // An empty SetShapeStateGuid falls back to FrameStateGuid, so either field
                        // can identify the shape whose state changes.
                        var guid = Data.SetShapeStateGuid != Guid.Empty ? Data.SetShapeStateGuid : Data.FrameStateGuid;
                        combo.SelectedIndex = FindIndexOfGuid(combo, guid);
                        // SelectedItem is null when the shape was not found (index -1). The state
                        // list is loaded only for a found shape, and a state is matched by the
                        // LocalName of a ShapeStateName built from the stored name.
                        var item = (TriggerWizardComboItem)combo.SelectedItem;
                        if (item != null)
                        {
                            LoadStatesForShape(comboBoxToState, item);
                            comboBoxToState.SelectedIndex = FindIndexOfDisplayName(comboBoxToState, new ShapeStateName(Data.SetShapeStateName).LocalName);
                        }
                    }
                    else if (Data.Action == Action.playMedia)
                    {
                        // LoadMedia makes its own selection first; the lines below replace it.
                        // Play, pause and stop each keep separate video and sound fields, and
                        // ActionSubType decides which field is read.
                        LoadMedia(combo);

                        if (Data.ActionSubType == Zaldaren.Enums.ActionSubType.MediaVideo)
                        {
                            combo.SelectedIndex = FindIndexOfGuid(combo, Data.PlayVideoGuid);
                        }
                        else if (Data.ActionSubType == Zaldaren.Enums.ActionSubType.MediaSound)
                        {
                            combo.SelectedIndex = FindIndexOfGuid(combo, Data.PlaySoundGuid);
                        }
                        else
                        {
                            // Any other subtype selects the blank first entry.
                            combo.SelectedIndex = 0;
                        }
                    }
                    else if (Data.Action == Action.pauseMedia)
                    {
                        LoadMedia(combo);

                        if (Data.ActionSubType == Zaldaren.Enums.ActionSubType.MediaVideo)
                        {
                            combo.SelectedIndex = FindIndexOfGuid(combo, Data.PauseVideoGuid);
                        }
                        else if (Data.ActionSubType == Zaldaren.Enums.ActionSubType.MediaSound)
                        {
                            combo.SelectedIndex = FindIndexOfGuid(combo, Data.PauseSoundGuid);
                        }
                        else
                        {
                            combo.SelectedIndex = 0;
                        }
                    }
                    else if (Data.Action == Action.stopMedia)
                    {
                        LoadMedia(combo);

                        if (Data.ActionSubType == Zaldaren.Enums.ActionSubType.MediaVideo)
                        {
                            combo.SelectedIndex = FindIndexOfGuid(combo, Data.StopVideoGuid);
                        }
                        else if (Data.ActionSubType == Zaldaren.Enums.ActionSubType.MediaSound)
                        {
                            combo.SelectedIndex = FindIndexOfGuid(combo, Data.StopSoundGuid);
                        }
                        else
                        {
                            combo.SelectedIndex = 0;
                        }
                    }
                    else if (Data.Action == Action.jumpToFileUrl)
                    {
                        // The same text box serves file/URL, email and JavaScript actions. Only
                        // the file/URL value is passed through UrlHelper.ValidateFileOrUrl before
                        // it is shown.
                        textBoxEx.Text = UrlHelper.ValidateFileOrUrl(Data.Open);
                    }
                    else if (Data.Action == Action.sendEmail)
                    {
                        textBoxEx.Text = Data.Email;
                    }
                    else if (Data.Action == Action.executeJavaScript)
                    {
                        textBoxEx.Text = Data.JavaScript;
                    }
                    else if (Data.Action == Action.adjustVar)
                    {
                        // The variable must be selected first, because the operator list and the
                        // second variable list are built from the selected item. If no variable is
                        // found, item is null, the operator list is not reloaded, and null is
                        // passed on to the second list.
                        LoadVariables(combo, null, VariableAccess.readwrite, false);
                        combo.SelectedIndex = FindIndexOfGuid(combo, Data.VariableGuid);
                        var item = combo.SelectedItem as TriggerWizardComboItem;
                        if (item != null)
                        {
                            LoadOperators(comboBoxOperators, (Guid)item.Guid, false);
                            UpdateVarUi(item.Object as IVariable);
                        }
                        LoadValueOrVariable(ValueOrVariableCombo);
                        LoadVariables(comboboxVariable1, item, VariableAccess.readwrite, true);
                        comboboxVariable1.SelectedIndex = FindIndexOfGuid(comboboxVariable1, Data.Variable1Guid);
                        // The toggle UI is updated last, after the operator, value and variable
                        // controls all hold their restored values.
                        UpdateToggleUI();
                    }
                    else if (Data.Action == Action.Move)
                    {
                        // Motion paths belong to a shape, so the path combo is filled only once a
                        // shape from the list is selected.
                        LoadShapesThatSupportMotionPaths(combo);
                        combo.SelectedIndex = FindIndexOfGuid(combo, Data.MoveShapeGuid);
                        var item = (TriggerWizardComboItem)combo.SelectedItem;
                        if (item != null)
                        {
                            LoadMotionPathsForShape(comboBoxMotionPath, item);
                            comboBoxMotionPath.SelectedIndex = FindIndexOfGuid(comboBoxMotionPath, Data.MotionPathGuid);
                        }
                    }
                    else if (Data.Action == Action.submitInteraction)
                    {
                        LoadInteractions(combo);
                        combo.SelectedIndex = FindIndexOfGuid(combo, Data.SubmitInteractionGuid);
                    }
                    else if (Data.Action == Action.CompleteCourse)
                    {
                        // The completion status is selected inside LoadCompleteCourseOptions, so
                        // no lookup follows here.
                        LoadCompleteCourseOptions(combo);
                    }
                }
            }
            finally
            {
                EndLoadData();
            }
        }

        /// <summary>
        /// Offers exactly two entries and no blank item. Both carry Guid.Empty, so the selection is
        /// by position: with PositiveCompletionStatus false, index 1 (the incomplete/failed entry)
        /// is selected. The combo is also enabled.
        /// </summary>
        private void LoadCompleteCourseOptions(ComboBox combo)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, true, Zaldaren.Design.Properties.Resources.CompletedPassed));
                combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, false, Zaldaren.Design.Properties.Resources.IncompleteFailed));
                combo.SelectedIndex = Data.PositiveCompletionStatus ? 0 : 1;
                combo.Enabled = true;
            }
            finally
            {
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the media list in this order: blank item, video caption, the two video
        /// commands, video shapes, audio caption, the two audio commands, audio shapes. It keeps
        /// the previous selection by Guid, so reloading does not lose the user's choice.
        /// </summary>
        private void LoadMedia(ComboBox combo)
        {
            combo.BeginUpdate();
            try
            {
                Guid guid = Guid.Empty;
                if (combo.SelectedItem != null)
                {
                    // The direct cast throws if the selected item is not a TriggerWizardComboItem.
                    guid = ((TriggerWizardComboItem)combo.SelectedItem).Guid;
                }

                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem());
                AddGroup(combo, Zaldaren.Design.Properties.Resources.VideoGroup);
                AddCommandItem(combo, Zaldaren.Enums.ActionSubType.MediaVideo, "RibbonMovieFromFile");
                AddCommandItem(combo, Zaldaren.Enums.ActionSubType.MediaVideo, "RibbonMovieRecord");
                // The same list goes to both filters. FilterShapes may append the trigger itself
                // to it, and its IndexOf check stops the audio pass from appending it a second
                // time.
                var shapes = this.ITrigger.GetAvailableShapes();
                // The remembered guid is replaced by the trigger's own guid when the trigger is a
                // listed media shape and fires on OnMediaComplete.
                guid = AddVideoShapes(combo, shapes, guid);
                AddGroup(combo, Zaldaren.Design.Properties.Resources.AudioGroup);
                AddCommandItem(combo, Zaldaren.Enums.ActionSubType.MediaSound, "RibbonSoundFromFile");
                AddCommandItem(combo, Zaldaren.Enums.ActionSubType.MediaSound, "RibbonSoundRecord");
                guid = AddAudioShapes(combo, shapes, guid);
                // A guid that is not in the rebuilt list gives -1, leaving nothing selected.
                combo.SelectedIndex = FindIndexOfGuid(combo, guid);
            }
            finally
            {
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// Adds each filtered sound shape tagged MediaSound. Returns the incoming guid unchanged
        /// unless the trigger's own shape is among them and the event is OnMediaComplete; then it
        /// returns the trigger's guid so that shape is preselected.
        /// </summary>
        private Guid AddAudioShapes(ComboBox combo, System.Collections.Generic.List<IShape> pshapes, Guid guid)
        {
            Guid guid1 = guid;
            foreach (var shape in FilterShapes<Zaldaren.Design.Shapes.ISound>(this.ITrigger, pshapes, Data))
            {
                if (ReferenceEquals(shape, this.ITrigger) && this.ITrigger.SupportsEvent("OnMediaComplete") && Data.OnStringEvent == "OnMediaComplete")
                {
                    guid1 = this.ITrigger.Guid;
                }
                AddShapeItem(combo, Zaldaren.Enums.ActionSubType.MediaSound, shape);                
            }
            return guid1;
        }
        /// <summary>
        /// Adds a caption row with Guid.Empty and no object, used to separate the video and audio
        /// sections.
        /// </summary>
        private void AddGroup(ComboBox combo, string groupName)
        {
            combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, groupName, true, true));
        }
        /// <summary>
        /// Mirrors AddAudioShapes for video shapes, tagging each entry MediaVideo and returning the
        /// trigger's guid under the same OnMediaComplete condition.
        /// </summary>
        private Guid AddVideoShapes(ComboBox combo, System.Collections.Generic.List<IShape> pshapes, Guid guid)
        {
            Guid guid1 = guid;
            foreach (var shape in FilterShapes<Zaldaren.Design.Shapes.Controls.IVideoShape>(this.ITrigger, pshapes, Data))
            {
                if (ReferenceEquals(shape, this.ITrigger) && this.ITrigger.SupportsEvent("OnMediaComplete") && Data.OnStringEvent == "OnMediaComplete")
                {
                    guid1 = this.ITrigger.Guid;
                }
                AddShapeItem(combo, Zaldaren.Enums.ActionSubType.MediaVideo, shape);                
            }
            return guid1;
        }

        /// <summary>
        /// A null list gives a new empty list. When the trigger itself is a T and the event is
        /// OnMediaComplete, the trigger is appended to the caller's list, which changes that list.
        /// The result keeps the T shapes that support the action and, only for OnMediaComplete,
        /// that also support that event. Example: for OnClick the event test passes for every
        /// shape, so only SupportsAction filters.
        /// </summary>
        private static System.Collections.Generic.List<IShape> FilterShapes<T>(ITrigger trigger, System.Collections.Generic.IList<IShape> pshapes, ITriggerData data) where T:class, IShape
        {
            if (pshapes == null)
            {
                return new System.Collections.Generic.List<IShape>();
            }
            if (trigger.SupportsEvent("OnMediaComplete") && data.OnStringEvent == "OnMediaComplete" && trigger is T && pshapes.IndexOf(trigger as IShape) == -1)
            {
                pshapes.Add(trigger as IShape);
            }
            return pshapes
                .OfType<T>()
                .Where(value => (value.SupportsEvent("OnMediaComplete") || data.OnStringEvent != "OnMediaComplete") && value.SupportsAction(data.Action))
                .Cast<IShape>()
                .ToList();
        }

        /// <summary>
        /// Nothing is added when the named command is missing or is not a CommandBase. The entry is
        /// tagged with the subtype so a chosen command tells whether video or sound was meant.
        /// </summary>
        private void AddCommandItem(ComboBox combo, Zaldaren.Enums.ActionSubType actionSubType, string commandName)
        {
            CommandBase command = Zaldaren.Design.Commands.Command.GetCommand(commandName) as CommandBase;
            if (command != null)
            {
                combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, command, command.Text) { ActionSubType = actionSubType });
            }
        }

        /// <summary>
        /// The label joins DisplayName and Name, e.g. "Video 1" and "Intro" give "Video 1 - Intro".
        /// The casts throw if the shape does not implement ICollectionItem and ITimeCollectionItem.
        /// </summary>
        private void AddShapeItem(ComboBox combo, Zaldaren.Enums.ActionSubType actionSubType, IShape shape)
        {
            combo.Items.Add(new TriggerWizardComboItem(((ICollectionItem) shape).Guid, shape, string.Format("{0} - {1}", shape.DisplayName, ((ITimeCollectionItem) shape).Name)){
                ActionSubType = actionSubType
            });            
        }

        /// <summary>
        /// A null combo is a no-op. The list is: blank, the current slide tagged Me with its
        /// description, the other layers of the same slide, then an "insert new layer" command when
        /// that command exists.
        /// </summary>
        private void LoadTimelines(ComboBox combo)
        {
            if (combo == null)
            {
                return;
            }
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem());
                if (this.Shapes != null && this.Shapes.Slide != null)
                {
                    var description = GetDescriptionForTimelineOnSlide(this.Shapes.Slide);
                    combo.Items.Add(new TriggerWizardComboItem(this.Shapes.Slide.Guid, null, description) { ActionSubType = Zaldaren.Enums.ActionSubType.Me });

                    ISubSlides collection = null;
                    if (this.Shapes.Slide is ISubSlide)
                    {
                        // On a layer, the owning collection supplies its sibling layers. On a base
                        // slide, its own SubSlides collection is used.
                        collection = (ISubSlides)(this.Shapes.Slide as ISubSlide).Owner;
                    }
                    else if (this.Shapes.Slide is ISlide)
                    {
                        collection = ((ISlide)this.Shapes.Slide).SubSlides;
                    }
                    if (collection != null)
                    {
                        foreach (var subSlide in collection)
                        {
                            // Each layer appears once, and the current slide is skipped because
                            // the Me entry above already stands for it.
                            if (FindIndexOfGuid(combo, subSlide.Guid) == -1 && !ReferenceEquals(subSlide, this.Shapes.Slide))
                            {
                                combo.Items.Add(new TriggerWizardComboItem(subSlide.Guid, subSlide, subSlide.DisplayName));
                            }
                        }
                    }
                }

                var command = Zaldaren.Design.Commands.Command.GetCommand("InsertSubSlide") as CommandBase;
                if (command != null)
                {
                    combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, command, Zaldaren.Design.Properties.Resources.InsertANewLayer));
                }
            }
            finally
            {
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for null. The layer test comes first, so a layer reads
        /// "this layer" even when it has a Feedback role. Masters, layouts and Feedback slides read
        /// "this master slide", and everything else reads "this slide".
        /// </summary>
        internal static string GetDescriptionForTimelineOnSlide(ISlideBase slide)
        {
            if (slide == null)
            {
                throw new System.ArgumentNullException(nameof(slide));
            }
            bool forceThisSlide = slide is IMasterSlide 
                || slide is ILayout
                || (slide.Role == "Feedback" || slide.MasterSlide.Role == "Feedback");

            if (slide is ISubSlide)
            {
                return Zaldaren.Design.Properties.Resources.ThisLayer;
            }
            if (forceThisSlide)
            {
                return Zaldaren.Design.Properties.Resources.ThisMasterSlide;
            }
            return Zaldaren.Design.Properties.Resources.ThisSlide;
        }

        /// <summary>
        /// A null combo is a no-op. Layers are taken from the owner of the current layer or from
        /// the current slide's SubSlides. The "insert new layer" command is appended only when
        /// allowNewLayer is true.
        /// </summary>
        private void LoadSubSlides(ComboBox combo, bool addThisLayer, bool allowNewLayer = true)
        {
            if (combo == null)
            {
                return;
            }
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem());
                var forceThisSlide = (Shapes?.Slide != null && (Shapes.Slide.Role == "Feedback" || Shapes.Slide.MasterSlide.Role == "Feedback"));
                if (addThisLayer)
                {
                    if ((Shapes != null && Shapes.Slide is ISubSlide) || forceThisSlide)
                    {
                        // This entry has Guid.Empty and ActionSubType.Me as its object, so it is
                        // found with FindIndexOfSubType rather than by guid.
                        combo.Items.Add(new TriggerWizardComboItem(
                            Guid.Empty, Zaldaren.Enums.ActionSubType.Me, Zaldaren.Design.Properties.Resources.ThisLayer) { ActionSubType = Zaldaren.Enums.ActionSubType.Me });
                    }
                }
                ISubSlides collection = null;
                if (this.Shapes != null && this.Shapes.Slide != null)
                {
                    if (this.Shapes.Slide is ISubSlide)
                    {
                        collection = (ISubSlides)(this.Shapes.Slide as ISubSlide).Owner;
                    }
                    else if (this.Shapes.Slide is ISlide)
                    {
                        collection = ((ISlide) this.Shapes.Slide).SubSlides;
                    }
                    if (collection != null)
                    {
                        foreach (var subSlide in collection)
                        {
                            if (FindIndexOfGuid(combo, subSlide.Guid) == -1)
                            {
                                // With addThisLayer, the current slide is left out of the named
                                // entries, since the Me entry represents it. Without it, the
                                // current layer is listed by name.
                                if (!addThisLayer || !ReferenceEquals(subSlide, this.Shapes.Slide))
                                {
                                    combo.Items.Add(new TriggerWizardComboItem(subSlide.Guid, subSlide, subSlide.DisplayName));
                                }
                            }
                        }
                    }
                }
                if (allowNewLayer)
                {
                    var command = Zaldaren.Design.Commands.Command.GetCommand("InsertSubSlide") as CommandBase;
                    if (command != null)
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, command, Zaldaren.Design.Properties.Resources.InsertANewLayer));
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// Lists the action's items after a blank entry. Items that share a guid appear once, and
        /// the first one wins.
        /// </summary>
        private void LoadCustomActionItems(ComboBox combo, TriggerAction action)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem());

                foreach (var item in action.Items)
                {
                    if (FindIndexOfGuid(combo, item.Guid) == -1)
                    {
                        combo.Items.Add(new TriggerWizardComboItem(item.Guid, item, item.DisplayName));
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// Nothing beyond the blank item is added when Shapes is null. Interactions on the current
        /// shapes come first, then interactions from GetAvailableShapes; the guid check keeps each
        /// shape to one entry.
        /// </summary>
        private void LoadInteractions(ComboBox combo)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem());

                if (this.Shapes != null)
                {
                    foreach (var shape in this.Shapes)
                    {
                        if (shape is IInteraction && FindIndexOfGuid(combo, shape.Guid) == -1)
                        {
                            combo.Items.Add(new TriggerWizardComboItem(shape.Guid, shape, shape.DisplayName));
                        }
                    }
                    var shapes = this.ITrigger.GetAvailableShapes();
                    foreach (var otherShape in shapes)
                    {
                        if (FindIndexOfGuid(combo, otherShape.Guid) == -1 && otherShape is IInteraction)
                        {
                            combo.Items.Add(new TriggerWizardComboItem(otherShape.Guid, otherShape, otherShape.DisplayName));
                        }
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the event-object list in this order: navigation items for OnClick, the slide or
        /// layer itself, a caption, its shapes, then create-navigation items. Selection prefers the
        /// previously selected item, then the navigation item picked by the query, then the owner
        /// of the trigger collection or the trigger itself, with further fallbacks below.
        /// </summary>
        private void LoadAllShapes()
        {
            comboBoxEventObject.BeginUpdate();
            try
            {
                // The old selection is read before Clear so the rebuilt list can reselect the same
                // guid.
                var oldItem = comboBoxEventObject.SelectedItem as TriggerWizardComboItem;
                TriggerWizardComboItem newItem = null;
                // based on event
                comboBoxEventObject.Items.Clear();
                comboBoxEventObject.Items.Add(new TriggerWizardComboItem());

                ButtonShowConditions.Enabled = true;
                var slide = ProjectProvider.CurrentSlide;
                if (slide != null)
                {
                    var eventItem = comboBoxEvent.SelectedItem as TriggerWizardComboItem;
                    var eventDesign = eventItem?.Object as TriggerEvent;
                    if (eventDesign != null && eventDesign.Id == "OnClick")
                    {
                        // newItem is assigned only here. It stays null when there is no current
                        // slide or the event is not OnClick.
                        comboBoxEventObject.Items.AddRange(GetComboBoxEventObjectItems(slide.NavigationConfiguration, navigationTriggerQuery, out newItem).Cast<object>().ToArray());                        
                    }
                }
                if (canchangeprovider)
                {
                    ISlideBase slideBase = ProjectProvider.CurrentSlideBase;
                    // When a shape state is being edited, the code moves up to its slide so the
                    // slide-level entries and shapes refer to that slide.
                    if (slideBase is IShapeState)
                    {
                        var state = ProjectProvider.CurrentSlideBase as IShapeState;
                        if (state != null)
                        {
                            slideBase = state.Slide;
                        }
                    }
                    // This flag stops the second check below from adding a second "objects on"
                    // caption.
                    bool specificShapesAdded = false;
                    var provider = slideBase as ITriggerProvider;
                    
                    var item = comboBoxEvent.SelectedItem as TriggerWizardComboItem;
                    var eventDesign = item?.Object as TriggerEvent;
                    if (provider != null && eventDesign != null)
                    {
                        if (provider.SupportsEvent(eventDesign.Id))
                        {
                            // The caption reads "Slide - name" for an ISlide and "Layer - name"
                            // otherwise, followed by the slide base itself as a selectable entry.
                            comboBoxEventObject.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format("{0} - {1}", slideBase is ISlide ? Zaldaren.Resources.Properties.Resources.Slide : Zaldaren.Resources.Properties.Resources.Layer, slideBase.DisplayName), true, true));                       
                            comboBoxEventObject.Items.Add(new TriggerWizardComboItem(slideBase.Guid, slideBase, slideBase.DisplayName));
                        }
                        if (HasShapesThatCanHaveTriggers(slideBase, eventDesign.Id))
                        {
                            comboBoxEventObject.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, slideBase.DisplayName), true, true));                            
                            specificShapesAdded = true;
                        }
                    }

                    // This fallback looks at the slide's Shapes collection instead of the slide.
                    // It adds the caption only when the provider also supports the event.
                    if (!specificShapesAdded && provider != null && eventDesign != null)
                    {
                        if (provider.SupportsEvent(eventDesign.Id) && HasShapesThatCanHaveTriggers(slideBase.Shapes, eventDesign.Id.ToString()))
                        {
                            comboBoxEventObject.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, slideBase.DisplayName), true, true));
                        }
                    }
                    AddShapes(comboBoxEventObject, slideBase.Shapes);                    
                }

                // Entries for creating navigation are offered only for OnClick on ordinary slides,
                // not on master or layout slides.
                if (slide != null && !slide.IsMasterOrLayoutSlide)
                {
                    var eventItem = comboBoxEvent.SelectedItem as TriggerWizardComboItem;
                    var eventDesign = eventItem?.Object as TriggerEvent;
                    if (eventDesign != null && eventDesign.Id == "OnClick")
                    {
                        comboBoxEventObject.Items.AddRange(GetCreateNavigationEventObjectItems(slide.NavigationConfiguration).Cast<object>().ToArray());
                    }
                }

                // select existing target
                comboBoxEventObject.SelectedIndex = (oldItem != null || newItem != null) ? FindIndexOfGuid(comboBoxEventObject, (oldItem ?? newItem).Guid)
                    : FindIndexOfGuid(comboBoxEventObject, this.ITrigger.Triggers.ITrigger.Guid != this.ITrigger.Guid ? this.ITrigger.Triggers.ITrigger.Guid : this.ITrigger.Guid);

                // default to nav.
                if (this.Trigger != null && comboBoxEventObject.SelectedIndex == -1 && ((this.Trigger != null && comboBoxEventObject.Items.Count > 0) && this.Trigger.Guid == TriggerCollection.NavigationTriggerGuid))
                {
                    // Reached when no earlier lookup matched and this is the navigation trigger.
                    // The next-button entry is then used.
                    comboBoxEventObject.SelectedIndex = FindIndexOfGuid(comboBoxEventObject, TriggerCollection.nextbuttonTriggerGuid);
                }
                if (this.Trigger != null && comboBoxEventObject.SelectedIndex == -1 && comboBoxEventObject.Items.Count > 0)
                {
                    // Next fallback: the object recorded in Data.FrameActionGuid.
                    comboBoxEventObject.SelectedIndex = FindIndexOfGuid(comboBoxEventObject, Data.FrameActionGuid);
                }
                // Last resort: the first item, the blank entry, so the combo never stays
                // unselected while it has items.
                if (comboBoxEventObject.SelectedIndex == -1 && comboBoxEventObject.Items.Count > 0)
                {
                    comboBoxEventObject.SelectedIndex = 0;
                }
            }
            finally
            {
                comboBoxEventObject.EndUpdate();
            }
        }

        /// <summary>
        /// Builds up to three entries: previous and next, each skipped when its NavigationState is
        /// None, and submit, added only when a submit button exists. Later matches overwrite
        /// selectedItem, so submit beats next and next beats previous. Previous or next is chosen
        /// only when a gesture or button exists for that direction.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<TriggerWizardComboItem> GetComboBoxEventObjectItems(INavigationConfiguration navigationConfiguration, INavigationTriggerQuery navigationTriggerQuery, out TriggerWizardComboItem selectedItem)
        {
            selectedItem = null;
            System.Collections.Generic.List<TriggerWizardComboItem> combooooItems = new System.Collections.Generic.List<TriggerWizardComboItem>();

            var nav = navigationConfiguration.GetPreviousNav();
            var nav1 = navigationConfiguration.GetNextNav();
            if (nav.Item1 != Zaldaren.Enums.NavigationState.None)
            {
                // The item's object is the navigation state, and its label comes from the second
                // tuple value.
                TriggerWizardComboItem item = new TriggerWizardComboItem(TriggerCollection.PrevButtonTriggerGuid, nav.Item1, nav.Item2);
                combooooItems.Add(item);
                if (navigationTriggerQuery.IsPreviousNavigation)
                {
                    if (navigationConfiguration.HasPreviousGesture || navigationConfiguration.HasPreviousButton)
                    {
                        selectedItem = item;
                    }
                }
            }
            if (nav1.Item1 != Zaldaren.Enums.NavigationState.None)
            {
                TriggerWizardComboItem item = new TriggerWizardComboItem(TriggerCollection.nextbuttonTriggerGuid, nav1.Item1, nav1.Item2);
                combooooItems.Add(item);
                if (navigationTriggerQuery.IsNextNavigation)
                {
                    if (navigationConfiguration.HasNextGesture || navigationConfiguration.HasNextButton)
                    {
                        selectedItem = item;
                    }
                }
            }

            if (navigationConfiguration.HasSubmitButton)
            {
                // The submit entry stores its own guid as its object and uses a fixed resource
                // label.
                TriggerWizardComboItem item = new TriggerWizardComboItem(TriggerCollection.submitbuttonTriggerGuid, TriggerCollection.submitbuttonTriggerGuid, Zaldaren.Design.Properties.Resources.SubmitButton);
                combooooItems.Add(item);
                if (navigationTriggerQuery.IsSubmitButtonTrigger)
                {
                    selectedItem = item;
                }
            }

            // The list is copied to an array, so callers get a fixed set of items.
            return combooooItems.ToArray();
        }
    }
}
