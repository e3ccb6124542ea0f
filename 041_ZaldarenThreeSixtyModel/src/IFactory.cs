/*
 * Root of the model: it exposes diagnostics logging, connection checks, sign-in and the factories
 * and services for each area; Connect yields a ConnectionResult and Disconnect ends the
 * connection.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface IFactory
    {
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
        IAuthenticatedPingback AuthenticatedPingback { get; }
        IClientProblemSimulator ClientProblemSimulator { get; }

        ConnectionResult Connect();
        void Disconnect();
    }
}
