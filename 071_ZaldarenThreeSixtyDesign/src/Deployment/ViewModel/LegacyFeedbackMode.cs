/*
 * Lists feedback modes; OlderVersion is the only member.
 */
namespace Zaldaren.ThreeSixty.Design.Deployment.ViewModel
{
    public enum LegacyFeedbackMode
    {
        OlderVersion
    }
}
