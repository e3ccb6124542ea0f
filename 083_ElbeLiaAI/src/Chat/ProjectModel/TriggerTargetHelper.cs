/*
 * Reads and writes the target of a trigger as a text id, translating between ids given by the
 * caller and the GUID fields stored on the trigger's data. One private method, GetOrSetTargetId,
 * serves both directions: a null or empty id makes it return the stored target's id, while a
 * non-empty id is resolved to a GUID, written through a setter lambda and returned. It dispatches
 * on the trigger's Action to local helpers that know which field holds the target and where ids
 * are looked up: shapes, slides, layers, scenes, variables, media or custom-action slides. Several
 * helpers also encode part of the target in ActionSubType, so reads depend on that field matching
 * what was written, and ClearTargetData resets all of it before a trigger is rebuilt.
 */
using ElbeLia.AI.Chat.Tools.Triggers;
using Zaldaren;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Tools;
using Zaldaren.Design;
using static ElbeLia.Story;

namespace ElbeLia.AI.Chat.ProjectModel;

internal class TriggerTargetHelper
{
    /// <summary>
    /// Quiz and poll actions whose target lives in CustomActionData rather than in a dedicated GUID
    /// field; GetOrSetTargetId routes these same four actions to CustomActionTarget.
    /// </summary>
    internal static readonly HashSet<Action> ResultsSlideTargetActions = new()
    {
        Action.ShowQuizQuestion,
        Action.ShowQuizResults,
        Action.ShowPollQuestion,
        Action.ShowPollResults,
    };

    internal static bool IsResultsSlideTargetAction(Action action) => ResultsSlideTargetActions.Contains(action);
    /// <summary>
    /// Returns false for the same actions for which GetOrSetTargetId returns null; any action not
    /// listed counts as using a target, including actions GetOrSetTargetId has no case for.
    /// </summary>
    internal static bool ActionUsesTarget(Action action) => action switch
    {
        Action.noAction or Action.CloseWindow
            or Action.jumpToFileUrl or Action.sendEmail or Action.executeJavaScript
            or Action.exitProject or Action.SubmitQuizSL or Action.ReviewQuizSL or Action.ResetQuizSL
            or Action.restartProject or Action.CloseWindow
                => false,

        _ => true,
    };

    /// <summary>
    /// Passing slideBase lets media and variable lookups use a specific slide; when it is omitted,
    /// the slide is derived from the trigger's owner.
    /// </summary>
    internal void SetTargetId(ITriggerBase slTrigger, string? newId, ISlideBase? slideBase = null) => GetOrSetTargetId(slTrigger, newId, slideBase);
    /// <summary>
    /// A null id makes every branch of GetOrSetTargetId return the stored target without changing
    /// any field.
    /// </summary>
    internal string? GetTargetId(ITriggerBase slTrigger) => GetOrSetTargetId(slTrigger, null);

    /// <summary>
    /// Clears all target-related GUID fields when recreating a trigger from agent schema.
    /// </summary>
    internal void ClearTargetData(ITriggerBase slTrigger)
    {
        var data = slTrigger.Data;

        // Every target field is cleared, not only the one for the current action, so changing the
        // action afterwards leaves no stale target from an earlier one.
        data.JumpToSlideGuid = System.Guid.Empty;
        data.LightBoxSlideGuid = System.Guid.Empty;
        data.JumpToSceneGuid = System.Guid.Empty;
        data.ShowSubSlideGuid = System.Guid.Empty;
        data.HideSubSlideGuid = System.Guid.Empty;
        data.SetShapeStateGuid = System.Guid.Empty;
        data.SetShapeStateName = TriggerDefaults.Shape.SetShapeStateName;
        data.SetStateOperator = StateOperators.Is;
        data.FrameStateGuid = TriggerDefaults.Frame.FrameStateGuid;
        data.MoveShapeGuid = System.Guid.Empty;
        // Emphasis data is cleared only when present; the Emphasize setter creates it on demand.
        if (data.EmphasisAnimationData != null)
            data.EmphasisAnimationData.ShapeGuid = System.Guid.Empty;
        data.SetFocusShapeGuid = System.Guid.Empty;
        data.PlayVideoGuid = System.Guid.Empty;
        data.PlaySoundGuid = System.Guid.Empty;
        data.PauseVideoGuid = System.Guid.Empty;
        data.PauseSoundGuid = System.Guid.Empty;
        data.StopVideoGuid = System.Guid.Empty;
        data.StopSoundGuid = System.Guid.Empty;
        data.VariableGuid = System.Guid.Empty;
        data.PrintSlideGuid = System.Guid.Empty;
        data.SubmitInteractionGuid = System.Guid.Empty;
        data.PauseTimelineGuid = System.Guid.Empty;
        data.ResumeTimelineGuid = System.Guid.Empty;
        // SeekTimelineData is written without a null check, so it must already exist on the data.
        data.SeekTimelineData.Target = System.Guid.Empty;
        data.SeekTimelineData.UseVariableReference = false;
        data.SeekTimelineData.UseRelativeTime = false;
        data.SeekTimelineData.RelativeTime = double.NaN;
        data.SeekTimelineData.CuePoint = -System.Int32.MaxValue;
        data.SeekTimelineData.TimeSeconds = 0;
        data.SeekTimelineData.ModifyPlaybackState = false;
        data.SeekTimelineData.PlaybackState = SeekPlaybackState.PlayWhenComplete;
        // ActionSubType is reset too because navigation, print, timeline and media targets keep
        // part of their target there; a leftover JumpToNext would make a jump read back as
        // "NextSlide".
        data.ActionSubType = ActionSubType.None;
        data.LightBoxShowNavigation = false;
        // A new instance resets both the custom action GUID and EnumName to their constructor
        // values.
        data.CustomActionData = new CustomActionData();
    }

    private string? GetOrSetTargetId(ITriggerBase slTrigger, string? newId, ISlideBase? slideBase = null)
    {
        var data = slTrigger.Data;
        // slideBase is used only by MediaTarget and VariableCollections; the default is the
        // trigger's owner when it is a slide, or the slide of an owning shape.
        slideBase ??= TargetSlide();

        // Each case passes the current value of its action's field plus a setter lambda, so one
        // local helper serves both reading and writing that field.
        switch (data.Action)
        {
            case Action.ShowQuizQuestion:
            case Action.ShowQuizResults:
            case Action.ShowPollQuestion:
            case Action.ShowPollResults:
                return CustomActionTarget(data);

            case Action.PauseTimeline:
                return TimelineTarget(data.PauseTimelineGuid, v => data.PauseTimelineGuid = v);
            case Action.ResumeTimeline:
                return TimelineTarget(data.ResumeTimelineGuid, v => data.ResumeTimelineGuid = v);
            case Action.SeekTimeline:
                return TimelineTarget(data.SeekTimelineData.Target, v => data.SeekTimelineData.Target = v);
            case Action.changeShapeState:
                return StateTarget(data);
            case Action.showSubSlide:
                return SubSlideTarget(data.ShowSubSlideGuid, v => data.ShowSubSlideGuid = v);
            case Action.hideSubSlide:
                return SubSlideTarget(data.HideSubSlideGuid, v => data.HideSubSlideGuid = v);
            case Action.jumpToSlide:
                return SlideTarget(data.JumpToSlideGuid, v => data.JumpToSlideGuid = v);
            case Action.jumpToScene:
                return SceneTarget(data.JumpToSceneGuid, v => data.JumpToSceneGuid = v);
            case Action.LightboxSlide:
                return SlideTarget(data.LightBoxSlideGuid, v => data.LightBoxSlideGuid = v);
            case Action.Move:
                return ShapeTarget(data.MoveShapeGuid, v => data.MoveShapeGuid = v);
            case Action.Emphasize:
                // Reading without emphasis data yields Guid.Empty; writing creates the data first,
                // so the setter never writes through null.
                return ShapeTarget(data.EmphasisAnimationData?.ShapeGuid ?? System.Guid.Empty, v =>
                {
                    if (data.EmphasisAnimationData == null)
                        data.EmphasisAnimationData = new EmphasisAnimation.EmphasisAnimationData();
                    data.EmphasisAnimationData.ShapeGuid = v;
                });
            case Action.SetFocus:
                return ShapeTarget(data.SetFocusShapeGuid, v => data.SetFocusShapeGuid = v);
            case Action.playMedia:
                // Media has separate video and sound fields; the getter picks one by the current
                // ActionSubType, and the setter stores the subtype with the GUID, so a read after
                // a write returns the field just written.
                return MediaTarget(() => data.ActionSubType == ActionSubType.MediaVideo ? data.PlayVideoGuid : data.PlaySoundGuid, (guid, subType) =>
                {
                    data.ActionSubType = subType;
                    if (subType == ActionSubType.MediaVideo) data.PlayVideoGuid = guid; else data.PlaySoundGuid = guid;
                });

            case Action.pauseMedia:
                return MediaTarget(() => data.ActionSubType == ActionSubType.MediaVideo ? data.PauseVideoGuid : data.PauseSoundGuid, (guid, subType) =>
                {
                    data.ActionSubType = subType;
                    if (subType == ActionSubType.MediaVideo) data.PauseVideoGuid = guid; else data.PauseSoundGuid = guid;
                });

            case Action.stopMedia:
                return MediaTarget(() => data.ActionSubType == ActionSubType.MediaVideo ? data.StopVideoGuid : data.StopSoundGuid, (guid, subType) =>
                {
                    data.ActionSubType = subType;
                    if (subType == ActionSubType.MediaVideo) data.StopVideoGuid = guid; else data.StopSoundGuid = guid;
                });
            case Action.VariableControl:
                return VariableReference(data.VariableGuid, v => data.VariableGuid = v);
            case Action.PrintSlide:
                return PrintSlideTarget(data.PrintSlideGuid, v => data.PrintSlideGuid = v);
            case Action.submitInteraction:
                return ShapeTarget(data.SubmitInteractionGuid, v => data.SubmitInteractionGuid = v);

            case Action.noAction:
            case Action.CloseWindow:
            case Action.jumpToFileUrl:
            case Action.sendEmail:
            case Action.executeJavaScript:
            case Action.exitProject:
            case Action.SubmitQuizSL:
            case Action.ReviewQuizSL:
            case Action.ResetQuizSL:
            case Action.restartProject:
            case Action.CloseWindow:
                // Targetless actions return null on reads and writes alike, and newId is ignored.
                return null;

            default:
                // An action without a case throws on reads as well as writes.
                throw new System.ArgumentOutOfRangeException();
        }

        // An owner that is neither a slide nor a shape yields null.
        ISlideBase? TargetSlide() => slTrigger.ITrigger as ISlideBase ?? (slTrigger.ITrigger as IShape)?.Slide;

        // Sets the custom action GUID and updates the trigger's EnumName to the current action.
        string? CustomActionTarget(ITriggerData triggerData)
        {
            // Reading maps the stored GUID back through GetUniqueKey, which gives null when no
            // GUID is stored or the trigger has no project.
            if (string.IsNullOrEmpty(newId))
                return GetUniqueKey(triggerData.CustomActionData?.Guid ?? System.Guid.Empty, slTrigger.ITrigger?.Project);

            var id = newId.Trim();
            // The id is trimmed before lookup and returned trimmed; an id matching no slide stores
            // Guid.Empty but still sets EnumName.
            var slideGuid = slTrigger.ITrigger?.Project?.GetSlide(id)?.Guid ?? System.Guid.Empty;
            if (triggerData.CustomActionData == null)
                triggerData.CustomActionData = new CustomActionData();
            triggerData.CustomActionData.Guid = slideGuid;
            // EnumName records which of the four quiz and poll actions produced this data.
            triggerData.CustomActionData.EnumName = triggerData.Action.ToString();
            return id;
        }

        string? SlideTarget(System.Guid existingGuid, System.Action<System.Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                // Relative navigation is stored only as ActionSubType with an empty GUID, so
                // reading checks the subtype before the GUID; for example JumpToNext reads back as
                // "NextSlide".
                return data.ActionSubType switch
                {
                    ActionSubType.JumpToNext => "NextSlide",
                    ActionSubType.JumpToPrevious => "PreviousSlide",
                    _ => CommonUtils.GetUniqueKey(existingGuid),
                };
            }

            // A recognised navigation word clears the slide GUID, so a relative target and an
            // explicit slide never coexist.
            if (EditTriggerConventions.SlideNavigation.TryGetActionSubType(newId, out var subType))
            {
                data.ActionSubType = subType;
                setter(System.Guid.Empty);
                return newId;
            }

            // Any other id names an explicit slide, so the subtype is reset before the lookup.
            data.ActionSubType = ActionSubType.None;
            return SlideById(existingGuid, setter);
        }

        string? SceneTarget(System.Guid existingGuid, System.Action<System.Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                // Same scheme as SlideTarget, with scene navigation words and a lookup among the
                // project's scenes.
                return data.ActionSubType switch
                {
                    ActionSubType.JumpToNext => "NextScene",
                    ActionSubType.JumpToPrevious => "PreviousScene",
                    _ => CommonUtils.GetUniqueKey(existingGuid),
                };
            }

            if (EditTriggerConventions.SceneNavigation.TryGetActionSubType(newId, out var subType))
            {
                data.ActionSubType = subType;
                setter(System.Guid.Empty);
                return newId;
            }

            data.ActionSubType = ActionSubType.None;
            return SceneById(existingGuid, setter);
        }

        // Player buttons are addressed by a conventional id; everything else is a shape state.
        string? StateTarget(ITriggerData triggerData)
        {
            if (string.IsNullOrEmpty(newId))
                return EditTriggerConventions.PlayerButtons.GetTargetIdFromPlayerButtonGuid(triggerData.FrameStateGuid) ?? CommonUtils.GetUniqueKey(triggerData.SetShapeStateGuid);

            // Writing a button id clears the shape state GUID, and writing any other id clears
            // FrameStateGuid, so at most one of the two is set.
            if (EditTriggerConventions.PlayerButtons.TryGetPlayerButtonGuid(newId, out var buttonGuid))
            {
                triggerData.FrameStateGuid = buttonGuid;
                triggerData.SetShapeStateGuid = System.Guid.Empty;
                return newId;
            }

            triggerData.FrameStateGuid = System.Guid.Empty;
            return ShapeTarget(triggerData.SetShapeStateGuid, v => triggerData.SetShapeStateGuid = v);
        }

        string? ShapeTarget(System.Guid existingGuid, System.Action<System.Guid> setter) =>
            Resolve(existingGuid, setter, id => slTrigger.ITrigger.GetAvailableShapes().FirstOrDefault(shape => shape.UniqueKey == id)?.Guid);

        string? SlideById(System.Guid existingGuid, System.Action<System.Guid> setter) =>
            Resolve(existingGuid, setter, id => slTrigger.ITrigger.Project.GetSlide(id)?.Guid ?? System.Guid.Empty);

        string? PrintSlideTarget(System.Guid existingGuid, System.Action<System.Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                return data.ActionSubType switch
                {
                    ActionSubType.CurrentSlide => "ThisSlide",
                    ActionSubType.CurrentSlide => "CurrentSlide",
                    _ => CommonUtils.GetUniqueKey(existingGuid),
                };
            }

            // Print targets recognised by the print conventions are stored as an ActionSubType
            // with an empty slide GUID; any other id names a slide and resets the subtype.
            if (EditTriggerConventions.PrintSlideTargets.TryGetActionSubType(newId, out var subType))
            {
                data.ActionSubType = subType;
                setter(System.Guid.Empty);
                return newId;
            }

            data.ActionSubType = ActionSubType.None;
            return SlideById(existingGuid, setter);
        }

        string? SubSlideTarget(System.Guid existingGuid, System.Action<System.Guid> setter) =>
            Resolve(existingGuid, setter, id =>
            {
                var current = TargetSlide();
                // Layers are searched under the root slide, so a trigger on one layer can name a
                // sibling layer; the owner itself is used when it is a slide without a root, then
                // the trigger's own root slide.
                var rootSlide = current?.RootSlide ?? current as ISlide ?? slTrigger.ITrigger.RootSlide;
                if (rootSlide == null)
                    return null;

                // Layer keys match case-insensitively, unlike shape keys in ShapeTarget.
                return rootSlide.SubSlides.FirstOrDefault(layer => layer.UniqueKey.Equals(id, System.StringComparison.OrdinalIgnoreCase))?.Guid;
            });

        string? TimelineTarget(System.Guid existingGuid, System.Action<System.Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                // A current-slide timeline reads back as the owning slide's own key instead of the
                // stored GUID.
                if (data.ActionSubType == ActionSubType.CurrentSlide)
                    return TargetSlide()?.UniqueKey;
                return CommonUtils.GetUniqueKey(existingGuid);
            }

            // An unresolved id stores Guid.Empty but is still returned as given.
            var targetGuid = ResolveTimelineGuid(newId) ?? System.Guid.Empty;
            setter(targetGuid);
            var currentGuid = TargetSlide()?.Guid ?? System.Guid.Empty;
            // The subtype is derived from the result: if the trigger sits on layer L and newId is
            // L's key, the resolved GUID equals L's GUID and the target becomes CurrentSlide; a
            // sibling layer's key gives None.
            data.ActionSubType = targetGuid.Equals(currentGuid) ? ActionSubType.CurrentSlide : ActionSubType.None;
            return newId;
        }

        // Looks for the timeline owner on the current slide, its root slide and layers, then in the project.
        System.Guid? ResolveTimelineGuid(string id)
        {
            var current = TargetSlide();
            var rootSlide = current?.RootSlide ?? current as ISlide ?? slTrigger.ITrigger.RootSlide;

            // Search order is the owner slide, its root, the root's layers, then the whole
            // project; the first match wins, and the first three compare keys case-insensitively.
            if (current != null && current.UniqueKey.Equals(id, System.StringComparison.OrdinalIgnoreCase))
                return current.Guid;

            if (rootSlide != null && rootSlide.UniqueKey.Equals(id, System.StringComparison.OrdinalIgnoreCase))
                return rootSlide.Guid;

            if (rootSlide != null)
            {
                var subSlide = rootSlide.SubSlides.FirstOrDefault(s => s.UniqueKey.Equals(id, System.StringComparison.OrdinalIgnoreCase));
                if (subSlide != null)
                    return subSlide.Guid;
            }

            return slTrigger.ITrigger.Project?.GetSlide(id)?.Guid;
        }

        string? SceneById(System.Guid existingGuid, System.Action<System.Guid> setter) =>
            Resolve(existingGuid, setter, ResolveSceneGuid);

        System.Guid? ResolveSceneGuid(string id)
        {
            var scenes = slTrigger.ITrigger.Project?.Scenes;
            // No project or no scenes gives null, which Resolve turns into Guid.Empty.
            if (scenes == null || scenes.Count == 0)
                return null;

            foreach (IScene scene in scenes)
            {
                if (scene.UniqueKey.Equals(id, System.StringComparison.OrdinalIgnoreCase))
                    return scene.Guid;
            }

            return null;
        }

        string? VariableReference(System.Guid existingGuid, System.Action<System.Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                // The loop returns at the first non-null collection once a GUID is stored, so the
                // trigger's project is consulted only when the slide's project has no variables;
                // with no GUID stored it falls through to the plain unique key.
                foreach (var variables in VariableCollections())
                {
                    if (variables != null && existingGuid != System.Guid.Empty)
                        return VariableContextIdHelper.GetContextId(existingGuid, variables);
                }

                return CommonUtils.GetUniqueKey(existingGuid);
            }

            // Writing searches the collections in order and stores the first match; an unknown id
            // stores Guid.Empty.
            setter(ResolveVariableGuid(newId) ?? System.Guid.Empty);
            return newId;
        }

        System.Guid? ResolveVariableGuid(string id)
        {
            foreach (var variables in VariableCollections())
            {
                var guid = TryResolveVariableGuid(variables, id);
                if (guid.HasValue)
                    return guid;
            }

            return null;
        }

        // Variables of the slide's project first, then of the trigger's project.
        IEnumerable<Zaldaren.Design.Triggers.IVariables> VariableCollections()
        {
            // When both projects are the same object, its variables are yielded twice.
            if (slideBase?.Project?.Variables != null)
                yield return slideBase.Project.Variables;

            if (slTrigger.ITrigger?.Project?.Variables != null)
                yield return slTrigger.ITrigger.Project.Variables;
        }

        string? MediaTarget(System.Func<System.Guid> getExistingGuid, System.Action<System.Guid, ActionSubType> setter)
        {
            if (string.IsNullOrEmpty(newId))
                return CommonUtils.GetUniqueKey(getExistingGuid());

            // Resolution is relative to slideBase; on failure the GUID is emptied and the subtype
            // set to None, so a later read uses the sound field.
            if (!MediaTargetResolver.TryResolve(slideBase, newId, out var mediaGuid, out var subType, out _))
            {
                setter(System.Guid.Empty, ActionSubType.None);
                return newId;
            }

            setter(mediaGuid, subType);
            return newId;
        }

        // Shared read/write core: an empty id returns the stored GUID's key, otherwise the
        // resolver's result is stored with null mapped to Guid.Empty; the id comes back unchanged
        // even when nothing matched, so the return value does not show whether the lookup
        // succeeded.
        string? Resolve(System.Guid existingGuid, System.Action<System.Guid> setter, System.Func<string, System.Guid?> resolveGuid)
        {
            if (string.IsNullOrEmpty(newId))
                return CommonUtils.GetUniqueKey(existingGuid);

            setter(resolveGuid(newId) ?? System.Guid.Empty);
            return newId;
        }
    }

    /// <summary>
    /// Resolves a variable id within the given variables and returns its Guid.
    /// </summary>
    private static System.Guid? TryResolveVariableGuid(Zaldaren.Design.Triggers.IVariables? variables, string id)
    {
        // The second output of TryResolveVariable is discarded; only the variable's GUID is used.
        if (VariableContextIdHelper.TryResolveVariable(variables, id, out var variable, out _))
            return variable.Guid;
        return null;
    }

    /// <summary>
    /// Returns the id of the slide a custom action GUID refers to; for a quiz GUID this is
    /// the quiz's result slide.
    /// </summary>
    internal static string? GetUniqueKey(System.Guid customActionGuid, IProject? project)
    {
        if (customActionGuid == System.Guid.Empty || project == null)
            return null;

        // A direct slide GUID is checked first, then a quiz GUID, then the generic key from
        // CommonUtils.
        var slide = project.GetSlide(customActionGuid);
        if (slide != null)
            return slide.UniqueKey;

        // A project that is not an IStory, or has no quiz manager, gives an empty list and falls
        // through to the generic key.
        var quiz = (project as IStory)?.QuizManager?.GetQuizzes() ?? new List<IQuiz>();
        foreach (var q in quiz)
        {
            if (q.Guid == customActionGuid)
                return project.GetSlide(q.ResultSlideGuid)?.UniqueKey;
        }

        return CommonUtils.GetUniqueKey(customActionGuid);
    }
}
