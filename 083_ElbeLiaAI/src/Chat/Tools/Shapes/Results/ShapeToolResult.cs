/*
 * A shape tool result that passes every constructor argument unchanged to ToolGroupedResultItem.
 */
namespace ElbeLia.AI.Chat.Tools.Shapes.Results;

internal class ShapeToolResult(bool isSuccess, string shapeId, string title, string description, Analytics.ResponseType responseType, string? errorMessage = null)
    : ToolGroupedResultItem(isSuccess, shapeId, title, description, responseType, errorMessage)
{
}
