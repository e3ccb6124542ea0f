/*
 * Saving option for image edit requests: whether it is offered and whether it is switched on.
 */
namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services;

internal interface IImageEditRequestSaving
{
   bool IsAvailable { get; }

   bool IsOn { get; set; }
}
