/*
 * Reuses or inserts the mouse cursor shape on the current slide and points it at a cursor image
 * chosen by id. The ribbon path casts its first argument to a gallery button and passes that
 * button's Id to the static CreateMouseCursor, which can also be called directly. The work runs
 * inside one undo group that records the slide and the project's cursor context before anything
 * changes, so a single undo reverts both the shape and the cursor selection.
 */
using System;
using System.Linq;

using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Resources;

using ElbeLia.Ribbon.Popups;
using ElbeLia.Shapes;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia;

namespace ElbeLia.Commands
{
    public sealed class MouseCursorCommand : BaseCommand
    {
        internal MouseCursorCommand()
        {
            Events = ProjectEvent.None;
        }

        public override string Text => Properties.Resources.AndCursor;

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
            // values[0] must be a MouseGalleryButton; any other argument makes this cast throw.
            MouseGalleryButton clickedButton = (MouseGalleryButton)values[0];

            CreateMouseCursor(clickedButton.Id);
        }

        public static void CreateMouseCursor(Guid cursorId)
        {
            // Without an open project and a current slide there is nowhere to put a cursor, so
            // nothing happens and no undo group is opened.
            if (StoryFile.CurrentProject == null || ProgramState.CurrentSlide == null)
                return;

            using (IUndoGroup transction = Project.UndoManager.BeginUndoGrouping(Properties.Resources.InsertMouseCursor))
            {
                ISlide slide = ProgramState.CurrentSlide;

                // Add to undo history
                transction.Add(slide);
                // The slide's project is cast to Story so its cursor context is captured for undo
                // as well.
                transction.Add(((Story)slide.Project).CursorContext);

                IMouseCursorShape mouseCursor = null;

                // The first cursor shape on the slide is reused, so inserting again retargets the
                // existing cursor instead of adding a second one.
                foreach (IShape shape in slide.Shapes)
                    if (shape is IMouseCursorShape mc)
                    {
                        mouseCursor = mc;
                        break;
                    }

                if (mouseCursor == null)
                {
                    mouseCursor = ShapeFactory.Create<MouseCursorShape>(
                            shape =>
                            {
                                shape.Initialize(slide, 0);
                            });

                    mouseCursor.SetDefaultPosition();

                    // A newly created cursor starts with one click.
                    mouseCursor.NumClicks = 1;
                }

                CursorContext cursorContext = StoryFile.CurrentProject.CursorContext;

                if (cursorContext != null)
                {
                    // Set cursor from within the project
                    ICursorImageInfo cursor = cursorContext.GetCursor(cursorId);

                    // An id the context does not know leaves CursorID untouched, so an existing
                    // cursor keeps its image and a new one keeps its default.
                    if (cursor is not null)
                    {
                        lock (cursor.SyncRoot)
                            mouseCursor.CursorID = cursor.Id;
                    }
                }

                // Marked dirty after the id is set so the change is picked up.
                mouseCursor.MakeDirty(true);

                // Skipped when the project has no cursor context.
                cursorContext?.SyncToProjectCursors();
            }
        }

        protected override void OnUpdate()
        {
            Enabled = HasProject && ProgramState.CurrentSlide != null;
            // The button is hidden whenever it is disabled.
            Visible = Enabled;
        }
    }
}
