/*
 * Asynchronously shows the prompt for a blocked credits update, given a gate result.
 */
using Zaldaren.Design.Localization.NovaCredits;

namespace Zaldaren.Design.Localization
{
    public interface INovaCreditsUpdateBlockedPrompt
    {
        System.Threading.Tasks.Task ShowAsync(NovaCreditGateResult gateResult);
    }
}
