/*
 * Maps a shape's animations to string ids used in a trigger model, and back to the GUIDs stored on
 * an animation-complete trigger. GetAnimationTargets lists the candidates. TryResolveAnimationGuid
 * turns an id, GUID text or name back into a GUID. IsAnimationGuidOnShape checks that a stored
 * GUID still belongs to the shape. Apply ties these together: it finds the source shape, keeps a
 * still-valid GUID, falls back to TryGetDefaultAnimationId when no id is given, and writes the
 * resolved GUID onto the trigger.
 */
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Timeline;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class AnimationCompleteTriggerHelper
{
    /// <summary>
    /// Kind values tell targets apart. The Id values below name entrance and exit, which come from
    /// the shape's HasEntranceAnimation/HasExitAnimation flags rather than from an item in
    /// Animations.
    /// </summary>
    internal const string EntranceKind = "entrance";
    internal const string ExitKind = "exit";
    internal const string MotionPathKind = "motionPath";
    internal const string EmphasisKind = "emphasis";

    internal const string EntranceId = "entrance";
    internal const string ExitId = "exit";

    /// <summary>
    /// Fixed sentinel GUIDs, built from 1 and 2, that stand for entrance and exit on a trigger.
    /// GetAnimationId, TryResolveAnimationGuid and IsAnimationGuidOnShape all compare against them.
    /// </summary>
    private static readonly Guid EntranceGuid = CommonUtils.IntToGuid(1);
    private static readonly Guid ExitGuid = CommonUtils.IntToGuid(2);

    /// <summary>
    /// Targets come in a fixed order: entrance, exit, each motion path, then each emphasis. Motion
    /// path and emphasis ids come from GetUniqueKey on their GUID, so TryResolveAnimationGuid can
    /// resolve them. An emphasis name is its type name, so two emphases of the same type share a
    /// name.
    /// </summary>
    internal static AnimationTargetModel[] GetAnimationTargets(IShape shape)
    {
        if (shape is null)
        {
            return [];
        }

        var targets = new List<AnimationTargetModel>();

        if (shape.HasEntranceAnimation)
        {
            targets.Add(new AnimationTargetModel
            {
                Id = EntranceId,
                Kind = EntranceKind,
                Name = EntranceId,
            });
        }

        if (shape.HasExitAnimation)
        {
            targets.Add(new AnimationTargetModel
            {
                Id = ExitId,
                Kind = ExitKind,
                Name = ExitId,
            });
        }

        foreach (var motionPath in shape.Animations.MotionPaths)
        {
            targets.Add(new AnimationTargetModel
            {
                Id = motionPath.Guid.GetUniqueKey(),
                Kind = MotionPathKind,
                Name = motionPath.Name,
            });
        }

        foreach (var emphasis in shape.Animations.EmphasisAnimations)
        {
            targets.Add(new AnimationTargetModel
            {
                Id = emphasis.Guid.GetUniqueKey(),
                Kind = EmphasisKind,
                Name = emphasis.EmphasisType.ToString(),
            });
        }

        return targets.Count == 0 ? [] : targets.ToArray();
    }

    /// <summary>
    /// Reverses the id scheme of GetAnimationTargets: the sentinels map back to "entrance" and
    /// "exit", Guid.Empty maps to null, and any other GUID maps to its unique key.
    /// </summary>
    internal static string? GetAnimationId(Guid animationGuid)
    {
        if (animationGuid == Guid.Empty)
        {
            return null;
        }

        if (animationGuid == EntranceGuid)
        {
            return EntranceId;
        }

        if (animationGuid == ExitGuid)
        {
            return ExitId;
        }

        return animationGuid.GetUniqueKey();
    }

    /// <summary>
    /// Example: entrance plus one emphasis gives two targets with one player animation and no exit,
    /// so the emphasis id is returned. Entrance, exit and one motion path return null, and so do
    /// two motion paths.
    /// </summary>
    internal static string? TryGetDefaultAnimationId(IShape shape)
    {
        var targets = GetAnimationTargets(shape);
        if (targets.Length == 0)
        {
            return null;
        }

        // A sole target is returned even when it is entrance or exit.
        if (targets.Length == 1)
        {
            return targets[0].Id;
        }

        // When there are multiple candidate animations, only return a default when there is an unambiguous
        // "most model-centric" player animation choice. Entrance/exit are common side effects and should be explicit.
        var playerAnimations = targets.Where(target =>
            string.Equals(target.Kind, EmphasisKind, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(target.Kind, MotionPathKind, StringComparison.OrdinalIgnoreCase)).ToArray();

        if (playerAnimations.Length == 1)
        {
            // If entrance/exit exist, it is still useful to ask which animation is the completion signal.
            // Returning the single emphasis/motion path as the default is usually what authors mean.
            if (shape.HasEntranceAnimation && shape.HasExitAnimation)
            {
                return null;
            }

            return playerAnimations[0].Id;
        }

        return null;
    }

    /// <summary>
    /// Tries these in order: the entrance/exit keywords (trimmed, case-insensitive), GUID text that
    /// is on the shape, a motion path or emphasis unique key, emphasis GUID text, then a unique
    /// name. A keyword returns false outright when the shape lacks that animation, so "exit" never
    /// falls through to a motion path named "exit".
    /// </summary>
    internal static bool TryResolveAnimationGuid(IShape shape, string? animationId, out Guid animationGuid)
    {
        animationGuid = Guid.Empty;
        if (shape is null || string.IsNullOrWhiteSpace(animationId))
        {
            return false;
        }

        animationId = animationId.Trim();

        if (string.Equals(animationId, EntranceId, StringComparison.OrdinalIgnoreCase))
        {
            if (!shape.HasEntranceAnimation)
            {
                return false;
            }

            animationGuid = EntranceGuid;
            return true;
        }

        if (string.Equals(animationId, ExitId, StringComparison.OrdinalIgnoreCase))
        {
            if (!shape.HasExitAnimation)
            {
                return false;
            }

            animationGuid = ExitGuid;
            return true;
        }

        // Parsed GUID text that is not on this shape is not rejected here; it falls through to the
        // key and name checks.
        if (Guid.TryParse(animationId, out var guid) && IsAnimationGuidOnShape(shape, guid))
        {
            animationGuid = guid;
            return true;
        }

        foreach (var motionPath in shape.Animations.MotionPaths)
        {
            if (string.Equals(motionPath.Guid.GetUniqueKey(), animationId, StringComparison.OrdinalIgnoreCase))
            {
                animationGuid = motionPath.Guid;
                return true;
            }
        }

        foreach (var emphasis in shape.Animations.EmphasisAnimations)
        {
            if (string.Equals(emphasis.Guid.GetUniqueKey(), animationId, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(emphasis.Guid.ToString(), animationId, StringComparison.OrdinalIgnoreCase))
            {
                animationGuid = emphasis.Guid;
                return true;
            }
        }

        // Human-friendly naming: allow matching by animation Name (motion path name) or emphasis type name (e.g. "Pulse").
        if (TryResolveAnimationGuidByName(shape, animationId, out animationGuid))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only a single match counts. Two motion paths with the same name fall through to the emphasis
    /// check, and two emphases of the same type resolve nothing. Motion path names are checked
    /// before emphasis type names.
    /// </summary>
    private static bool TryResolveAnimationGuidByName(IShape shape, string animationName, out Guid animationGuid)
    {
        animationGuid = Guid.Empty;

        var matchingMotionPaths = shape.Animations.MotionPaths
            .Where(path => string.Equals(path.Name, animationName, StringComparison.OrdinalIgnoreCase))
            .ToArray();

        if (matchingMotionPaths.Length == 1)
        {
            animationGuid = matchingMotionPaths[0].Guid;
            return true;
        }

        var matchingEmphasis = shape.Animations.EmphasisAnimations
            .Where(emphasis => string.Equals(emphasis.EmphasisType.ToString(), animationName, StringComparison.OrdinalIgnoreCase))
            .ToArray();

        if (matchingEmphasis.Length == 1)
        {
            animationGuid = matchingEmphasis[0].Guid;
            return true;
        }

        return false;
    }

    /// <summary>
    /// A sentinel GUID is valid only while its matching flag is set. Any other GUID must belong to
    /// one of the shape's motion paths or emphasis animations.
    /// </summary>
    internal static bool IsAnimationGuidOnShape(IShape shape, Guid animationGuid)
    {
        if (shape is null || animationGuid == Guid.Empty)
        {
            return false;
        }

        if (animationGuid == EntranceGuid)
        {
            return shape.HasEntranceAnimation;
        }

        if (animationGuid == ExitGuid)
        {
            return shape.HasExitAnimation;
        }

        return shape.Animations.MotionPaths.Any(path => path.Guid == animationGuid) ||
               shape.Animations.EmphasisAnimations.Any(emphasis => emphasis.Guid == animationGuid);
    }

    /// <summary>
    /// Leaves the existing AnimationGuid unchanged whenever the source shape or animation cannot be
    /// resolved; one that is not on the source shape is cleared when no default replaces it.
    /// </summary>
    internal static void Apply(ITriggerBase trigger, TriggerModel triggerModel, ISlideBase slideBase, ProjectModelHelper projectModelHelper)
    {
        if (!string.Equals(trigger.Data.OnStringEvent, TriggerEvents.OnAnimationComplete, StringComparison.OrdinalIgnoreCase))
        {
            // Reset whenever the trigger is not OnAnimationComplete to avoid retaining stale animation guids.
            trigger.Data.AnimationGuid = TriggerDefaults.Other.AnimationGuid;
            return;
        }

        // The model's SourceId overrides the trigger's current source. If the shape isn't found on
        // the slide, the stored GUID is left as is.
        var resolvedSourceId = triggerModel.SourceId ?? projectModelHelper.GetTriggerSourceId(trigger);
        if (string.IsNullOrEmpty(resolvedSourceId) || !projectModelHelper.TryGetShapeOnSlide(slideBase, resolvedSourceId, out var shape, out _))
        {
            return;
        }

        var animationId = triggerModel.AnimationId;
        // A default is applied only when the trigger has no animation on the source shape yet, so
        // an omitted AnimationId never overwrites an earlier choice that still holds there.
        if (string.IsNullOrEmpty(animationId))
        {
            // Preserve any existing valid AnimationGuid when LLM doesn't specify an explicit one.
            if (trigger.Data.AnimationGuid != Guid.Empty)
            {
                if (IsAnimationGuidOnShape(shape, trigger.Data.AnimationGuid))
                {
                    return;
                }

                // Cleared first so that, when no default exists, the trigger does not keep a GUID
                // from a previous source shape.
                trigger.Data.AnimationGuid = Guid.Empty;
            }

            animationId = TryGetDefaultAnimationId(shape);
            if (string.IsNullOrEmpty(animationId))
            {
                return;
            }
        }

        // An explicit id that does not resolve leaves the stored GUID unchanged. Example:
        // AnimationId "Pulse" on a shape with one Pulse emphasis resolves by name to that
        // emphasis's GUID.
        if (!TryResolveAnimationGuid(shape, animationId, out var animationGuid))
        {
            return;
        }

        trigger.Data.AnimationGuid = animationGuid;
    }
}
