/*
 * Groups the remoting model's services behind one object, where each read-only property returns a
 * sub-service. These include sign-in, connection, the character, template, product and review-item
 * factories, team slides and media, text-to-speech and diagnostics. IsAlive, a bool, and
 * ServiceVersion, a System.Version, are the only properties that are not service interfaces.
 * Because this interface declares only getters, callers can read the sub-services through it but
 * not replace them.
 */
using System;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IFactory
    {
        bool IsAlive { get; }

        Version ServiceVersion { get; }
            
        IDiagnostics Diagnostics { get; }

        IDiagnosticsLogger DiagnosticsLogger { get; }
            
        IConnection Connection { get; }

        ISignIn SignIn { get; }

        ICharacterFactory CharacterFactory { get; }

        ITemplateFactory TemplateFactory { get; }

        IReviewItemFactory ReviewItemFactory { get; }

        IReachFactory ReachFactory { get; }

        IProductFactory ProductFactory { get; }

        IProfileFactory ProfileFactory { get; }

        IStockMediaSearcher StockMediaSearcher { get; }
            
        ITeam Team { get; }

        ITeamSlides TeamSlides { get; }

        ITeamMedia TeamMedia { get; }

        ITextToSpeech TextToSpeech { get; }

        INotifications Notifications { get; }

        IAuthenticatedPingback AuthenticatedPingback { get; }

        IApiUriConfigurations ApiUriConfigurations { get; }

        INetworkEnvironmentManager NetworkEnvironmentManager { get; }

        IServiceProblemSimulator ServiceProblemSimulator { get; }

        IServiceOriginatedNotifier ServiceOriginatedNotifier { get; }
    }
}
