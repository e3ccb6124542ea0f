/*
 * Builds the items that show what a trigger fires from and what its action acts on, each placed in
 * a panel section. CreateSource checks that the source exists, falls back to CreateUnassigned,
 * then picks an item by event kind before falling back to a shape lookup. CreateTarget switches on
 * the trigger's action and uses local helpers that resolve shapes, playlists, slides and scenes,
 * marking targets it cannot resolve as unassigned. Every item is a private ObjectComponent whose
 * constructor replaces guid, text, title and section with unassigned values when the item is not
 * assigned. Equality and hashing go by Guid alone, and ordering goes by section, then by a
 * sub-sort key computed on each comparison.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Triggers.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Triggers.Internal.ViewModel.Components;

internal static class ObjectComponentFactory
{
    /// <summary>
    ///     Creates an <see cref="ITriggerObject" /> from the specified object guid. If the shape with the specified guid is
    ///     not event-source, then it is
    ///     considered unassigned. If the guid is not set explicitly, then the trigger source shape guid is used.
    /// </summary>
    /// <param name="objectGuid">optional</param>
    public static ITriggerObject CreateSource(ITrigger trigger, Guid? objectGuid = null)
    {
        // With an explicit guid the source counts as existing only if it is one of the trigger's
        // event-source shapes; without one, the trigger's own validity check decides.
        bool shapeExists;
        if (objectGuid != null)
        {
            var shapes = TriggerObjectHelper.GetEventSourceShapes(trigger);
            shapeExists = shapes.Any(sourceShape => sourceShape.Guid.Equals(objectGuid.Value));
        }
        else
        {
            shapeExists = trigger.IsSourceObjectValid();
        }

        // This check runs before any event-specific branch, so even a key-press or timeline
        // trigger shows as unassigned when it fails.
        if (shapeExists == false)
        {
            return CreateUnassigned(trigger);
        }


        // Key-press sources point at no shape, so every one of them shares KeyPressGuid and
        // compares equal to the others; within SlideKeyPress they sort by the key data, which is
        // read again at each comparison.
        if (trigger.OnStringEvent == Zaldaren.Design.Triggers.TriggerEvents.OnKeyPress)
        {
            var eventKey = trigger.OnKeyPressData.ToString();
            var keyPress = new ObjectComponent(
                TriggerGuids.KeyPressGuid,
                eventKey,
                true,
                null,
                Zaldaren.Design.Properties.Resources.KeyPress,
                PanelSection.SlideKeyPress,
                () => trigger.OnKeyPressData);
            return keyPress;
        }

        if (trigger.OnStringEvent == Zaldaren.Design.Triggers.TriggerEvents.OnVariableValueChange)
        {
            // The variable's guid is the item's identity, and its name serves as block text, title
            // and sort key.
            var variableName = trigger.GetVariableName(trigger.VariableChangeGuid);
            var keyPress = new ObjectComponent(
                trigger.VariableChangeGuid,
                variableName,
                true,
                null,
                variableName,
                PanelSection.SlideVariable,
                () => variableName);
            return keyPress;
        }

        // Next, previous and submit sources share the Player section and use the constant sort
        // keys 0, 1 and 2, so they list in that order.
        if (trigger.IsNextTrigger)
        {
            var component = new ObjectComponent(
                trigger.SourceObjectGuid,
                trigger.NextTriggerDescription,
                true,
                null,
                trigger.NextTriggerDescription,
                PanelSection.Player,
                () => 0);

            return component;
        }

        if (trigger.IsPreviousTrigger)
        {
            var component = new ObjectComponent(
                trigger.SourceObjectGuid,
                trigger.PreviousTriggerDescription,
                true,
                null,
                trigger.PreviousTriggerDescription,
                PanelSection.Player,
                () => 1);

            return component;
        }

        if (trigger.IsSubmitTrigger)
        {
            var submitButton = Zaldaren.Design.Properties.Resources.SubmitButton;
            var component = new ObjectComponent(
                trigger.SourceObjectGuid,
                submitButton,
                true,
                null,
                submitButton,
                PanelSection.Player,
                () => 2);

            return component;
        }

        if (trigger.IsSlideTimelineTrigger)
        {
            // The prefix comes from Slide.IsLayer, giving a title such as "Layer - " followed by
            // the slide's display name.
            var word = trigger.Slide.IsLayer == false
                ? Zaldaren.Resources.Properties.Resources.Slide
                : Zaldaren.Resources.Properties.Resources.Layer;
            var title = word + " - " + trigger.Slide.DisplayName;
            return new ObjectComponent(trigger.SourceObjectGuid, title, true, null, title, PanelSection.SlideTimeline,
                () => title);
        }

        // Falls back to a shape found by the explicit guid or, if none was given, by the trigger's
        // source guid. The sort key is the negated ZOrder, so a shape with ZOrder 5 (key -5) sorts
        // before one with ZOrder 2 (key -2).
        var sourceShape = trigger.FindShape(objectGuid ?? trigger.SourceObjectGuid);
        return new ObjectComponent(sourceShape.Guid, sourceShape.DisplayName, true, sourceShape,
            sourceShape.DisplayName, PanelSection.Objects,
            () => -sourceShape.ZOrder);
    }

    /// <summary>
    ///     Creates an <see cref="ITriggerObject" /> for the target of the trigger action.
    /// </summary>
    public static ITriggerObject CreateTarget(ITrigger trigger)
    {
        // Each action maps to the guid it acts on, and most reuse one of the local helpers below;
        // an action with no case throws ArgumentOutOfRangeException.
        switch (trigger.Action)
        {
            case Action.Move:
                return createShape(trigger.MoveShapeGuid);
            case Action.playMedia:
                {
                    // The subtype chooses between the video and the sound guid, and the chosen
                    // guid is tried as a background playlist before being treated as a target
                    // shape.
                    var playSoundGuid = trigger.ActionSubType == ActionSubType.MediaVideo ? trigger.PlayVideoGuid : trigger.PlaySoundGuid;
                    return createBackgroundOrAudioPlaylist(playSoundGuid);
                }
            case Action.pauseMedia:
                {
                    var soundGuid = trigger.ActionSubType == ActionSubType.MediaVideo ? trigger.PauseVideoGuid : trigger.PauseSoundGuid;
                    return createBackgroundOrAudioPlaylist(soundGuid);
                }
            case Action.stopMedia:
                {
                    var soundGuid = trigger.ActionSubType == ActionSubType.MediaVideo ? trigger.StopVideoGuid : trigger.StopSoundGuid;
                    return createBackgroundOrAudioPlaylist(soundGuid);
                }
            case Action.changeShapeState:
                {
                    // The next and previous button guids become Player items with sort keys 0 and
                    // 1, the same keys the next and previous sources use; any other guid is
                    // resolved as a shape through SetShapeStateGuid.
                    if (trigger.FrameStateGuid == TriggerCollection.nextbuttonTriggerGuid)
                    {
                        var blockText = Zaldaren.Design.Properties.Resources.NextButton;
                        return new ObjectComponent(trigger.FrameStateGuid, blockText, true, null, blockText,
                            PanelSection.Player,
                            () => 0);
                    }

                    if (trigger.FrameStateGuid == TriggerCollection.PrevButtonTriggerGuid)
                    {
                        var blockText = Zaldaren.Design.Properties.Resources.PreviousButton;
                        return new ObjectComponent(trigger.FrameStateGuid,
                            blockText,
                            true, null, blockText,
                            PanelSection.Player,
                            () => 1);
                    }


                    return createShape(trigger.SetShapeStateGuid);
                }

            // Timeline actions go through createSlide, which labels a guid as Slide when the
            // project finds it as a slide and as Layer otherwise.
            case Action.PauseTimeline:
                return createSlide(trigger.PauseTimelineGuid);
            case Action.ResumeTimeline:
                return createSlide(trigger.ResumeTimelineGuid);
            case Action.SeekTimeline:
                return createSlide(trigger.SeekTimelineData.Target);
            case Action.adjustVar:
                {
                    var variableGuid = trigger.VariableGuid;
                    // A variable that cannot be found leaves the item unassigned, so the
                    // constructor swaps in the unassigned guid, text, title and section.
                    var variable = trigger.GetVariable(variableGuid);
                    var isAssignedVar = variable != null;
                    var blockText = isAssignedVar ? variable.Name : Zaldaren.Design.Properties.Resources.Unassigned;
                    var title = isAssignedVar
                        ? variable.Name
                        : Zaldaren.Design.Properties.Resources.CapsUnassigned;
                    return new ObjectComponent(variableGuid, blockText, isAssignedVar, null, title,
                        PanelSection.SlideVariable,
                        () => title);
                }

            case Action.showSubSlide:
                // The Me subtype targets the trigger's own slide instead of the stored sub-slide
                // guid.
                return createSlide(trigger.ActionSubType == ActionSubType.Me
                    ? trigger.Slide.Guid
                    : trigger.ShowSubSlideGuid);

            case Action.hideSubSlide:
                return createSlide(trigger.ActionSubType == ActionSubType.Me
                    ? trigger.Slide.Guid
                    : trigger.HideSubSlideGuid);

            case Action.jumpToSlide:
                // Next and previous subtypes are turned into their fixed guids before the lookup;
                // other subtypes use the stored slide guid.
                return createJumpToSlide(getJumpToGuidValue());

            case Action.jumpToScene:
                {
                    // Next and previous scene jumps are always assigned and get fixed labels; a
                    // specific scene is looked up in the current project by JumpToSceneGuid, which
                    // is also the guid chosen for that case.
                    var guid = getJumpToSceneGuid();
                    var actionSubType = trigger.ActionSubType;
                    bool isAssigned;
                    string blockText;
                    string title;
                    if (actionSubType == ActionSubType.JumpToNext)
                    {
                        isAssigned = true;
                        blockText = Zaldaren.Resources.Properties.Resources.NextScene;
                        title = Zaldaren.Design.Properties.Resources.Scene + " - " + Zaldaren.Design.Properties.Resources.NextSpaceScene;
                    }
                    else if (actionSubType == ActionSubType.JumpToPrevious)
                    {
                        isAssigned = true;
                        blockText = Zaldaren.Resources.Properties.Resources.PreviousScene;
                        title = Zaldaren.Design.Properties.Resources.Scene + " - " + Zaldaren.Design.Properties.Resources.PreviousSpaceScene;
                    }
                    else
                    {
                        var targetScene =
                            Zaldaren.Design.ProjectProvider.Current.Scenes.FirstOrDefault(scene =>
                                scene.Guid.Equals(trigger.JumpToSceneGuid));

                        var targetSceneName = targetScene?.DisplayName;
                        // A scene that is missing, or whose display name is null or empty, leaves
                        // the item unassigned.
                        isAssigned = string.IsNullOrEmpty(targetSceneName) == false;
                        blockText = isAssigned ? targetSceneName : Zaldaren.Design.Properties.Resources.Unassigned;
                        title = isAssigned
                            ? Zaldaren.Design.Properties.Resources.Scene + " - " + blockText
                            : Zaldaren.Design.Properties.Resources.CapsUnassigned;
                    }

                    return new ObjectComponent(guid, blockText, isAssigned, null, title,
                        PanelSection.SlideTimeline, () => title);
                }

            case Action.LightboxSlide:
                // Lightbox, xAPI statement and print-slide targets reuse the jump-to-slide
                // labelling and validity rules with their own stored guids.
                return createJumpToSlide(trigger.LightBoxSlideGuid);

            case Action.submitInteraction:
                return createShape(trigger.SubmitInteractionGuid);

            case Action.executeJavaScript:
                var blockTextJavaScript = Zaldaren.Design.Properties.Resources.JavaScript;
                return new ObjectComponent(TriggerGuids.ExecuteJavaScriptGuid,
                    blockTextJavaScript, true, null,
                    blockTextJavaScript, PanelSection.Player,
                    () => blockTextJavaScript);

            case Action.SendXApiStatement:
                return createJumpToSlide(trigger.XApiStatementTargetGuid);
            case Action.PrintSlide:
                return createJumpToSlide(trigger.PrintSlideGuid);
            case Action.SubmitQuizSL:
            case Action.ReviewQuizSL:
            case Action.ResetQuizSL:
            case Action.PrintQuizResultsSL:
                {
                    // All four result actions share the Results guid. This makes them compare
                    // equal to one another and to the unassigned item built for Action.noAction.
                    var currentPageGuid = TriggerGuids.Results;
                    // The slide found through CustomActionGuid only supplies the label; the item's
                    // identity stays the shared Results guid. A found slide gives a title such as
                    // "Results - " plus the slide's display name.
                    var slide = trigger.Project.FindSlideFromGuid(trigger.CustomActionGuid);
                    var isAssignedSlidePage = slide != null;
                    var blockText = isAssignedSlidePage
                        ? slide.DisplayName
                        : Zaldaren.Design.Properties.Resources.Unassigned;
                    var title = isAssignedSlidePage
                        ? ElbeLia.Triggers.Properties.Resources.Results + " - " + blockText
                        : Zaldaren.Design.Properties.Resources.CapsUnassigned;
                    var panelSection = isAssignedSlidePage ? PanelSection.SlideTimeline : PanelSection.Unassigned;
                    return new ObjectComponent(currentPageGuid, blockText, isAssignedSlidePage, null, title,
                        panelSection, () => title);
                }
            case Action.FinishQuizSL:
                {
                    // Finishing a quiz is always assigned, has empty block text, uses the Results
                    // guid and is titled Quiz in the Player section.
                    var currentPageGuid = TriggerGuids.Results;
                    var currentPageDisplayName = string.Empty;
                    var displayTitle = Zaldaren.Resources.Properties.Resources.Quiz;
                    var panelSectionQuiz = PanelSection.Player;
                    return new ObjectComponent(currentPageGuid, currentPageDisplayName, true, null, displayTitle, panelSectionQuiz, () => displayTitle);
                }
            case Action.noAction:
                // Because isAssigned is false, the constructor replaces the Results guid with
                // UnassignedObjectGuid, so this item equals every other unassigned item.
                var blockText1 = Zaldaren.Design.Properties.Resources.Unassigned;
                var title1 = Zaldaren.Design.Properties.Resources.CapsUnassigned;
                var panelSection1 = PanelSection.Unassigned;
                return new ObjectComponent(TriggerGuids.Results, blockText1, false, null, title1, panelSection1,
                    () => title1);
            case Action.CloseWindow:
                // Closing the window has no block text of its own; the fixed CloseWindow guid is
                // its identity.
                var triggerActionLightboxSlideInline = Zaldaren.Design.Properties.Resources.TriggerActionLightboxSlideInline;
                return new ObjectComponent(TriggerGuids.CloseWindow, string.Empty, true, null,
                    triggerActionLightboxSlideInline,
                    PanelSection.Player,
                    () => triggerActionLightboxSlideInline);
            case Action.exitProject or Action.restartProject or Action.restartProject:
                // These project-level actions share the Course guid, so they all compare equal.
                var title2 = Zaldaren.Design.Properties.Resources.Course;
                return new ObjectComponent(TriggerGuids.Course, string.Empty, true, null,
                    title2,
                    PanelSection.Player,
                    () => title2);
            case Action.jumpToFileUrl:
                // The target counts as assigned only when the file or URL text is non-empty, and
                // that text itself becomes the block text.
                var isValid = string.IsNullOrEmpty(trigger.Open) == false;
                var title3 = Zaldaren.Design.Properties.Resources.FileOrUrl;
                return new ObjectComponent(TriggerGuids.JumpToFileGuid, trigger.Open, isValid, null,
                    title3,
                    PanelSection.Player,
                    () => title3);
            case Action.sendEmail:
                // Same rule as for file or URL targets: an empty email address makes the item
                // unassigned.
                var isEmailValid = string.IsNullOrEmpty(trigger.Email) == false;
                var title4 = Zaldaren.Design.Properties.Resources.Email;
                return new ObjectComponent(TriggerGuids.SendEmailGuid, trigger.Email, isEmailValid, null,
                    title4,
                    PanelSection.Player,
                    () => title4);
            case Action.Emphasize:
                // Emphasize and set-focus targets are plain shape lookups.
                return createShape(trigger.EmphasizeShapeGuid);
            case Action.SetFocus:
                return createShape(trigger.SetFocusShapeGuid);
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Passes Layer as the label to use when the guid is not found as a slide.
        ObjectComponent createSlide(Guid guid)
        {
            return createSlideOrShape(guid, Zaldaren.Resources.Properties.Resources.Layer);
        }

        // Looks only among the trigger's action target shapes. A found shape is titled with its
        // custom text; interaction shapes go to Player and other shapes to Objects. A missing
        // shape gets sort key 0 instead of a negated ZOrder.
        ObjectComponent createShape(Guid shapeGuid)
        {
            var targetShape = trigger.ActionTargetShapes.FirstOrDefault(targetShape => targetShape.Guid.Equals(shapeGuid));
            var isAssigned = targetShape != null;
            var title = isAssigned ? GetShapeNameWithCustomText(targetShape) : Zaldaren.Design.Properties.Resources.CapsUnassigned;
            var blockText = isAssigned ? title : Zaldaren.Design.Properties.Resources.Unassigned;
            var sectionName = isAssigned ? (targetShape.IsInteraction ? PanelSection.Player : PanelSection.Objects) : PanelSection.Unassigned;
            return new ObjectComponent(shapeGuid, blockText, isAssigned, targetShape, title, sectionName,
                () => -(targetShape?.ZOrder ?? 0));
        }

        // A playlist wins over a shape with the same guid; only when no background playlist
        // matches is the guid looked up as a shape.
        ObjectComponent createBackgroundOrAudioPlaylist(Guid mediaGuid)
        {
            var playlist =
                trigger.Project.BackgroundPlaylists.FirstOrDefault(
                    playlist => playlist.Guid == mediaGuid);

            if (playlist != null)
            {
                return new ObjectComponent(mediaGuid,
                    playlist.DisplayName, true, null,
                    playlist.DisplayName, PanelSection.Objects, () => playlist.DisplayName);
            }

            return createShape(mediaGuid);
        }

        ObjectComponent createSlideOrShape(Guid guid, string layerOrPage)
        {
            // The prefix is Slide when the project finds the guid as a slide and otherwise the
            // given label, so a layer named "Popup" becomes "Layer - Popup". Validity comes from
            // isValidSlide, not from whether a name was found.
            var pageName = trigger.GetSlideBaseName(guid);
            var title = (trigger.Project.FindSlideFromGuid(guid) != null
                             ? Zaldaren.Resources.Properties.Resources.Slide
                             : layerOrPage) + " - " + pageName;
            return new ObjectComponent(guid,
                pageName,
                isValidSlide(guid),
                null, title, PanelSection.SlideTimeline, () => title);
        }

        // Validity is checked first, so an invalid guid is unassigned whatever the subtype. After
        // that the subtype checks run in order, so Specific is matched before the print-slide Me
        // case.
        ObjectComponent createJumpToSlide(Guid guid)
        {
            string title;
            var isAssigned = isValidSlide(guid);
            string blockText;
            if (isAssigned == false)
            {
                blockText = Zaldaren.Design.Properties.Resources.Unassigned;
                title = Zaldaren.Design.Properties.Resources.CapsUnassigned;
            }
            else if (trigger.ActionSubType == ActionSubType.JumpToNext)
            {
                blockText = Zaldaren.Resources.Properties.Resources.NextSlide;
                title = Zaldaren.Resources.Properties.Resources.Slide + " - " + Zaldaren.Design.Properties.Resources.NextSlide;
            }
            else if (trigger.ActionSubType == ActionSubType.JumpToPrevious)
            {
                blockText = Zaldaren.Resources.Properties.Resources.PreviousSlide;
                title = Zaldaren.Resources.Properties.Resources.Slide + " - " + Zaldaren.Design.Properties.Resources.PreviousSlide;
            }
            else if (trigger.ActionSubType == ActionSubType.Specific)
            {
                blockText = Zaldaren.Design.Properties.Resources.CurrentSlide;
                title = Zaldaren.Resources.Properties.Resources.Slide + " - " + Zaldaren.Design.Properties.Resources.CapsCurrentSlide;
            }
            else if (trigger.Action == Action.PrintSlide && trigger.ActionSubType == ActionSubType.Me)
            {
                blockText = Zaldaren.Design.Properties.Resources.this_slide;
                title = Zaldaren.Resources.Properties.Resources.Slide + " - " + Zaldaren.Design.Properties.Resources.ThisSlide;
            }
            else
            {
                // A guid equal to the trigger's own slide or its root slide reads as "this slide";
                // any other guid takes its name from a search of every scene.
                blockText = trigger.Slide.Guid.Equals(guid) || trigger.Slide.RootSlide.Guid.Equals(guid)
                    ? ElbeLia.Triggers.Properties.Resources.ThisSlideLower
                    : GetSlideName(guid);
                title = Zaldaren.Resources.Properties.Resources.Slide + " - " + blockText;
            }

            return new ObjectComponent(guid, blockText, isAssigned, null, title, PanelSection.SlideTimeline,
                () => title);
        }

        // Fixed next and previous guids and certain action and subtype pairs always count as
        // valid. Otherwise a guid is valid when either the trigger's slide base name or the
        // project-wide slide name for it is non-empty.
        bool isValidSlide(Guid slideGuid)
        {
            if (new[] { TriggerGuids.JumpToNextSlide, TriggerGuids.JumpToPreviousSlide }.Contains(slideGuid))
            {
                return true;
            }

            if (trigger.Action == Action.jumpToSlide &&
                (trigger.ActionSubType is ActionSubType.JumpToNext or ActionSubType.JumpToPrevious))
            {
                return true;
            }

            if (trigger.Action == Action.LightboxSlide &&
                (trigger.ActionSubType is ActionSubType.JumpToNext or ActionSubType.JumpToPrevious))
            {
                return true;
            }

            if (trigger.Action == Action.PrintSlide && trigger.ActionSubType == ActionSubType.Specific)
            {
                return true;
            }

            if (trigger.Action == Action.PrintSlide && trigger.ActionSubType == ActionSubType.Me)
            {
                return true;
            }

            if (string.IsNullOrEmpty(trigger.GetSlideBaseName(slideGuid)) == false)
            {
                return true;
            }

            return string.IsNullOrEmpty(GetSlideName(slideGuid)) == false;
        }

        // Maps the next and previous subtypes to fixed guids so that isValidSlide accepts them;
        // any other subtype uses the stored slide guid.
        Guid getJumpToGuidValue()
        {
            return trigger.ActionSubType switch
            {
                ActionSubType.JumpToNext => TriggerGuids.JumpToNextSlide,
                ActionSubType.JumpToPrevious => TriggerGuids.JumpToPreviousSlide,
                _ => trigger.JumpToSlideGuid
            };
        }

        // Works like getJumpToGuidValue but for scenes.
        Guid getJumpToSceneGuid()
        {
            return trigger.ActionSubType switch
            {
                ActionSubType.JumpToNext => TriggerGuids.JumpToNextScene,
                ActionSubType.JumpToPrevious => TriggerGuids.JumpToPreviousScene,
                _ => trigger.JumpToSceneGuid
            };
        }
    }

    /// <summary>
    /// The sort key is the trigger's event, so unassigned items sort among themselves by event.
    /// </summary>
    public static ITriggerObject CreateUnassigned(ITrigger trigger)
    {
        return new ObjectComponent(TriggerGuids.UnassignedObjectGuid,
            Zaldaren.Design.Properties.Resources.Unassigned, false, null,
            Zaldaren.Design.Properties.Resources.CapsUnassigned, PanelSection.Unassigned,
            () => trigger.OnStringEvent);
    }

    /// <summary>
    /// Returns the display name of the first slide with this guid found by walking every scene of
    /// the current project, or an empty string for an empty guid, a missing project or scene list,
    /// or no match.
    /// </summary>
    private static string GetSlideName(Guid slideGuid)
    {
        if (slideGuid == Guid.Empty)
        {
            return string.Empty;
        }

        if (slideGuid == Guid.Empty || Zaldaren.Design.ProjectProvider.Current?.Scenes == null)
        {
            return string.Empty;
        }

        foreach (var scene in Zaldaren.Design.ProjectProvider.Current.GetAllScenes())
        {
            foreach (var slide in scene.Slides)
            {
                if (slide.Guid == slideGuid)
                {
                    return slide.DisplayName;
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Null or empty custom text gives just the display name. Otherwise the custom text, passed
    /// through RemoveWhitespace, is appended in quotes after the name and a dash.
    /// </summary>
    internal static string GetShapeNameWithCustomText(IShape shape)
    {
        if (string.IsNullOrEmpty(shape.Customtext)) return shape.DisplayName;

        return $"{shape.DisplayName} - \"{Zaldaren.Utility.StringDisplayHelper.RemoveWhitespace(shape.Customtext)}\"";
    }

    /// <summary>
    /// Immutable except for its sub-sort key, which is produced by a delegate each time it is read.
    /// </summary>
    private sealed class ObjectComponent : ITriggerObject
    {
        /// <summary>
        /// Because the delegate is invoked at each comparison, keys such as key-press data reflect
        /// the trigger's current values.
        /// </summary>
        private readonly Func<object> getSubSortKey;

        public ObjectComponent(Guid guid, string blockText, bool isAssigned, IShape? shape, string title,
            PanelSection section,
            Func<object> getSubSortKey)
        {
            this.getSubSortKey = getSubSortKey;
            // All four display values are swapped together when unassigned, so every unassigned
            // item shows the same text and section and shares one guid.
            Guid = isAssigned ? guid : TriggerGuids.UnassignedObjectGuid;
            BlockText = isAssigned ? blockText : Zaldaren.Design.Properties.Resources.Unassigned;

            IsAssigned = isAssigned;
            Shape = shape;
            Title = isAssigned
                ? title
                : Zaldaren.Design.Properties.Resources.CapsUnassigned;
            Section = isAssigned ? section : PanelSection.Unassigned;
        }

        /// <summary>
        /// Identity is the Guid alone, so two items with the same guid are equal even if their text
        /// or section differ.
        /// </summary>
        public bool Equals(ITriggerObject? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Guid.Equals(other.Guid);
        }

        [SuppressMessage("ReSharper", "ReferenceEqualsWithValueType")]
        public override bool Equals(object? obj)
        {
            return obj is ITriggerObject shape && Equals(shape);
        }

        public override int GetHashCode()
        {
            // The hash comes from Guid, matching the Guid-only equality.
            return Guid.GetHashCode();
        }

        /// <summary>
        /// A null other sorts first. Sections compare first by their enum order, and only items in
        /// the same section compare by sub-sort key. Comparing with an ITriggerObject that is not
        /// an ObjectComponent throws InvalidOperationException.
        /// </summary>
        public int CompareTo(ITriggerObject? other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (other == null)
            {
                return 1;
            }

            if (other is ObjectComponent customItem)
            {
                if (Section == customItem.Section)
                {
                    // Keys of the same type compare directly, so ints 0 and 1 compare numerically;
                    // keys of different types compare as strings, so int 2 and a title string
                    // compare "2" against the title text.
                    if (SubSortKey.GetType() == customItem.SubSortKey.GetType())
                    {
                        return Comparer.Default.Compare(SubSortKey, customItem.SubSortKey);
                    }
                    else
                    {
                        return Comparer.Default.Compare(SubSortKey.ToString(), customItem.SubSortKey.ToString());
                    }
                }
                else
                {
                    return Section.CompareTo(customItem.Section);
                }
            }

            throw new InvalidOperationException();
        }

        public Guid Guid { get; }
        public string BlockText { get; }
        public bool IsAssigned { get; }
        public IShape? Shape { get; }
        public string Title { get; }
        public PanelSection Section { get; }

        /// <summary>
        /// Invokes the delegate on every read, so nothing is cached between comparisons.
        /// </summary>
        private object SubSortKey => getSubSortKey.Invoke();
    }
}
