/*
 * Credit gate outcomes; NotApplicable is 0, the default.
 */
namespace Zaldaren.Design.Localization.NovaCredits
{
    public enum NovaCreditGateDecision
    {
        NotApplicable,
        Unknown,
        Proceed,
        ProceedWithNotice,
        Blocked
    }
}
