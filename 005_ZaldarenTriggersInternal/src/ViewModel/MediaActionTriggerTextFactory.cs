/*
 * Builds the trigger text for the play, pause and stop media actions. The wizard lines depend only
 * on the action. The full sentence depends on whether the target shape exists and, if it does, on
 * whether the trigger targets audio or video; an unassigned target gets the generic media wording.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Triggers.Properties;
using ActionTriggerWizardLineText = Zaldaren.Triggers.Internal.StringCatalog.ActionTriggerWizardLineText;
using TriggerText = Zaldaren.Triggers.Internal.StringCatalog.TriggerText;
using TriggerWizardLineText = Zaldaren.Triggers.Internal.StringCatalog.TriggerWizardLineText;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class MediaActionTriggerTextFactory : ITriggerTextFactory
    {
        /// <summary>
        /// Full-sentence wording per action once an audio target is assigned; the three tables
        /// below use the same three keys.
        /// </summary>
        private static readonly Dictionary<Design.Triggers.Action, string> AudioStrings = new Dictionary<Design.Triggers.Action, string>
        {
            {Design.Triggers.Action.PlayMedia, Design.Properties.Resources.PlayAudio},
            {Design.Triggers.Action.PauseMedia, Design.Properties.Resources.PauseAudio},
            {Design.Triggers.Action.StopMedia, Design.Properties.Resources.StopAudio}
        };

        private static readonly Dictionary<Design.Triggers.Action, string> MediaStrings = new Dictionary<Design.Triggers.Action, string>
        {
            {Design.Triggers.Action.PlayMedia, Design.Properties.Resources.PlayMedia},
            {Design.Triggers.Action.PauseMedia, Design.Properties.Resources.PauseMedia},
            {Design.Triggers.Action.StopMedia, Design.Properties.Resources.StopMedia}
        };

        private static readonly Dictionary<Design.Triggers.Action, string> VideoStrings = new Dictionary<Design.Triggers.Action, string>
        {
            {Design.Triggers.Action.PlayMedia, Design.Properties.Resources.PlayVideo},
            {Design.Triggers.Action.PauseMedia, Design.Properties.Resources.PauseVideo},
            {Design.Triggers.Action.StopMedia, Design.Properties.Resources.StopVideo}
        };

        /// <summary>
        /// Wizard event-line wording per action, used whatever the target.
        /// </summary>
        private static readonly Dictionary<Design.Triggers.Action, string> MediaEventStrings = new Dictionary<Design.Triggers.Action, string>
        {
            {Design.Triggers.Action.PlayMedia, WizardResources.PlayMediaAction},
            {Design.Triggers.Action.PauseMedia, WizardResources.PauseMediaAction},
            {Design.Triggers.Action.StopMedia, WizardResources.StopMediaAction}
        };

        /// <summary>
        /// Each lookup indexes a table directly, so an action other than PlayMedia, PauseMedia or
        /// StopMedia throws KeyNotFoundException. The grouping argument is not used.
        /// </summary>
        public ITriggerText Create(ITrigger trigger, Grouping grouping)
        {
            return new TriggerText(GetFullText(trigger),
                new ActionTriggerWizardLineText(MediaEventStrings[trigger.Action]),
                new TriggerWizardLineText(WizardResources.Target, Design.Properties.Resources.Media, Properties.Resources.PlusMedia));
        }

        private static string GetFullText(ITrigger trigger)
        {
            // Example: PauseMedia with an Audio subtype and a PauseSoundGuid that FindShape
            // resolves gives PauseAudio; if FindShape returns null, it gives PauseMedia.
            if (!IsAssigned(trigger))
            {
                return MediaStrings[trigger.Action];
            }

            // Any assigned subtype other than Audio takes the video wording.
            if (trigger.ActionSubType != ActionSubType.Audio)
            {
                return VideoStrings[trigger.Action];
            }

            return AudioStrings[trigger.Action];
        }

        private static bool IsAssigned(ITrigger trigger)
        {
            // Each action keeps separate video and sound Guids. The video Guid is checked only for
            // the Video subtype, and the sound Guid for every other subtype.
            switch (trigger.Action)
            {
                case Design.Triggers.Action.PlayMedia:
                    return ShapeExists(trigger, trigger.ActionSubType == ActionSubType.Video
                        ? trigger.PlayVideoGuid
                        : trigger.PlaySoundGuid);

                case Design.Triggers.Action.PauseMedia:
                    return ShapeExists(trigger, trigger.ActionSubType == ActionSubType.Video
                        ? trigger.PauseVideoGuid
                        : trigger.PauseSoundGuid);

                case Design.Triggers.Action.StopMedia:
                    return ShapeExists(trigger, trigger.ActionSubType == ActionSubType.Video
                        ? trigger.StopVideoGuid
                        : trigger.StopSoundGuid);
            }

            // Reached only for actions outside the three media actions.
            throw new ArgumentOutOfRangeException();
        }

        private static bool ShapeExists(ITrigger trigger, Guid guid)
        {
            return trigger.FindShape(guid) != null;
        }
    }
}
