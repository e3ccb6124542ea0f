/*
 * Reads, sets, switches and reloads the network environment, with results delivered through
 * completion sources. SetEnvironmentAsync chooses by the bool useStage, SwitchEnvironmentAsync
 * takes no choice, and NetworkEnvironmentChanged carries a string payload.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface INetworkEnvironmentManager : IEventSource
    {
        event EventHandler<EventArgs<string>> NetworkEnvironmentChanged;

        void GetEnvironmentAsync(MarshalableCompletionSource<string> marshalableCompletionSource);

        void SetEnvironmentAsync(bool useStage, MarshalableCompletionSource marshalableCompletionSource);

        void SwitchEnvironmentAsync(MarshalableCompletionSource marshalableCompletionSource);

        void ReloadAsync(MarshalableCompletionSource marshalableCompletionSource);
    }
}
