namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;

internal enum ImageAreaEditKind
{
   Change,
   Fill
}
