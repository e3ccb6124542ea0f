/*
 * Simulates service failures on demand. The simulator keeps the channel passed to
 * NotifyServiceStarted, the clients passed to NotifyClientConnected, and the latest sign-in result
 * from the session stream. The two revoke scenarios for configuration and sign-in only store an
 * exception, which is thrown on a later configuration change when the current state maps to that
 * scenario. The other scenarios act at once: they disconnect clients, unregister the channel, end
 * the process, revoke tokens, or return token status as indented JSON.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading.Tasks;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ServiceProblemSimulator : IServiceProblemSimulator
    {
        IChannel serviceChannel;
        SignInResult currentState;
        /// <summary>
        /// Keyed by client info. NotifyClientConnected fills it, and the client revoke scenarios
        /// prune it.
        /// </summary>
        readonly Dictionary<IClientInfo, MarshalByRefObject> clients = new Dictionary<IClientInfo, MarshalByRefObject>();
        /// <summary>
        /// Holds pending exceptions per scenario. RunScenarioAsync arms them and
        /// HandleConfigurationChange throws each one once.
        /// </summary>
        readonly Dictionary<ServiceProblemSimulatorScenario, Exception> exceptions = new Dictionary<ServiceProblemSimulatorScenario, Exception>();
        readonly TokenUtilityClient tokenUtilityClient;

        public ServiceProblemSimulator(IObservable<ISession> sessionObservable, IOidc oidc, TokenUtilityClient tokenUtilityClient)
        {
            this.tokenUtilityClient = tokenUtilityClient;
            // Tracks the latest session. Before the first session arrives, it keeps SignInResult's
            // default value.
            sessionObservable.Subscribe(session => currentState = session.SignInResult);
            oidc.WhenConfigurationChanged.Subscribe(HandleConfigurationChange);
        }

        public void NotifyServiceStarted(IChannel channel)
        {
            serviceChannel = channel;
        }

        public void NotifyClientConnected(IClientInfo info, MarshalByRefObject factory)
        {
            // Dictionary.Add throws ArgumentException if the same client info is already
            // registered.
            clients.Add(info, factory);
        }

        public async Task<string> RunScenarioAsync(ServiceProblemSimulatorScenario scenario)
        {
            switch (scenario)
            {
                case ServiceProblemSimulatorScenario.RevokeConfiguration:
                case ServiceProblemSimulatorScenario.RevokeSignInInformation:
                    // Only arms the scenario; the configuration change handler throws the
                    // exception later. Arming the same scenario twice replaces the stored
                    // exception.
                    exceptions[scenario] = new Exception("Debug exception while " + scenario.ToHumanReadableString());
                    break;
                
                case ServiceProblemSimulatorScenario.RevokeClientAssignedToServiceUpgrade:
                case ServiceProblemSimulatorScenario.RevokeClientAssignedToClientUpgrade:
                    // The service upgrade scenario selects Product.Slide clients and the client
                    // upgrade scenario selects Product.Chrome clients. ToArray snapshots the keys
                    // so removing entries inside the loop does not break enumeration.
                    foreach (var client in clients.Keys.Where(key => key.Product == (scenario == ServiceProblemSimulatorScenario.RevokeClientAssignedToServiceUpgrade ? Product.Slide : Product.Chrome)).ToArray())
                    {
                        if (clients.TryGetValue(client, out var clientFactory))
                        {
                            // Disconnects the remoted factory before it is disposed and removed
                            // from the table.
                            RemotingServices.Disconnect(clientFactory);
                            ((IDisposable)clientFactory).Dispose();
                            clients.Remove(client);
                        }
                    }
                    break;
                
                case ServiceProblemSimulatorScenario.RevokeServiceChannel:
                    // The null check makes a repeated revoke do nothing once the channel has been
                    // unregistered.
                    if (serviceChannel != null)
                    {
                        ChannelServices.UnregisterChannel(serviceChannel);
                        serviceChannel = null;
                    }
                    break;
                    
                case ServiceProblemSimulatorScenario.KillService:
                    // FailFast ends the process immediately, so the break is never reached.
                    System.Environment.FailFast($"{nameof(ServiceProblemSimulator)}.{nameof(RunScenarioAsync)}: {scenario}");
                    break;
                case ServiceProblemSimulatorScenario.RevokeRefreshToken:
                    await tokenUtilityClient.RevokeRefreshTokenAsync().ConfigureAwait(false);
                    break;
                case ServiceProblemSimulatorScenario.GetRefreshTokenStatus:
                    // Parsing and then reserializing the status string reformats it as indented
                    // JSON.
                    return Newtonsoft.Json.JsonConvert.SerializeObject(Newtonsoft.Json.JsonConvert.DeserializeObject(await tokenUtilityClient.GetRefreshTokenStatusAsync().ConfigureAwait(false)), Newtonsoft.Json.Formatting.Indented);
                case ServiceProblemSimulatorScenario.RevokeAccessToken:
                    await tokenUtilityClient.RevokeAccessTokenAsync().ConfigureAwait(false);
                    break;
                case ServiceProblemSimulatorScenario.GetAccessTokenStatus:
                    return Newtonsoft.Json.JsonConvert.SerializeObject(Newtonsoft.Json.JsonConvert.DeserializeObject(await tokenUtilityClient.GetAccessTokenStatusAsync().ConfigureAwait(false)), Newtonsoft.Json.Formatting.Indented);
            }
            // Every scenario except the two status queries returns an empty string.
            return string.Empty;
        }

        static ServiceProblemSimulatorScenario? GuessScenario(SignInResult currentState)
        {
            // SignedIn maps to RevokeSignInInformation, and any other state maps to
            // RevokeConfiguration.
            if (currentState == SignInResult.SignedIn)
            {
                return ServiceProblemSimulatorScenario.RevokeSignInInformation;
            }
            return ServiceProblemSimulatorScenario.RevokeConfiguration;
        }

        void HandleConfigurationChange(Unit _)
        {
            if (!(GuessScenario(currentState) is ServiceProblemSimulatorScenario scenario)) return;
            if (!exceptions.TryGetValue(scenario, out var ex)) return;
            // Removing the exception before throwing makes each armed exception fire on one
            // configuration change only. It is thrown from inside the subscription callback.
            exceptions.Remove(scenario);
            throw ex;
        }
    }
}
