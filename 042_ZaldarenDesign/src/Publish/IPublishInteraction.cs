/*
 * Asks the user how to go on when publishing hits a problem, and each prompt takes a message. The
 * unpublishable-content prompt returns a PublishInteractionResult, and every other prompt returns
 * a PublishInteractionOutcome.
 */
namespace Zaldaren.Design.Publish
{
    public interface IPublishInteraction
    {
        PublishInteractionOutcome PromptForInvalidOutputFolder(string message);
        PublishInteractionResult PromptForUnpublishableContent(string message);
        PublishInteractionOutcome PromptForHlsFallback(string message);
        PublishInteractionOutcome PromptForAiTutorUnavailable(string message);
        PublishInteractionOutcome PromptForPublishPathTooLong(string message);
        PublishInteractionOutcome PromptForPublishDirectoryNotFound(string message);
        PublishInteractionOutcome PromptForDirectoryPreparationPathTooLong(string message);
        PublishInteractionOutcome PromptForDirectoryPreparationFailure(string message);
    }
}
