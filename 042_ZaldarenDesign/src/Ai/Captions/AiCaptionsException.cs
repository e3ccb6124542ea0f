/*
 * Exception for failed caption generation; its message is the localized text for Reason.
 */
using Zaldaren.Design.Properties;
using System;

namespace Zaldaren.Design.Ai.Captions;

internal class AiCaptionsException : Exception
{
    public AiCaptionFailureReason Reason { get; }

    public AiCaptionsException(AiCaptionFailureReason reason) : base(AiCaptionsHelper.GetLocalizedFailureReasonText(reason))
    {
        Reason = reason;
    }
}
