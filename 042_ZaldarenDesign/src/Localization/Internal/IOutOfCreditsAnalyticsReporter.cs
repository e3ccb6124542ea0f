/*
 * Records the choice that ended the out-of-credits dialog, with admin status and publish context.
 */
using Zaldaren.Design.Localization.Internal.UI;

namespace Zaldaren.Design.Localization.Internal
{
    internal interface IOutOfCreditsAnalyticsReporter
    {
        void TrackDialogResolved(bool isTeamAdmin, OutOfCreditsChoice choice, PublishOperationContext context);
    }
}
