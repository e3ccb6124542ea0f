/*
 * Translates between one string target id, as exchanged by the chat tools, and the many per-action
 * Guid fields of a trigger's data. GetTargetId and SetTargetId both funnel into one routine that
 * switches on the trigger's action and hands off to a local handler. Each handler reads when the
 * new id is null or empty and writes otherwise. A write resolves the id against the owning slide,
 * root-slide layers, scenes, shapes, variables, media or quizzes and stores the Guid, Guid.Empty
 * when nothing matches. It may also set ActionSubType, which later reads consult to report
 * symbolic ids. ClearTargetData resets these fields to empty or default values.
 */
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.EmphasisAnimation;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Tools.Triggers;
using Action = Zaldaren.Design.Triggers.Action;

// ReSharper disable once CheckNamespace
namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

/// <summary>
///     Maps a tool-level string target per trigger action type to (and from) the
///     action's existing underlying data fields used when reading the trigger back (id string → Guid fields).
/// </summary>
internal class TriggerTargetHelper
{
    /// <summary>
    /// The four quiz actions whose target is stored in CustomActionData rather than a dedicated
    /// Guid field; they match the first four cases of the switch in GetOrSetTargetId, so a new
    /// entry needs a case there too.
    /// </summary>
    internal static readonly HashSet<Action> ResultsSlideTargetActions = new()
    {
        Action.SubmitQuizSL,
        Action.ReviewQuizSL,
        Action.ResetQuizSL,
        Action.PrintQuizResultsSL
    };

    internal static bool IsResultsSlideTargetAction(Action action) =>
        ResultsSlideTargetActions.Contains(action);

    /// <summary>
    /// Only these three actions have no target; GetOrSetTargetId returns null for them. Every other
    /// action reports true.
    /// </summary>
    internal static bool ActionUsesTarget(Action action) =>
        action is not (Action.jumpToFileUrl or Action.noAction or Action.restartProject);

    /// <summary>
    /// The resolved id is discarded. A given slideBase is used only by the variable and media
    /// lookups; other handlers still find the slide through the trigger.
    /// </summary>
    internal void SetTargetId(ITriggerBase slTrigger, string? newId, ISlideBase? slideBase = null) =>
        GetOrSetTargetId(slTrigger, newId, slideBase);

    /// <summary>
    /// A null id sends every handler down its read branch, which returns a key without writing any
    /// field.
    /// </summary>
    internal string? GetTargetId(ITriggerBase slTrigger) => GetOrSetTargetId(slTrigger, null);

    /// <summary>
    /// Resets every target field the switch below reads or writes, so a trigger whose action
    /// changes keeps no Guid from its previous target.
    /// </summary>
    internal void ClearTargetData(ITriggerBase slTrigger)
    {
        var data = slTrigger.Data;
        data.JumpToSlideGuid = Guid.Empty;
        data.LightBoxSlideGuid = Guid.Empty;
        data.JumpToSceneGuid = Guid.Empty;
        data.ShowSubSlideGuid = Guid.Empty;
        data.HideSubSlideGuid = Guid.Empty;
        data.SetShapeStateGuid = Guid.Empty;
        // These three fields go back to TriggerDefaults values rather than Guid.Empty.
        data.SetShapeStateName = TriggerDefaults.Shape.SetShapeStateName;
        data.SetStateOperator = StateOperators.Assignment;
        data.FrameStateGuid = TriggerDefaults.Frame.FrameStateGuid;
        data.MoveShapeGuid = Guid.Empty;
        // EmphasisAnimationData is cleared only when present; it is not created here, unlike the
        // Emphasize setter, which creates it on write.
        if (data.EmphasisAnimationData != null) data.EmphasisAnimationData.ShapeGuid = Guid.Empty;
        data.MotionPathGuid = Guid.Empty;
        data.SetFocusShapeGuid = Guid.Empty;
        data.PlayVideoGuid = Guid.Empty;
        data.PlaySoundGuid = Guid.Empty;
        data.PauseVideoGuid = Guid.Empty;
        data.PauseSoundGuid = Guid.Empty;
        data.StopVideoGuid = Guid.Empty;
        data.StopSoundGuid = Guid.Empty;
        data.VariableGuid = Guid.Empty;
        data.PrintSlideGuid = Guid.Empty;
        data.SubmitInteractionGuid = Guid.Empty;
        data.PauseTimelineGuid = Guid.Empty;
        data.ResumeTimelineGuid = Guid.Empty;
        // SeekTimelineData is dereferenced without a null check, so it must already exist on the
        // data.
        data.SeekTimelineData.Target = Guid.Empty;
        data.SeekTimelineData.UseVariableReference = false;
        data.SeekTimelineData.UseRelativeTime = false;
        data.SeekTimelineData.RelativeTime = double.NaN;
        data.SeekTimelineData.CuePoint = int.MinValue + 1;
        data.SeekTimelineData.TimeSeconds = 0d;
        data.SeekTimelineData.ModifyPlaybackState = false;
        data.SeekTimelineData.PlaybackState = SeekPlaybackState.Play;
        // Resetting to Specific stops the read paths that check Me, JumpToNext, JumpToPrevious or
        // CurrentSlide from reporting a symbolic id.
        data.ActionSubType = ActionSubType.Specific;
        data.LightBoxShowNavigation = false;
        // A fresh instance drops any quiz target Guid and EnumName from a previous custom action.
        data.CustomActionData = new CustomActionData();
    }

    /// <returns>
    ///     The string id for the target on get; the id round-tripped on set (e.g. resolved).
    ///     Null when the action has no target or the target id can't be resolved.
    /// </returns>
    private string? GetOrSetTargetId(ITriggerBase slTrigger, string? newId, ISlideBase? slideBase = null)
    {
        var data = slTrigger.Data;
        // Falls back to the slide the trigger is attached to; the timeline and layer handlers call
        // GetOwningSlide directly and ignore this value.
        slideBase ??= GetOwningSlide();

        // Each case passes the current Guid and a setter writing the same field, so one handler
        // serves both directions.
        switch (data.Action)
        {
            case Action.SubmitQuizSL:
            case Action.ReviewQuizSL:
            case Action.ResetQuizSL:
            case Action.PrintQuizResultsSL:
                return HandleCustomActionGuid(data);
            case Action.PauseTimeline:
                return HandleActionGuid(data.PauseTimelineGuid, v => data.PauseTimelineGuid = v);
            case Action.ResumeTimeline:
                return HandleActionGuid(data.ResumeTimelineGuid, v => data.ResumeTimelineGuid = v);
            case Action.SeekTimeline:
                return HandleActionGuid(data.SeekTimelineData.Target, v => data.SeekTimelineData.Target = v);
            case Action.changeShapeState:
                return HandleShapeStateTarget(data);
            case Action.showSubSlide:
                return HandleSubSlideTarget(data.ShowSubSlideGuid, v => data.ShowSubSlideGuid = v);
            case Action.hideSubSlide:
                return HandleSubSlideTarget(data.HideSubSlideGuid, v => data.HideSubSlideGuid = v);
            case Action.jumpToSlide:
                return HandleSkipToItemTarget(data.JumpToSlideGuid, v => data.JumpToSlideGuid = v);
            case Action.jumpToScene:
                return HandleSkipToSceneTarget(data.JumpToSceneGuid, v => data.JumpToSceneGuid = v);
            case Action.LightboxSlide:
                return HandleSkipToItemTarget(data.LightBoxSlideGuid, v => data.LightBoxSlideGuid = v);
            case Action.Move:
                return MoveShape(data.MoveShapeGuid, v => data.MoveShapeGuid = v);
            case Action.Emphasize:
                // Without EmphasisAnimationData the read reports Guid.Empty's key; the setter
                // creates the object on first write.
                return MoveShape(data.EmphasisAnimationData?.ShapeGuid ?? Guid.Empty, v =>
                    {
                        data.EmphasisAnimationData ??= new Zaldaren.Design.Triggers.EmphasisAnimationData();
                        data.EmphasisAnimationData.ShapeGuid = v;
                    });
            case Action.SetFocus:
                return MoveShape(data.SetFocusShapeGuid, v => data.SetFocusShapeGuid = v);
            // On read, ActionSubType picks the field: MediaVideo reads PlayVideoGuid, any other
            // subtype PlaySoundGuid. On write, the resolved subtype is stored and chooses the
            // field.
            case Action.playMedia:
                return HandleMediaTarget(() => data.ActionSubType == ActionSubType.MediaVideo
                        ? data.PlayVideoGuid
                        : data.PlaySoundGuid,
                    (guid, subType) =>
                    {
                        data.ActionSubType = subType;
                        if (subType == ActionSubType.MediaVideo)
                        {
                            data.PlayVideoGuid = guid;
                        }
                        else
                        {
                            data.PlaySoundGuid = guid;
                        }
                    });
            case Action.pauseMedia:
                return HandleMediaTarget(() => data.ActionSubType == ActionSubType.MediaVideo
                        ? data.PauseVideoGuid
                        : data.PauseSoundGuid,
                    (guid, subType) =>
                    {
                        data.ActionSubType = subType;
                        if (subType == ActionSubType.MediaVideo)
                        {
                            data.PauseVideoGuid = guid;
                        }
                        else
                        {
                            data.PauseSoundGuid = guid;
                        }
                    });
            case Action.stopMedia:
                return HandleMediaTarget(() => data.ActionSubType == ActionSubType.MediaVideo
                        ? data.StopVideoGuid
                        : data.StopSoundGuid,
                    (guid, subType) =>
                    {
                        data.ActionSubType = subType;
                        if (subType == ActionSubType.MediaVideo)
                        {
                            data.StopVideoGuid = guid;
                        }
                        else
                        {
                            data.StopSoundGuid = guid;
                        }
                    });
            case Action.adjustVar:
                return HandleVariableTarget(data.VariableGuid, v => data.VariableGuid = v);
            case Action.PrintSlide:
                return PrintSlide(data.PrintSlideGuid, v => data.PrintSlideGuid = v);
            case Action.submitInteraction:
                // Interactions are resolved from the trigger's available shapes, like Move and
                // SetFocus.
                return MoveShape(data.SubmitInteractionGuid, v => data.SubmitInteractionGuid = v);
            case Action.restartProject:
            case Action.jumpToFileUrl:
            case Action.noAction:
                return null;
            default:
                // Any action not listed throws, on reads as well as writes.
                throw new ArgumentOutOfRangeException();
        }

        // On read, a Me subtype reports the owning slide's key instead of the stored Guid. On
        // write, it stores Guid.Empty for an unknown id and returns newId as given, not a resolved
        // key.
        string? HandleActionGuid(Guid existingGuid, Action<Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                return data.ActionSubType == ActionSubType.Me
                    ? GetOwningSlide()?.UniqueKey
                    : existingGuid.GetUniqueKey();
            }

            Guid guid = ResolveTimelineTargetByUniqueKey(newId) ?? Guid.Empty;
            setter(guid);

            Guid currentSlideGuid = GetOwningSlide()?.Guid ?? Guid.Empty;
            // A target equal to the owning slide is flagged Me, which makes the read path
            // report the slide's own key.
            data.ActionSubType = guid.Equals(currentSlideGuid) ? ActionSubType.Me : ActionSubType.Specific;

            return newId;
        }

        // Lookup order: the owning slide, its root slide, the root slide's layers (all
        // case-insensitive), then a project-wide slide lookup.
        Guid? ResolveTimelineTargetByUniqueKey(string id)
        {
            ISlideBase? owningSlide = GetOwningSlide();
            // Root slide comes from the owning slide's RootSlide, then the owning slide itself
            // when it is an ISlide, then the trigger's RootSlide.
            ISlide? rootSlide = owningSlide?.RootSlide ?? owningSlide as ISlide ?? slTrigger.ITrigger.RootSlide;

            if (owningSlide != null && owningSlide.UniqueKey.Equals(id, StringComparison.OrdinalIgnoreCase))
            {
                return owningSlide.Guid;
            }

            if (rootSlide != null && rootSlide.UniqueKey.Equals(id, StringComparison.OrdinalIgnoreCase))
            {
                return rootSlide.Guid;
            }

            if (rootSlide != null)
            {
                ISubSlide? subSlide = rootSlide.SubSlides.FirstOrDefault(layer =>
                    layer.UniqueKey.Equals(id, StringComparison.OrdinalIgnoreCase));
                if (subSlide != null)
                {
                    return subSlide.Guid;
                }
            }

            return ProjectModelHelper.GetSlideGuidFromUniqueKey(slTrigger.ITrigger.Project, id);
        }

        // On read, the stored custom-action Guid is mapped back to a results-slide key. On write,
        // the id is trimmed and resolved project-wide, CustomActionData is created if missing, and
        // EnumName records the action, for example "SubmitQuizSL". The trimmed id is returned.
        string? HandleCustomActionGuid(ITriggerData triggerData)
        {
            if (string.IsNullOrEmpty(newId))
            {
                Guid customActionGuid = triggerData.CustomActionData?.Guid ?? Guid.Empty;
                return TryGetCustomActionTargetId(customActionGuid, slTrigger.ITrigger?.Project);
            }

            string id = newId.Trim();
            Guid customActionGuidNew = ProjectModelHelper.GetSlideGuidFromUniqueKey(slTrigger.ITrigger?.Project, id) ?? Guid.Empty;
            triggerData.CustomActionData ??= new CustomActionData();
            triggerData.CustomActionData.Guid = customActionGuidNew;
            triggerData.CustomActionData.EnumName = triggerData.Action.ToString();
            return id;
        }

        // A player-button Guid in FrameStateGuid takes precedence over SetShapeStateGuid on read,
        // so the write branches clear whichever field they don't use.
        string? HandleShapeStateTarget(ITriggerData triggerData)
        {
            if (string.IsNullOrEmpty(newId))
            {
                return EditTriggerConventions.PlayerButtons.GetTargetIdFromPlayerButtonGuid(
                           triggerData.FrameStateGuid)
                       ?? triggerData.SetShapeStateGuid.GetUniqueKey();
            }

            if (EditTriggerConventions.PlayerButtons.TryGetPlayerButtonGuid(newId, out Guid playerButton))
            {
                triggerData.FrameStateGuid = playerButton;
                triggerData.SetShapeStateGuid = Guid.Empty;
                return newId;
            }

            // Clearing FrameStateGuid first keeps a later read from reporting a previous player
            // button instead of the shape.
            triggerData.FrameStateGuid = Guid.Empty;
            return MoveShape(triggerData.SetShapeStateGuid, v => triggerData.SetShapeStateGuid = v);
        }

        // Shape keys are compared with ==, so unlike the layer and scene lookups the match is
        // case-sensitive; a miss stores Guid.Empty.
        string? MoveShape(Guid existingGuid, Action<Guid> setter) => ResolveGuidTarget(existingGuid, setter,
            id => slTrigger.ITrigger.GetAvailableShapes().FirstOrDefault(shape => shape.UniqueKey == id)?.Guid);

        // On read, JumpToNext and JumpToPrevious report symbolic ids, otherwise the stored Guid's
        // key. On write, a symbolic id sets the subtype and empties the Guid; any other id is
        // resolved as a project slide.
        string? HandleSkipToItemTarget(Guid existingGuid, Action<Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                // Next/previous navigation is reported by its symbolic target id.
                if (data.ActionSubType == ActionSubType.JumpToNext)
                {
                    return "NextSlide";
                }

                if (data.ActionSubType == ActionSubType.JumpToPrevious)
                {
                    return "PreviousSlide";
                }

                return existingGuid.GetUniqueKey();
            }

            // Navigation actions accept symbolic targets alongside actual item ids.
            if (EditTriggerConventions.SlideNavigation.TryGetActionSubType(newId, out ActionSubType subType))
            {
                data.ActionSubType = subType;
                setter(Guid.Empty);
                return newId;
            }

            // Set before resolving, so a previous JumpToNext or JumpToPrevious subtype can't mask
            // the specific target on the next read.
            data.ActionSubType = ActionSubType.Specific;
            return ResolveGuidTarget(existingGuid, setter,
                id => ProjectModelHelper.GetSlideGuidFromUniqueKey(slTrigger.ITrigger.Project, id) ?? Guid.Empty);
        }

        // Scene counterpart of HandleSkipToItemTarget, with "NextScene" and "PreviousScene" as its
        // symbolic ids and scene lookup instead of slide lookup.
        string? HandleSkipToSceneTarget(Guid existingGuid, Action<Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                // Next/previous navigation is reported by its symbolic target id.
                if (data.ActionSubType == ActionSubType.JumpToNext)
                {
                    return "NextScene";
                }

                if (data.ActionSubType == ActionSubType.JumpToPrevious)
                {
                    return "PreviousScene";
                }

                return existingGuid.GetUniqueKey();
            }

            // Navigation actions accept symbolic targets alongside actual item ids.
            if (EditTriggerConventions.SceneNavigation.TryGetActionSubType(newId, out ActionSubType subType))
            {
                data.ActionSubType = subType;
                setter(Guid.Empty);
                return newId;
            }

            data.ActionSubType = ActionSubType.Specific;
            return ResolveGuidTarget(existingGuid, setter, ResolveSceneTargetByUniqueKey);
        }

        // Linear scan of the project's scenes returning the first case-insensitive key match; null
        // when there is no project, no scenes or no match.
        Guid? ResolveSceneTargetByUniqueKey(string id)
        {
            IScenes? scenes = slTrigger.ITrigger.Project?.Scenes;
            if (scenes == null || scenes.Count == 0)
            {
                return null;
            }

            foreach (IScene scene in scenes)
            {
                if (scene.UniqueKey.Equals(id, StringComparison.OrdinalIgnoreCase))
                {
                    return scene.Guid;
                }
            }

            return null;
        }

        // Like HandleActionGuid, but the write looks only at the root slide's layers, with no
        // project-wide fallback. Example: a trigger on a layer given that layer's own key resolves
        // to the owning slide's Guid, so the subtype becomes Me.
        string? HandleSubSlideTarget(Guid existingGuid, Action<Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                return data.ActionSubType == ActionSubType.Me
                    ? GetOwningSlide()?.UniqueKey
                    : existingGuid.GetUniqueKey();
            }

            Guid guid = GetSubSlideIdFromUniqueKey(newId) ?? Guid.Empty;
            setter(guid);

            Guid currentSlideGuid = GetOwningSlide()?.Guid ?? Guid.Empty;
            data.ActionSubType = guid.Equals(currentSlideGuid) ? ActionSubType.Me : ActionSubType.Specific;

            return newId;
        }

        // The trigger's owner is either a slide itself or a shape on one; any other owner yields
        // null.
        ISlideBase? GetOwningSlide()
        {
            var owningSlide = slTrigger.ITrigger as ISlideBase;
            if (owningSlide != null)
            {
                return owningSlide;
            }

            var shape = slTrigger.ITrigger as IShape;
            return shape?.Slide;
        }

        Guid? GetSubSlideIdFromUniqueKey(string id)
        {
            ISlideBase? owningSlide = GetOwningSlide();
            ISlide? rootSlide = owningSlide?.RootSlide ?? owningSlide as ISlide ?? slTrigger.ITrigger.RootSlide;
            if (rootSlide == null)
            {
                return null;
            }

            return rootSlide.SubSlides.FirstOrDefault(layer =>
                layer.UniqueKey.Equals(id, StringComparison.OrdinalIgnoreCase))?.Guid;
        }

        // On read, a non-empty Guid is turned into a context id by the first variable set yielded;
        // with Guid.Empty or no sets, the raw key is returned. On write, the first set that
        // resolves the id wins, and Guid.Empty is stored when none does.
        string? HandleVariableTarget(Guid existingGuid, Action<Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                foreach (IVariables? variables in GetLocalThenProjectVariables())
                {
                    if (variables != null && existingGuid != Guid.Empty)
                    {
                        return VariableContextIdHelper.GetContextId(existingGuid, variables);
                    }
                }

                return existingGuid.GetUniqueKey();
            }

            Guid? variableGuid = ResolveVariableGuidWithContext(newId);
            setter(variableGuid ?? Guid.Empty);
            return newId;
        }

        Guid? ResolveVariableGuidWithContext(string id)
        {
            foreach (IVariables? variables in GetLocalThenProjectVariables())
            {
                Guid? variableGuid = TryResolveVariableGuid(variables, id);
                if (variableGuid.HasValue)
                {
                    return variableGuid;
                }
            }

            return null;
        }

        // Yields the variables of slideBase's project, then of the trigger's project, skipping
        // null ones; both can be the same collection, in which case it is searched twice.
        IEnumerable<IVariables?> GetLocalThenProjectVariables()
        {
            if (slideBase?.Project?.Variables != null)
            {
                yield return slideBase.Project.Variables;
            }

            if (slTrigger.ITrigger?.Project?.Variables != null)
            {
                yield return slTrigger.ITrigger.Project.Variables;
            }
        }

        // On read, the getter picks the video or sound field by the current subtype. On write,
        // resolution uses slideBase; newId is returned whether or not it resolved.
        string? HandleMediaTarget(Func<Guid> getExistingGuid, Action<Guid, ActionSubType> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                return getExistingGuid().GetUniqueKey();
            }

            if (!MediaTargetResolver.TryResolve(slideBase, newId,
                    out Guid guid, out ActionSubType subType, out _))
            {
                // Clear the stale id when the media can't be resolved.
                setter(Guid.Empty, ActionSubType.Specific);
                // Resetting the subtype to Specific also means the failed id is written to the
                // sound field for playMedia, pauseMedia and stopMedia.
                return newId;
            }

            setter(guid, subType);
            return newId;
        }

        // Symbolic print targets (Me, CurrentSlide) are kept in ActionSubType with an empty Guid;
        // any other id is resolved as a project slide, with Guid.Empty on a miss.
        string? PrintSlide(Guid existingGuid, Action<Guid> setter)
        {
            if (string.IsNullOrEmpty(newId))
            {
                // Me is reported as "ThisSlide" and CurrentSlide as "CurrentSlide", the aliases that
                // PrintSlideTargets maps back on a write.
                return data.ActionSubType switch
                {
                    ActionSubType.Me => "ThisSlide",
                    ActionSubType.CurrentSlide => "CurrentSlide",
                    _ => existingGuid.GetUniqueKey()
                };
            }

            if (EditTriggerConventions.PrintSlideTargets.TryGetActionSubType(newId, out ActionSubType printSubType))
            {
                data.ActionSubType = printSubType;
                setter(Guid.Empty); // Printing targets are symbolic, not slide guids like navigation uses.
                return newId;
            }

            data.ActionSubType = ActionSubType.Specific;
            return ResolveGuidTarget(existingGuid, setter, id => ProjectModelHelper.GetSlideGuidFromUniqueKey(slTrigger.ITrigger.Project, id));
        }

        // Stores the resolved guid, or Guid.Empty when the id can't be resolved.
        string? ResolveGuidTarget(Guid existingGuid, Action<Guid> setter, Func<string, Guid?> resolveGuid)
        {
            if (string.IsNullOrEmpty(newId))
            {
                return existingGuid.GetUniqueKey();
            }

            setter(resolveGuid(newId) ?? Guid.Empty);
            return newId;
        }
    }

    /// <summary>
    ///     Resolves a trigger-target value to the guid of the matching variable in the given set.
    /// </summary>
    private static Guid? TryResolveVariableGuid(IVariables? variables, string id)
    {
        // The second out value is discarded; only the variable's Guid is used.
        return VariableContextIdHelper.TryResolveVariable(variables, id, out IVariable? variable, out _)
            ? variable!.Guid
            : null;
    }

    /// <summary>
    /// Returns null for Guid.Empty or no project. It then tries the Guid as a slide, then as a quiz
    /// whose result slide is reported, and finally falls back to the Guid's own key.
    /// </summary>
    private static string? TryGetCustomActionTargetId(Guid customActionGuid, IProject? project)
    {
        if (customActionGuid == Guid.Empty || project == null)
        {
            return null;
        }

        // The guid names either the results slide itself or the quiz that owns it.
        ISlideBase? resultsSubSlide = ProjectModelHelper.GetSlideBaseFromGuid(project, customActionGuid);
        if (resultsSubSlide != null)
        {
            return resultsSubSlide.UniqueKey;
        }

        // Quizzes are searched only when the project is an IStory with a quiz manager; otherwise
        // the loop runs over an empty collection.
        foreach (var quiz in project is IStory story ? story.QuizManager?.GetQuizzes() ?? [] : [])
        {
            if (quiz.Guid == customActionGuid)
            {
                // A quiz match whose result slide can't be found returns null instead of falling
                // through to the raw Guid key.
                return ProjectModelHelper.GetSlideBaseFromGuid(project, quiz.ResultSlideGuid)?.UniqueKey;
            }
        }

        return customActionGuid.GetUniqueKey();
    }
}
