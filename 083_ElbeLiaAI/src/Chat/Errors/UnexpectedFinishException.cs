/*
 * Carries the chat finish reason that ended a completion in a way the caller did not expect.
 */
using Zaldaren.ThreeSixty.Model.AI;
using System;

namespace ElbeLia.AI.Chat.Errors;

public class UnexpectedFinishException: Exception
{
    public ChatFinishReason FinishReason { get; }

    public UnexpectedFinishException(ChatFinishReason finishReason)
    {
        FinishReason = finishReason;
    }
        
}
