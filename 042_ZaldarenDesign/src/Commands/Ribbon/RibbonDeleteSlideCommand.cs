/*
 * Deletes a slide inside one undo group. In slide view, a slide view with non-null slide commands
 * handles the delete through them. Otherwise, the current slide, or a slide passed as the first
 * argument, is removed from its collection. If the removed slide was current, the slide now at the
 * same index becomes current, clamped to the last slide, or null when none is left. The command is
 * enabled only with a deletable current slide and a stage, outside master view and while no shape
 * is being edited.
 */
using Zaldaren.Resources;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonDeleteSlideCommand : BaseCommand
    {
        internal RibbonDeleteSlideCommand()
        {
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.Delete_16x16);
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
            Enabled = false;
            QuickAccessKey = "D";
        }

        public override string Text
        {
            get { return Properties.Resources.RibbonDeleteSlideCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.Properties.Resources.DeleteSlideToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
            // The using block also covers the early return, so the delegated delete is grouped as
            // well.
            using (UndoManager.BeginUndoGrouping(Resources.Properties.Resources.DeleteSpaceSlide))
            {
                ISlideCollection parent;
                ISlide slide;

                if (View == Views.Slide)
                {
                    var provider = SlideView as ISlideCommandsProvider;
                    if (provider != null)
                    {
                        var commands = provider.SlideCommands;
                        if(commands != null)
                        {
                            // Returning here skips the direct removal below.
                            commands.Delete();
                            return;
                        }
                    }
                }

                // Assumes a current slide exists, which the enabled condition in OnUpdate
                // requires.
                parent = ProjectProvider.CurrentSlide.Slides;
                slide = ProjectProvider.CurrentSlide;

                // A slide passed in replaces the target, and its own Slides collection becomes the
                // parent.
                if (!IsNullOrEmpty(values) && (values[0] is ISlide))
                {
                    slide = values[0] as ISlide;
                    parent = slide.Slides;
                }

                // Read before Remove, so this is the removed slide's former position.
                var index = slide.Index;
                parent.Remove(slide);

                if (ReferenceEquals(ProjectProvider.CurrentSlide, slide))
                {
                    ISlide currentSlide = null;
                    var slideSoFar = parent.Cast<ISlideBase>().ToList();

                    // Removing index 4 from 5 slides leaves 4, so the index is clamped to 3, the
                    // last slide. Removing the only slide gives -1, and current becomes null.
                    if (index >= slideSoFar.Count)
                        index = (slideSoFar.Count - 1); // index is out of range
                    
                    if (index >= 0)
                        currentSlide = slideSoFar[index] as ISlide;

                    ProjectProvider.CurrentSlide = currentSlide;
                }
            }
        }

        protected override void OnUpdate()
        {
            // CanDelete is only called after the null check on the current slide.
            Enabled = HasProject && ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlide.CanDelete() && Stage != null && View != Views.Master && !EditingShapeState;
            Visible = true;
        }
    }
}
