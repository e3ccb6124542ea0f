/*
 * Comments panel view model whose only addition to its browser base class is counting failed page
 * loads in analytics.
 */
using ElbeLia.Internal;
using System.Runtime.CompilerServices;
using Zaldaren;

namespace ElbeLia.ReviewComments
{
    internal sealed class ReviewCommentsViewModel : 
        BrowserControlViewModelBase
    {
        protected override void IncrementPageLoadFailedCount()
        {
            Instances.AnalyticsSession.IncrementCommentsBrowserPageLoadFailedCount();
        }
    }
}
