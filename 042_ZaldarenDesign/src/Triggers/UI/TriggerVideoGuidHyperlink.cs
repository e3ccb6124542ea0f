/*
 * Fills a trigger's combo control with the video shapes it can play. The list holds an Unassigned
 * entry, an entry that adds a video from a file, then each available shape that is an IVideoShape
 * supporting playMedia. The branch list argument is ignored. Save defers to the base and, when it
 * succeeds and the trigger exists, calls Change(false) on it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;
using Zaldaren.Timeline.Interfaces.Model; using Zaldaren.Windows.Forms; using Zaldaren.Windows.Forms.Metro; using Zaldaren.Configuration;
using ICollectionItem = Zaldaren.Collections.ICollectionItem;

namespace Zaldaren.Design.Triggers.UI
{
    /// <summary>
    /// TriggerHyperlink intended for DisplayedOnUserInterface guid properties representing a video shape guid.
    /// </summary>
    public sealed class TriggerVideoGuidHyperlink : TriggerGuidHyperlink
    {
        public TriggerVideoGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) { }

        protected override void LoadBranchList(IBranchList branchList, ITriggerControl control, bool justparents) {
            // Clears the control itself, removing anything added before this call.
            control.Clear();
            control.Add(new TriggerComboItem(this, Guid.Empty, Properties.Resources.Unassigned, false));
            // The command is looked up by name, treated as an IShapeAddCommand, and tagged with
            // ActionSubType.MediaVideo.
            control.Add(new TriggerComboNewItem(this, Zaldaren.Resources.Properties.Resources.VideoFromFileDotDotDot, (IShapeAddCommand)Command.GetCommand("RibbonMovieFromFile"), ActionSubType.MediaVideo));

            // Uses the trigger's available shapes when ITrigger exists, otherwise a copy of
            // Trigger.Shapes.
            foreach (var shape in Trigger.ITrigger != null ? Trigger.ITrigger.GetAvailableShapes() : new List<IShape>(Trigger.Shapes.ToArray())) {
                //only shapes that are video controls and actually support playMedia, can be triggered.
                if (shape is IVideoShape && shape.SupportsAction(Triggers.Action.playMedia)) {
                    // The label joins the display name and the type name, for example "Intro -
                    // Movie".
                    control.Add(new TriggerComboItem(this, shape, shape.DisplayName + " - " + shape.TypeName));
                }
            }  
        }

        public override bool Save(ITriggerControl control) {
            var result = base.Save(control);
            if (result) {
                var t = Trigger.ITrigger;
                // Without an underlying trigger, the base result is returned and Change is not
                // called.
                if (t == null) {
                    return result;
                }
                t.Change(false);
            }
            return result;
        }
    }
}
