/*
 * A marquee with a subscribe button that appears only while the session is in an active trial and
 * tells how many calendar days of the trial remain. Any other subscription state collapses it.
 */
using Zaldaren.Doubles;
using Zaldaren.ThreeSixty.Common.Sessions;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Threading.Tasks;
using System.Windows;
using Zaldaren.Desktop;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class TrialRemainingMarquee : Marquee, ITrialRemainingMarquee, ISessionListener
    {
        private readonly IDateTimeOffset dateTimeOffset;

        public TrialRemainingMarquee(IDateTimeOffset dateTimeOffset, ISubscribeButton subscribeButton)
        {
            this.dateTimeOffset = dateTimeOffset;
            this.Button = subscribeButton;
        }

        public Task UpdateAsync(ISession newSession)
        {
            if(newSession.SubscriptionState != SubscriptionState.ActiveTrial)
            {
                this.Visibility = Visibility.Collapsed;
                return Task.FromResult(true);
            }

            this.Text = this.CreateTrialRemainingMessage(newSession.TrialExpiration);
            this.Visibility = Visibility.Visible;

            return Task.FromResult(true);
        }

        private string CreateTrialRemainingMessage(DateTimeOffset? trialExpiration)
        {
            // With no expiration date the marquee still becomes visible, but with empty text.
            if(trialExpiration == null)
            {
                return string.Empty;
            }

            // The remaining span is measured against UTC and then added to the local time, so days
            // are counted between local calendar dates rather than in 24-hour blocks. For example,
            // 22:00 now with expiry at 03:00 the next local day gives 1, and so the tomorrow text.
            var timeSpan = trialExpiration.Value - dateTimeOffset.UtcNow;
            var now = dateTimeOffset.Now;
            var future = now + timeSpan;
            var daysUntilFuture = future.Date.Subtract(now.Date).Days;

            if(daysUntilFuture == 0)
            {
                return Properties.Resources.TrialExpiresToday;
            }

            if(daysUntilFuture == 1)
            {
                return Properties.Resources.TrialExpiresTomorrow;
            }

            return string.Format(Properties.Resources.TrialDaysRemainingFormat, daysUntilFuture);
        }
    }
}
