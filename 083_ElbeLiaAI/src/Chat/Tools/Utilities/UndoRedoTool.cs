/*
 * Undoes or redoes the most recent project change, then tells the model the exact name of the
 * action it reversed and, when there is one, what the next step in the same direction would
 * reverse. It fails early when there is no project or nothing to undo or redo. It also refuses
 * when the translation undo gate holds the action. The gate check and the undo itself run on the
 * main thread.
 */
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Design.Localization;
using ElbeLia.AI.Chat.Tools.Utilities.Args;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Utilities;

[Description("Performs an undo of the last change to the project, or a redo of the last undone change. It only covers the project: it can't reverse changes to the user's account.")]
internal sealed class UndoRedoTool(IProjectProvider projectProvider, ITranslationUndoGate translationUndoGate, JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<UndoRedoToolArgs>, IRestoresChatFocus
{
    public override ResponseType ResponseType => ResponseType.Update;

    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, UndoRedoToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        // Only an explicit true means redo; a null or false value means undo.
        var isRedo = args.Redo == true;
        var actionType = isRedo ? "Redo" : "Undo";

        var project = projectProvider.Project;
        if (project is null || !(isRedo ? project.CanRedo : project.CanUndo))
        {
            return ToolResult.Failure($"No actions to {actionType}.");
        }

        // The names are read before any switch or undo, so they describe the action about to be
        // reversed; an empty name falls back to a generic phrase.
        var actionName = isRedo ? project.RedoActionName! : project.UndoActionName!;
        actionName = string.IsNullOrEmpty(actionName) ? "the last operation" : actionName;

        // Commits this tool's own undo group before the project's undo history moves.
        undoGroup.Commit();

        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        var held = isRedo
            ? translationUndoGate.HoldsRedo(project.UndoManager)
            : translationUndoGate.HoldsUndo(project.UndoManager);
        // A held action is left untouched, and the model is told to ask the user to retry after
        // the translation finishes.
        if (held)
        {
            return ToolResult.Failure(
                $"{actionType} of \"{actionName}\" is held until the background translation finishes: it was made in a language being translated, and the translation would replace what it restored. Ask the user to try again once the translation finishes.");
        }

        if (isRedo) project.Redo();
        else project.Undo();

        var message = $"{actionType} reversed only \"{actionName}\". Tell the user exactly that, by this name; do not describe it as any other change.";
        // After the operation, the next candidate is the new top of the same stack. For example,
        // undoing "Delete shape" with "Move shape" beneath it adds a hint that names "Move shape".
        var nextAction = isRedo ? (project.CanRedo ? project.RedoActionName : null) : (project.CanUndo ? project.UndoActionName : null);
        if (!string.IsNullOrEmpty(nextAction))
        {
            message +=
                $" The next {actionType} would reverse \"{nextAction}\": if that is the change the user asked about, say so and offer to {actionType.ToLowerInvariant()} again.";
        }
        return ToolResult.Success(message);
    }
}
