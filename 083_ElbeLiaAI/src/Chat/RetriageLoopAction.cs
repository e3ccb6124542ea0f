/*
 * Next step of a retriage loop: continue with a hint or a switch, or stop with a failure.
 */
namespace ElbeLia.AI.Chat;

internal enum RetriageLoopAction
{
    ContinueWithSameAgentHint,
    ContinueWithSwitch,
    StopWithFailure,
    StopWithRoutingFailure
}
