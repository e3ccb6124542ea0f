/*
 * Drives media actions (play, pause, stop) whose target may be a video or a sound shape.
 * LoadBranchList builds a grouped list: an unassigned entry, a video heading, each video shape and
 * a video-from-file entry, then an audio heading, each sound shape, and record and import entries.
 * Save uses the chosen entry's kind and the trigger's action to pick which Guid property to write,
 * and sets the media ActionSubType on the data. It then defers to the inherited Save, which
 * resolves and writes the Guid inside an undo group. A successful save also signals a change on
 * the trigger's ITrigger.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI
{
    public sealed class TriggerMediaGuidHyperlink : TriggerGuidHyperlink
    {
        public TriggerMediaGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text) : base(trigger, propertyname, rect, text) { }

        protected override void LoadBranchList(IBranchList branchList, ITriggerControl control, bool justparents)
        {
            control.Clear();
            control.Add(new TriggerComboItem(this, Guid.Empty,Properties.Resources.Unassigned,false,true));
            control.Add(new TriggerComboItem(this, Guid.Empty, Properties.Resources.VideoGroup, true, true));
            // When the trigger has an ITrigger, only the shapes it reports as available are
            // offered; otherwise every shape of the trigger is listed. The same list feeds both
            // the video and the sound loops.
            var shapes = Trigger.ITrigger != null ? Trigger.ITrigger.GetAvailableShapes() : Trigger.Shapes.ToArray().ToList();
            foreach (var s in shapes)
            {
                if (s is IVideoShape)
                {
                    control.Add(new TriggerComboItem(this, s, s.DisplayName + " - " + s.TypeName));
                }
            }
            // Each create-new entry wraps a ribbon command cast directly to IShapeAddCommand, and
            // carries the subtype that UpdateActionSubType later applies. The cast throws if the
            // returned command does not implement that interface.
            control.Add(new TriggerComboNewItem(this, Resources.Properties.Resources.VideoFromFileDotDotDot, (Commands.IShapeAddCommand)Commands.Command.GetCommand("RibbonMovieFromFile"), ActionSubType.MediaVideo));
            control.Add(new TriggerComboItem(this, Guid.Empty, Resources.Properties.Resources.Audio, true, true));
            foreach (var s in shapes)
            {
                if (s is ISound)
                {
                    control.Add(new TriggerComboItem(this, s, s.DisplayName + " - " + s.TypeName));
                }
            }
            control.Add(new TriggerComboNewItem(this, Resources.Properties.Resources.RecordMicDotDotDot, (Commands.IShapeAddCommand)Commands.Command.GetCommand("RibbonSoundRecord"), ActionSubType.MediaSound));
            control.Add(new TriggerComboNewItem(this, Resources.Properties.Resources.ImportSoundDotDotDot, (Commands.IShapeAddCommand)Commands.Command.GetCommand("RibbonSoundFromFile"), ActionSubType.MediaSound));

        }

        /// <summary>
        /// Traced examples: a sound shape with action pauseMedia gives PauseSoundGuid and subtype
        /// MediaSound; a video-from-file entry with action playMedia gives PlayVideoGuid and
        /// subtype MediaVideo. An action other than the three media actions leaves PropertyName as
        /// it was. An entry that is neither create-new, video nor sound changes nothing before the
        /// inherited Save.
        /// </summary>
        public override bool Save(ITriggerControl control)
        {
            var item = control.SelectedItem;
            if (item == null)
            {
                return false;
            }
            if(Trigger != null)
            {
                var addItem = item as TriggerComboNewItem;
                if (addItem != null)
                {
                    if (addItem.ActionSubType == ActionSubType.MediaVideo)
                    {
                        // ActionSubType is assigned directly on Trigger.Data, before the inherited
                        // Save opens its undo group.
                        Trigger.Data.ActionSubType = ActionSubType.MediaVideo;
                        if (Trigger.Data.Action == Triggers.Action.playMedia)
                        {
                            PropertyName = "PlayVideoGuid";
                        }
                        else if (Trigger.Data.Action == Triggers.Action.pauseMedia)
                        {
                            PropertyName = "PauseVideoGuid";
                        }
                        else if (Trigger.Data.Action == Triggers.Action.stopMedia)
                        {
                            PropertyName = "StopVideoGuid";
                        }
                    }
                    else if (addItem.ActionSubType == ActionSubType.MediaSound)
                    {
                        Trigger.Data.ActionSubType = ActionSubType.MediaSound;
                        if (Trigger.Data.Action == Triggers.Action.playMedia)
                        {
                            PropertyName = "PlaySoundGuid";
                        }
                        else if (Trigger.Data.Action == Triggers.Action.pauseMedia)
                        {
                            PropertyName = "PauseSoundGuid";
                        }
                        else if (Trigger.Data.Action == Triggers.Action.stopMedia)
                        {
                            PropertyName = "StopSoundGuid";
                        }
                    }
                }
                else if (item.Object is IVideoShape)
                {
                    Trigger.Data.ActionSubType = ActionSubType.MediaVideo;
                    if (Trigger.Data.Action == Triggers.Action.playMedia)
                    {
                        PropertyName = "PlayVideoGuid";
                    }
                    else if (Trigger.Data.Action == Triggers.Action.pauseMedia)
                    {
                        PropertyName = "PauseVideoGuid";
                    }
                    else if (Trigger.Data.Action == Triggers.Action.stopMedia)
                    {
                        PropertyName = "StopVideoGuid";
                    }
                }
                else if (item.Object is ISound)
                {
                    Trigger.Data.ActionSubType = ActionSubType.MediaSound;
                    if (Trigger.Data.Action == Triggers.Action.playMedia)
                    {
                        PropertyName = "PlaySoundGuid";
                    }
                    else if (Trigger.Data.Action == Triggers.Action.pauseMedia)
                    {
                        PropertyName = "PauseSoundGuid";
                    }
                    else if (Trigger.Data.Action == Triggers.Action.stopMedia)
                    {
                        PropertyName = "StopSoundGuid";
                    }
                }
            }
            // When the data object is ITriggerData, the inherited Save keeps the media subtype set
            // above for play, pause and stop actions instead of replacing it with Specific.
            bool result = base.Save(control);
            if(result && Trigger?.ITrigger != null)
            {
                // Notifies the owning trigger only after a successful save.
                Trigger.ITrigger.Change(false);
            }
            return result;
        }
    }
}
