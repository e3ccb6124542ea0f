/*
 * Deletes the shape matching a given id when the chat model requests it, with the deletion
 * recorded under an undo action name. An unknown id returns a shape-not-found failure and changes
 * nothing. On success it returns a message naming the deleted shape.
 */
using System.ComponentModel;
using System.Globalization;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Shapes.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;
using Zaldaren.Undo;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Shapes;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

[Description("Deletes a trigger from a slide. IMPORTANT: Before you use this tool, ask the user if they are sure they want to delete the shape!")]
sealed class DeleteShapeTool(ProjectModelHelper projectModelHelper) : SyncToolBase<Tools.Args.DeleteShapeArgs>, ISupportUndo
{
    public string UndoActionName => Resources.DeleteShapeToolUndoAction;

    public override ResponseType ResponseType => ResponseType.Update;

    protected override IToolResult Execute(string toolCallId, Tools.Args.DeleteShapeArgs args, IUndoGroup undoGroup)
    {
        var shape = projectModelHelper.GetShapeFromId(args.ShapeId);
        if (shape == null)
        {
            return ToolResult.FailureShapeNotFound(args.ShapeId);
        }

        // The display name is read before Delete, so the success message can still name the shape
        // afterward.
        var displayName = shape.DisplayName;
        shape.Delete(DeleteReason.UserRequested);

        return ToolResult.Success(string.Format(CultureInfo.InvariantCulture, "The shape `{0}` was deleted and is no longer on the slide.", displayName), null);
    }
}
