/*
 * Maps a media target id to the guid, action subtype and kind of the matching target on a slide.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal static class MediaTargetResolver
    {
        internal static bool TryResolve(ISlideBase slideBase, string targetId, out Guid guid, out ActionSubType subType, out MediaTargetKind kind)
        {
            guid = Guid.Empty;
            subType = ActionSubType.MediaSound;
            kind = MediaTargetKind.Audio;

            // On any failure the out values keep their defaults: an empty guid, MediaSound and
            // Audio.
            if (string.IsNullOrEmpty(targetId) || slideBase == null)
            {
                return false;
            }

            // Ids are matched ignoring case, and the first match wins. When nothing matches,
            // FirstOrDefault returns a default value, and the empty Id checked below is how a miss
            // is detected.
            SlideContextHelper.MediaTargetInfo target = SlideContextHelper
                .EnumerateMediaTargets(slideBase)
                .FirstOrDefault(target => target.Id.Equals(targetId, StringComparison.OrdinalIgnoreCase));

            if (string.IsNullOrEmpty(target.Id))
            {
                return false;
            }

            guid = target.Guid;
            subType = target.SubType;
            kind = target.Kind;
            return true;
        }
    }
}
