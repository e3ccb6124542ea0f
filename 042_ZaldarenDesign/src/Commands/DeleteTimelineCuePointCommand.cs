/*
 * Removes one cue point, passed as the first argument, from the timeline cue points of the slide
 * being edited, as one undoable step. The removal happens only when the slide's collection
 * contains that cue point. In that case the timeline table is redrawn and the project is marked
 * dirty. OnUpdate shows and enables the command whenever a current slide exists, without checking
 * whether it has any cue points.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Command that deletes a timeline marker of the current slide.
    /// </summary>
    [CommandAttribute("DeleteTimelineCuePoint")]
    public sealed class DeleteTimelineCuePointCommand : BaseCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteTimelineCuePointCommand"/> class.
        /// </summary>
        internal DeleteTimelineCuePointCommand()
        {
            Shortcut = Shortcut.None;
        }

        /// <summary>
        /// Gets the menu text.
        /// </summary>
        /// <value>The menu text.</value>
        public override string Text => Zaldaren.Design.Properties.Resources.DeleteMarkerCommandText;

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        /// <value>The tool tip title.</value>
        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
            // With no arguments there is no cue point to remove, so the command returns before any
            // undo group is opened.
            if (CommandBase.IsNullOrEmpty(values))
            {
                return;
            }

            if (EditingSlide)
            {
                // An argument that is not an ITimelineCuePoint becomes null and nothing happens.
                var cuePoint = values[0] as ITimelineCuePoint;
                if (cuePoint != null)
                {
                    // The callback redraws the timeline table through null-conditional access, so
                    // it does nothing when any part of that view chain is missing.
                    using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(
                               Zaldaren.Design.Properties.Resources.DeleteMarkerCommandTransactionName,
                               () => MainForm?.SlideView?.Timeline?.View?.TimelineTable?.Invalidate()))
                    {
                        // The collection is recorded before the Contains check, so the undo group
                        // gets an entry even when the cue point is not found.
                        undoGroup.Add(ProjectProvider.CurrentSlideBase.TimelineCuePoints);

                        ISlideBase slide = ProjectProvider.CurrentSlideBase;

                        // A cue point that does not belong to this slide leaves the collection,
                        // the view and the dirty state untouched.
                        if (slide.TimelineCuePoints.Contains(cuePoint))
                        {
                            slide.TimelineCuePoints.Remove(cuePoint);

                            MainForm.SlideView.Timeline.View.TimelineTable.Invalidate();
                            ProjectProvider.Current.MakeDirty(false);
                        }
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            Visible = ProjectProvider.CurrentSlideBase != null;
            Enabled = Visible;
        }
    }
}
