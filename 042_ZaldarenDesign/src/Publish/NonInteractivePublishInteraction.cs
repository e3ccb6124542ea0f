/*
 * Answers every publish prompt without a user by looking up a preconfigured outcome for that
 * prompt's kind in a policy object. When the policy has no outcome for a kind, publishing stops
 * with PublishInteractionRequiredException, which carries the kind and the warning text. Most
 * prompts return only the outcome, while the unpublishable-content prompt returns the whole
 * result.
 */
namespace Zaldaren.Design.Publish;

public sealed class NonInteractivePublishInteraction : IPublishInteraction
{
    private readonly NonInteractivePublishInteractionPolicy policy;

    public NonInteractivePublishInteraction(NonInteractivePublishInteractionPolicy policy)
    {
        this.policy = policy;
    }

    public PublishInteractionOutcome PromptForInvalidOutputFolder(string message) => Resolve(PublishInteractionKind.InvalidOutputFolder, message).Outcome;

    public PublishInteractionResult PromptForUnpublishableContent(string message) => Resolve(PublishInteractionKind.UnpublishableContent, message);

    public PublishInteractionOutcome PromptForHlsFallback(string message) => Resolve(PublishInteractionKind.HlsFallback, message).Outcome;

    public PublishInteractionOutcome PromptForAiTutorUnavailable(string message) => Resolve(PublishInteractionKind.AiTutorUnavailable, message).Outcome;

    public PublishInteractionOutcome PromptForPublishPathTooLong(string message) => Resolve(PublishInteractionKind.PublishPathTooLong, message).Outcome;

    public PublishInteractionOutcome PromptForPublishDirectoryNotFound(string message) => Resolve(PublishInteractionKind.PublishDirectoryNotFound, message).Outcome;

    public PublishInteractionOutcome PromptForDirectoryPreparationPathTooLong(string message) => Resolve(PublishInteractionKind.DirectoryPreparationPathTooLong, message).Outcome;

    public PublishInteractionOutcome PromptForDirectoryPreparationFailure(string message) => Resolve(PublishInteractionKind.DirectoryPreparationFailure, message).Outcome;

    /// <summary>
    /// The warning message is used only for the exception; an outcome found in the policy is
    /// returned without looking at it.
    /// </summary>
    private PublishInteractionResult Resolve(PublishInteractionKind interactionKind, string warningMessage) =>
        policy.TryGetOutcome(interactionKind, out var result)
            ? result
            : throw new PublishInteractionRequiredException(interactionKind, warningMessage);
}
