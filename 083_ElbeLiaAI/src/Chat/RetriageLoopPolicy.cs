namespace ElbeLia.AI.Chat;

/// <summary>
/// The decision the chat loop takes after a retriage round. Kept separate from the loop's
/// control flow so each stop path is testable without a full orchestrator turn.
/// </summary>
internal static class RetriageLoopPolicy
{
    /// <summary>
    /// Decides the loop's next move once a retriage round is over.
    /// </summary>
    /// <param name="retriageSameAgentHintActive">
    /// Whether this retriage ran after the forced same-agent hint already landed once,
    /// i.e. whether the consulted agent failed again.
    /// </param>
    /// <param name="retriageCount">
    /// How many handoffs this turn has already cost.
    /// </param>
    /// <param name="maxRetriagesPerTurn">
    /// The per-turn budget.
    /// </param>
    /// <param name="triageOutcome">
    /// How the classifier decided this round.
    /// </param>
    internal static RetriageLoopAction Evaluate(
        bool retriageSameAgentHintActive,
        int retriageCount,
        int maxRetriagesPerTurn,
        FastTriageRoutingOutcome triageOutcome)
    {
        // This check runs before the classifier outcome is looked at, so a second failure stops
        // the turn even if the classifier says Same again.
        if (retriageSameAgentHintActive)
        {
            // Already forced once for the same agent, and it failed again.
            return RetriageLoopAction.StopWithFailure;
        }

        // Same costs no budget; only Switch is counted. With a budget of 2 and a count of 2, 2 + 1
        // > 2, so the switch is refused.
        return triageOutcome switch
        {
            FastTriageRoutingOutcome.Same => RetriageLoopAction.ContinueWithSameAgentHint,
            FastTriageRoutingOutcome.Switch => retriageCount + 1 > maxRetriagesPerTurn
                ? RetriageLoopAction.StopWithRoutingFailure
                : RetriageLoopAction.ContinueWithSwitch,
            _ => RetriageLoopAction.StopWithRoutingFailure,
        };
    }
}
