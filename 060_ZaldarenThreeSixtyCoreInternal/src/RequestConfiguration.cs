/*
 * Picks the service environment (base address and subscription validation key) for outgoing
 * requests from two inputs: the stage flag from the network environment observable, and the
 * subscription region from the session observable or ChangeSubscriptionRegion. Every input change
 * goes through SetEnvironment, which looks up the (stage, region) pair and writes the chosen name
 * to the environment settings. It raises Updated only when the chosen environment differs from the
 * current one. Dispose ends both subscriptions.
 */
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Net;
namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class RequestConfiguration : IRequestConfiguration, IDisposable
    {
        /// <summary>
        /// Listeners should reread BaseAddress and SubscriptionValidationKey when this fires; input
        /// updates that keep the same environment do not raise it.
        /// </summary>
        public event EventHandler Updated;

        public bool UseStageEnvironment { get; private set; }

        private Environment environment;
        private SubscriptionRegion subscriptionRegion;
        private readonly IProxyProvider proxyProvider;
        private readonly ILegacyAnalytics analytics;
        private readonly IThreeSixtyEnvironmentSettings environmentSettings;
        private readonly IDisposable networkEnvironmentSubscription;
        private readonly IDisposable sessionObservableSubscription;

        /// <summary>
        /// Field initializers run before the constructor body, so this table is ready even if a
        /// subscription callback fires during Subscribe.
        /// </summary>
        private readonly Dictionary<(bool isStage, SubscriptionRegion region), Environment> environmentLookup = new()
        {
            { (false, SubscriptionRegion.Global), Environment.Production },
            { (false, SubscriptionRegion.EU),     Environment.ProductionEu }, 
            { (true,  SubscriptionRegion.Global), Environment.Staging },
            { (true,  SubscriptionRegion.EU),     Environment.StagingEu }
            
        };

        public RequestConfiguration(IProxyProvider proxyProvider, ILegacyAnalytics analytics, IObservable<INetworkEnvironment> networkEnvironmentObservable, IObservable<ISession> sessionObservable, IThreeSixtyEnvironmentSettings environmentSettings)
        {
            this.proxyProvider = proxyProvider;
            this.analytics = analytics;
            this.environmentSettings = environmentSettings;
            // These starting values match the entry for stage off and Global, so a first
            // SetEnvironment with those inputs raises no Updated.
            environment = Environment.Production;
            subscriptionRegion = SubscriptionRegion.Global;

            networkEnvironmentSubscription = networkEnvironmentObservable.Subscribe(
                settings =>
                {
                    UseStageEnvironment = settings.UseStage;
                    SetEnvironment();
                }
            );

            sessionObservableSubscription = sessionObservable.Subscribe(session =>
            {
                var authenticationSucceeded = session.SignInResult.IsSignedIn;
                // NotSelected is folded into Global, the same rule ChangeSubscriptionRegion
                // applies.
                subscriptionRegion = session.SubscriptionRegion == SubscriptionRegion.NotSelected
                    ? SubscriptionRegion.Global
                    : session.SubscriptionRegion;

                SetEnvironment();
            });
        }

        public Uri BaseAddress => environment.BaseAddress;

        public string SubscriptionValidationKey => environment.SubscriptionValidationKey;

        public void Dispose()
        {
            networkEnvironmentSubscription?.Dispose();
            sessionObservableSubscription?.Dispose();  
        }

        /// <summary>
        /// May return null; each call that gets a proxy records one analytics event, so repeated
        /// calls record repeated events.
        /// </summary>
        public IWebProxy GetProxy()
        {
            var proxy = proxyProvider.GetProxy();

            if (proxy != null)
                analytics.Track("proxy-in-use");

            return proxy;
        }

        /// <summary>
        /// Example: with stage off, NotSelected becomes Global and gives Production, while EU gives
        /// ProductionEu and raises Updated if Production was current.
        /// </summary>
        public void ChangeSubscriptionRegion(SubscriptionRegion newRegion)
        {
            subscriptionRegion = newRegion == SubscriptionRegion.NotSelected
                ? SubscriptionRegion.Global
                : newRegion;

            SetEnvironment();
        }

        private void SetEnvironment()
        {
            // Both inputs are set before this runs, so stage and region are read together; a
            // session update with stage on and Eu region yields StagingEu.
            // A region with no environment of its own (no subscription yet, US, CN) uses the global one.
            var calculatedEnvironment = environmentLookup.TryGetValue((UseStageEnvironment, subscriptionRegion), out var regional)
                ? regional
                : environmentLookup[(UseStageEnvironment, SubscriptionRegion.Global)];

            // The check compares references, so only a switch to another table entry notifies.
            if (!ReferenceEquals(environment, calculatedEnvironment))
            {
                environment = calculatedEnvironment;
                NotifyUpdated();
            }

            // This is written on every call, even when the environment did not change.
            environmentSettings.EndpointName = environment.Name;
        }

        private void NotifyUpdated()
        {
            OnUpdated(EventArgs.Empty);
        }

        private void OnUpdated(EventArgs eventArgs)
        {
            Updated?.Invoke(this, eventArgs);
        }
    }
}
