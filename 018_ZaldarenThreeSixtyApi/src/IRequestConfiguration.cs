/*
 * Supplies request settings: the base address, a stage-environment flag, the subscription
 * validation key and a proxy. It exposes an Updated event and lets the subscription region be
 * changed.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.Net;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IRequestConfiguration
    {
        event EventHandler Updated;

        bool UseStageEnvironment { get; }

        Uri BaseAddress { get; }

        string SubscriptionValidationKey { get; }

        IWebProxy GetProxy ();

        void ChangeSubscriptionRegion (SubscriptionRegion newRegion);
    }
}
