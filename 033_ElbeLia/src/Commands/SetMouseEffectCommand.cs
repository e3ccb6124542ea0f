/*
 * Applies the mouse effect chosen in a gallery button to the cursor shape on the current slide as
 * one undoable step. OnExecute takes the button from its first argument and passes it to the
 * static SetMouseEffect, which other code can also call directly. OnUpdate shows and enables the
 * command only while a project and a current slide exist.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Forms;
using ElbeLia.Properties;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shapes;
using Zaldaren.History;

namespace ElbeLia.Commands
{
    public sealed class SetMouseEffectCommand : BaseCommand
    {
        internal SetMouseEffectCommand()
        {
            Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentProjectChanged;
        }

        /// <inheritdoc />
        public override string Text
        {
            get { return Resources.AndMouseEffect; }
        }

        /// <inheritdoc />
        public override string ToolTipTitle
        {
            get { return Resources.MouseEffect; }
        }

        /// <inheritdoc />
        protected override void OnExecute(params object[] values)
        {
            SetMouseEffect((MouseEffectGalleryButton)values[0]);
        }

        /// <summary>
        /// Returns without any change when no project or no slide is current.
        /// </summary>
        public static void SetMouseEffect(MouseEffectGalleryButton button)
        {
            if (StoryFile.CurrentProject == null || ProgramState.CurrentSlide == null) return;

            ISlide currentSlide = ProgramState.CurrentSlide;

            using (Project.UndoManager.BeginUndoGrouping(Resources.ChangeMouseEffect))
            {
                // The history entry is recorded inside the undo group, so it belongs to the same
                // grouped step as the effect change.
                if (currentSlide is HistoryCollectionItem historyItem)
                    historyItem.AddHistory(Resources.ChangeMouseEffect);

                IMouseCursorShape? mouseCursorShape = null;

                // Only the first cursor shape in the slide's shape list is changed.
                foreach (var shape in currentSlide.Shapes)
                {
                    if (shape is IMouseCursorShape cursorShape)
                    {
                        mouseCursorShape = cursorShape;
                        break;
                    }
                }

                if (mouseCursorShape != null)
                {
                    mouseCursorShape.MouseEffect = button.Item!.Effect;
                    mouseCursorShape.MakeDirty();
                }
            }
        }

        /// <inheritdoc />
        protected override void OnUpdate()
        {
            Enabled = HasProject && ProjectProvider.CurrentSlide != null;
            Visible = Enabled;
        }
    }
}
