namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;

internal enum ImageAreaEditKind
{
   Change,
   Fill,
   /// <summary>An edit of the area the author marked in the image edit dialog.</summary>
   Area,
   /// <summary>An edit of one shape (a thing or its colour) in the area.</summary>
   Shape
}
