/*
 * Ways the out-of-credits dialog can end; Dismissed is 0.
 */
namespace Zaldaren.Design.Localization.Internal.UI
{
    internal enum OutOfCreditsChoice
    {
        Dismissed,
        GoToCreditAllocation,
        EmailAdmin,
        PublishSourceLanguageOnly
    }
}
