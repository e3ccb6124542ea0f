using System;
using System.Linq;
using System.Threading.Tasks;

using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Client.Internal
{
    /// <summary>
    /// The signed-in subscription's metadata and permissions, fetched from the service when a
    /// session arrives; nothing while signed out or before the fetch has answered.
    /// </summary>
    public sealed class SubscriptionFeatureService : ISubscriptionFeatureService, IDisposable
    {
        private readonly IOrca orca;
        private readonly IDisposable sessionObservableSubscription;
        private SubscriptionMetadata metadata;
        private string[] permissions = Array.Empty<string>();

        public SubscriptionFeatureService(IObservable<ISession> sessionObservable, IOrca orca)
        {
            this.orca = orca;
            sessionObservableSubscription = sessionObservable.Subscribe(session => RefreshAsync(session).Forget());
        }

        public SubscriptionMetadata GetSubscriptionMetadata() => metadata;

        public SubscriptionFeatureMetadata GetSubscriptionFeatureMetadata(string subscriptionFeatureName) =>
            metadata?.Features != null && metadata.Features.TryGetValue(subscriptionFeatureName, out var feature) ? feature : null;

        public bool HasPermission(SubscriptionPermissionName subscriptionPermissionName) =>
            permissions.Contains(subscriptionPermissionName.GetApiString());

        public void Dispose() => sessionObservableSubscription.Dispose();

        private async Task RefreshAsync(ISession session)
        {
            metadata = null;
            permissions = Array.Empty<string>();
            if (!session.SignInResult.IsSignedIn || string.IsNullOrEmpty(session.SubscriptionId))
                return;

            metadata = await orca.GetSubscriptionMetadataAsync(session.SubscriptionId).ConfigureAwait(false);
            permissions = await orca.GetSubscriptionPermissionsAsync(session.SubscriptionId).ConfigureAwait(false) ?? Array.Empty<string>();
        }
    }
}
