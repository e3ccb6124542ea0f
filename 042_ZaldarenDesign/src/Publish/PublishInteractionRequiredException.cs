using System;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Thrown when a publish warning needs an answer from the user before publishing can go on.
    /// </summary>
    public sealed class PublishInteractionRequiredException : Exception
    {
        public PublishInteractionKind InteractionKind { get; }

        public PublishInteractionRequiredException(PublishInteractionKind interactionKind, string warningMessage)
            : base("A publish warning requires user interaction.")
        {
            this.InteractionKind = interactionKind;
            // The kind is also stored in Data as text, next to the warning message, which has no
            // property of its own, so both travel with the exception's Data dictionary.
            this.Data["InteractionKind"] = interactionKind.ToString();
            this.Data["WarningMessage"] = warningMessage;
        }
    }
}
