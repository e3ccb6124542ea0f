/*
 * Prompt kinds; InvalidPrompt is 0, so it is the default.
 */
namespace Zaldaren.Bridgewater.Player.Actions
{
    public enum bwPromptType
    {
        InvalidPrompt,
        PrintPrompt,
        TimerPrompt
    }
}
