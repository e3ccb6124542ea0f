using System.Collections.Generic;

using Zaldaren.Design.Publish.Tracking;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// A scripted answer source for unattended publishes: the host supplies the wanted answer for each kind of decision the publish raises.
    /// </summary>
    public sealed class NonInteractivePublishInteractionPolicy
    {
        private readonly Dictionary<PublishInteractionKind, PublishInteractionResult> outcomes =
            new Dictionary<PublishInteractionKind, PublishInteractionResult>();

        /// <summary>
        /// Registers a scripted answer for every decision of the given kind.
        /// </summary>
        public void SetOutcome(PublishInteractionKind interactionKind, PublishInteractionOutcome outcome, bool suppressFuturePrompts = false)
        {
            // A later call for the same kind replaces the earlier answer; the suppress flag is
            // stored with the answer for the caller to act on.
            outcomes[interactionKind] = new PublishInteractionResult(outcome, suppressFuturePrompts);
        }

        /// <summary>
        /// False when no answer was registered for this kind, leaving the caller to decide what an
        /// unscripted decision means.
        /// </summary>
        internal bool TryGetOutcome(PublishInteractionKind interactionKind, out PublishInteractionResult result)
        {
            return outcomes.TryGetValue(interactionKind, out result);
        }
    }
}
