/*
 * Defines a service contract that pushes growth identity responses to subscribers and exposes a
 * separate boolean stream.
 */
using System;
using System.Reactive;
using Zaldaren.ThreeSixty.Model.Growth;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IGrowthService : IObservable<Growth.GrowthIdentityResponse>
    {
        IObservable<bool> IsInLocalizationTrialExperienceCampaign { get; }
    }

}
