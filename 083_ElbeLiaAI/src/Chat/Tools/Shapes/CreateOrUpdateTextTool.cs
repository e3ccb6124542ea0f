/*
 * Opens the AI Writer on slide notes, on an existing text shape, or on a new text box, for a chat
 * tool call. ExecuteAsync moves to the main thread and refuses the call if a dialog is already
 * busy or IsRequestValid fails. It then sets the task type and dispatches on the target. Each
 * branch records what it changes in the undo group, prepares the editor, and passes a start
 * delegate to LaunchWriterAndReturnSuccess, which runs it through DialogLauncher. The
 * taskTypeOverride field is shared state written on every call, and the notes branch may overwrite
 * it after SetTaskTypeOverride has run.
 */
using GenerateTextTarget = ElbeLia.AI.Chat.Tools.Args.GenerateTextTarget;
using ElbeLia.AI.Chat.Tools.Args;
using Resources = ElbeLia.AI.Properties.Resources;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model.Text;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Shapes.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.Shapes.Controls.Tables;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Tools.Shapes
{
    /// <summary>
    /// Tool that launches a dialog rather than editing text itself; its result reports that the
    /// writer was opened, not what text was written.
    /// </summary>
    [Description("Opens the AI Writer for the given target.")]
    internal sealed class CreateOrUpdateTextTool : AsyncToolBase<CreateOrUpdateTextToolArgs>, ISupportUndo
    {
        /// <summary>
        /// Value exposed through TaskTypeOverride. It is rewritten by each ExecuteAsync call, so it
        /// reflects only the most recent request.
        /// </summary>
        private string taskTypeOverride;

        /// <summary>
        /// Gap in slide units left on each side of the slide and above a default new text box.
        /// </summary>
        private const int DefaultTextBoxMargins = 20;
        private const float DefaultTextBoxHeight = 50f;
        private readonly IStorylineContext storylineContext;
        private readonly ProjectModelHelper projectModelHelper;
        private readonly JoinableTaskFactory joinableTaskFactory;

        public override ResponseType ResponseType => ResponseType.Launch;

        string ISupportUndo.UndoActionName => Resources.CreateOrUpdateTextToolUndoAction;
        public override string TaskTypeOverride => taskTypeOverride;

        public CreateOrUpdateTextTool(IStorylineContext storylineContext, ProjectModelHelper projectModelHelper, JoinableTaskFactory joinableTaskFactory)
        {
            this.storylineContext = storylineContext;
            this.projectModelHelper = projectModelHelper;
            this.joinableTaskFactory = joinableTaskFactory;
        }

        /// <summary>
        /// Order matters. The main-thread switch comes before any UI state is read, and validation
        /// runs before the task type is set. Only targets that passed validation reach a branch;
        /// any other enum value fails here.
        /// </summary>
        protected override async Task<IToolResult> ExecuteAsync(string toolCallId, CreateOrUpdateTextToolArgs args, Zaldaren.Undo.IUndoGroup undoGroup, System.Threading.CancellationToken cancellationToken)
        {
            await joinableTaskFactory.SwitchToMainThreadAsync();

            if (DialogLauncher.IsBusy)
            {
                return ToolResult.Failure("An AI dialog is already open. Ask the user to finish or close it before opening another.");
            }

            if (!IsRequestValid(args, out var message))
            {
                return ToolResult.Failure(message);
            }

            // Set the task type for the AI Writer based on the target.
            SetTaskTypeOverride(args.Target);

            return args.Target switch
            {
                GenerateTextTarget.Notes => ExecuteForNotes(args, undoGroup),
                GenerateTextTarget.Shape => ExecuteForShape(args, undoGroup),
                GenerateTextTarget.NewShape => ExecuteForNewShape(args, undoGroup),
                _ => ToolResult.Failure("Invalid Target.")
            };
        }

        /// <summary>
        /// Adds the slide to the undo group and points the shared FormatterContext at the notes
        /// box. Empty notes are generated from scratch, and existing notes are rewritten.
        /// </summary>
        private IToolResult ExecuteForNotes(CreateOrUpdateTextToolArgs args, Zaldaren.Undo.IUndoGroup undoGroup)
        {
            var slide = storylineContext.CurrentSlideBase;
            if (slide != null && undoGroup != null)
            {
                undoGroup.Add(slide);
            }

            storylineContext.SlideView.SelectNotesTab();

            storylineContext.SlideView.NotesTextBox.Focus();
            FormatterContext.TextEditor = storylineContext.SlideView.NotesTextBox;
            var textEditor = storylineContext.SlideView.NotesTextBox as ITextEditor;
            if (textEditor == null)
            {
                return ToolResult.Failure("Could not access slide notes for editing.");
            }

            // Whitespace-only notes also count as empty. The task type is then switched to
            // generation and InsertAiWriter is used instead of ShowAiWriter.
            if (string.IsNullOrWhiteSpace(storylineContext.SlideView.NotesTextBox.Text))
            {
                taskTypeOverride = "text:generate";

                // Insert AI Writer always requires the notes tab active, let's open it.
                return LaunchWriterAndReturnSuccess(() => storylineContext.KnownCommands.InsertAiWriter.ExecuteAsync(args.UserIntent));
            }
            else if (textEditor.Control.Document.Selection.Length == 0)
            {
                // With no selection the whole notes text is selected, so the writer works on all
                // of it rather than on an empty range.
                textEditor.Control.SelectAll();
            }

            return LaunchWriterAndReturnSuccess(() => storylineContext.KnownCommands.ShowAiWriter.ExecuteAsync(args.UserIntent));
        }

        /// <summary>
        /// Uses the single selected text box. IsRequestValid has already rejected tables and master
        /// or layout placeholders for this path.
        /// </summary>
        private IToolResult ExecuteForShape(CreateOrUpdateTextToolArgs args, Zaldaren.Undo.IUndoGroup undoGroup)
        {
            // If a specific ShapeId is provided, use that
            if (!string.IsNullOrEmpty(args.ShapeId))
            {
                return ExecuteForShapeById(args, undoGroup);
            }

            var textShape = GetSingleSelectedTextBox();
            if (textShape == null)
            {
                return ToolResult.Failure("Select a single text shape to edit, or provide ShapeId.");
            }

            if (undoGroup != null)
            {
                undoGroup.Add(textShape);
            }

            // Starts inline editing only when another shape, or none, is in the editor, so an edit
            // already open on this shape is kept.
            if (storylineContext.SlideView.InplaceEditor.Shape != textShape)
            {
                storylineContext.SlideView.InlineEdit(new EditEventArgs(textShape.Layer, 0, 0)
                {
                    Select = true
                });
            }

            var inplaceControl = storylineContext.SlideView.InplaceEditor.Control;
            if (!(inplaceControl is TextPane textPane))
            {
                return ToolResult.Failure("Could not start editing the shape.");
            }

            return LaunchWriterAndReturnSuccess(() =>
                storylineContext.KnownCommands.ShowAiWriter.ExecuteAsync(textPane, args.UserIntent));
        }

        /// <summary>
        /// Works like ExecuteForShape but finds the shape by id. The checks are ordered: it must
        /// exist, not be a table, be an inline-editable text box, not be a master or layout
        /// placeholder, and have a root slide whose key matches the current slide.
        /// </summary>
        private IToolResult ExecuteForShapeById(CreateOrUpdateTextToolArgs args, Zaldaren.Undo.IUndoGroup undoGroup)
        {
            var shape = projectModelHelper.GetShapeFromId(args.ShapeId);

            if (shape == null || shape is ITableShape || !(shape is ITextBoxBase tb) || !tb.CanInlineEdit)
            {
                return ToolResult.Failure("Shape not found or is not an editable text box.");
            }

            if (IsPlaceholderOnMasterOrLayout(shape))
            {
                return ToolResult.Failure("AI Writer cannot be used on placeholder shapes in slide masters or layouts.");
            }

            if (shape.Slide?.RootSlide?.UniqueKey != storylineContext.CurrentSlideBase?.UniqueKey)
            {
                return ToolResult.Failure("The specified shape is not on the current slide.");
            }

            if (undoGroup != null)
            {
                undoGroup.Add(shape);
            }

            // Selecting only this shape makes the later inline edit and writer act on it alone.
            shape.SelectOnly(ShapeSelectionReason.Added);

            if (storylineContext.SlideView.InplaceEditor.Shape != shape)
            {
                // This is always enough to put the shape into edit mode
                storylineContext.SlideView.InlineEdit(new EditEventArgs(shape.Layer, 0, 0)
                {
                    Select = true
                });
            }

            // The writer needs a TextPane. Any other editor control means edit mode did not start
            // as expected.
            var inplaceControl = storylineContext.SlideView.InplaceEditor.Control;
            if (!(inplaceControl is TextPane textPane))
            {
                return ToolResult.Failure("Could not start editing the shape.");
            }

            return LaunchWriterAndReturnSuccess(() =>
                storylineContext.KnownCommands.ShowAiWriter.ExecuteAsync(textPane, args.UserIntent));
        }

        /// <summary>
        /// Creates no shape itself. The bounds and the undo group go to InsertAiWriter, which is
        /// given the undo group directly instead of having items added here.
        /// </summary>
        private IToolResult ExecuteForNewShape(CreateOrUpdateTextToolArgs args, Zaldaren.Undo.IUndoGroup undoGroup)
        {
            var slide = storylineContext.CurrentSlideBase;
            if (slide == null)
            {
                return ToolResult.Failure("This tool requires at least one slide in the project.");
            }

            // Pending inline edits are committed and the formatter and selection are cleared
            // first, so the writer does not act on the previous editing target.
            storylineContext.SlideView.Commit(true, true); // commit any inplace editing that might be happening

            // Clear the project formatter
            FormatterContext.TextEditor = null;

            // Clear the selection on all layers
            slide.Shapes.Layers.ClearSelection(SelectionReason.ClearAll);

            // Caller-supplied bounds take priority; when they convert to null, a default strip at
            // the top of the slide is used.
            var bounds = ElbeLia.AI.Chat.Tools.Args.BoundsArgs.ToRectangleF(args.Bounds) ?? GetDefaultBounds(slide);
            return LaunchWriterAndReturnSuccess(() =>
                storylineContext.KnownCommands.InsertAiWriter.ExecuteAsync(args.UserIntent, bounds, undoGroup));
        }

        /// <summary>
        /// Full-width strip inset by the margin. For a 720-wide slide: width 720 − 40 = 680, left
        /// (720 − 680) / 2 = 20, giving (20, 20, 680, 50).
        /// </summary>
        private static RectangleF GetDefaultBounds(ISlideBase slide)
        {
            var size = slide.Size;
            var width = size.Width - (DefaultTextBoxMargins * 2);
            var left = (size.Width - width) / 2.0f;
            return new RectangleF(left, DefaultTextBoxMargins, width, DefaultTextBoxHeight);
        }

        /// <summary>
        /// Wraps startWriter in a joinable task handed to DialogLauncher.Launch, whose return value
        /// becomes the tool result with the given success text.
        /// </summary>
        private IToolResult LaunchWriterAndReturnSuccess(Func<Task> startWriter)
        {
            return DialogLauncher.Launch(
                () => joinableTaskFactory.RunAsync(async () =>
                {
                    // A disposable from SuppressInplaceEditorLostFocusCommit is taken only when
                    // the active form is a FloatingWindow, and is held while the writer starts.
                    var suppressLostFocus = Form.ActiveForm is FloatingWindow
                        ? storylineContext.SlideView.SuppressInplaceEditorLostFocusCommit()
                        : null;
                    try
                    {
                        await startWriter().ConfigureAwait(false);
                    }
                    finally
                    {
                        // ConfigureAwait(false) may leave the continuation off the UI thread, so
                        // it switches back before disposing the suppression and opening the chat
                        // panel.
                        await joinableTaskFactory.SwitchToMainThreadAsync();
                        suppressLostFocus?.Dispose();
                    }
                    // Reopens the AI chat side panel after the writer's start completes; the task
                    // is not awaited.
                    storylineContext.KnownCommands.SidePanelAiChat.ExecuteAsync().Forget();

                }).Task, "AI Writer has been opened.");
        }

        /// <summary>
        /// Checks if the request is valid for executing the AI writer.
        /// </summary>
        private bool IsRequestValid(CreateOrUpdateTextToolArgs args, out string message)
        {
            // Each failure path sets a message for the model. The empty default is returned only
            // alongside true.
            message = string.Empty;

            if (storylineContext.View != Views.Slide && storylineContext.View != Views.Master)
            {
                message = "This tool can only be used in Slide or Master view.";
                return false;
            }

            if (storylineContext.CurrentSlideBase == null)
            {
                message = "This tool requires at least one slide in the project.";
                return false;
            }

            // Only the selection-based Shape path is checked here. ShapeId requests are checked in
            // ExecuteForShapeById, and the other targets need only the view and slide checks.
            if (args.Target == GenerateTextTarget.Shape && string.IsNullOrEmpty(args.ShapeId))
            {
                if (!CanShowAiWriter(out message))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CanShowAiWriter(out string failureMessage)
        {
            failureMessage = string.Empty;
            var textShape = GetSingleSelectedTextBox();
            if (textShape == null)
            {
                failureMessage = "Select a single text shape to edit, or provide ShapeId.";
                return false;
            }

            if (IsPlaceholderOnMasterOrLayout(textShape))
            {
                failureMessage = "AI Writer cannot be used on placeholder shapes in slide masters or layouts. Select a content slide or a different shape.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when there is no current slide or when the selection count is not exactly
        /// one. Otherwise it returns that shape only if it is a text box that is not a table.
        /// </summary>
        private ITextBoxBase GetSingleSelectedTextBox()
        {
            var slide = storylineContext.CurrentSlideBase;
            if (slide?.SelectedShapes.Count != 1)
            {
                return null;
            }

            return slide.SelectedShapes.OfType<ITextBoxBase>().FirstOrDefault(s => !(s is ITableShape));
        }

        /// <summary>
        /// True only for placeholders whose own slide is a master or a layout. Placeholders on
        /// content slides pass.
        /// </summary>
        private static bool IsPlaceholderOnMasterOrLayout(IShape shape)
        {
            return shape is IPlaceholderShape && (shape.Slide is IMasterSlide || shape.Slide is ILayout);
        }

        /// <summary>
        /// NewShape maps to generation, and Notes and Shape map to editing. Any other value clears
        /// the override to null.
        /// </summary>
        private void SetTaskTypeOverride(GenerateTextTarget target)
        {
            taskTypeOverride = target switch
            {
                GenerateTextTarget.NewShape => "text:generate",
                GenerateTextTarget.Notes => "text:edit",
                GenerateTextTarget.Shape => "text:edit",
                _ => null
            };
        }
    }
}
