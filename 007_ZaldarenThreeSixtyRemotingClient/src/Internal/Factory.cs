/*
 * Hands out the client's remote services by resolving them from the resolver, but only after
 * Connect has been tried. Connect calls the remoting connection, sets connectionAttempted once
 * that call returns, and maps three service exceptions to ConnectionResult values. Disconnect
 * clears the flag, so every gated service property throws again until the next Connect.
 * ClientProblemSimulator is the one property that needs no prior Connect, and it yields null when
 * resolution fails.
 */
using System;

using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Client.Internal
{
    internal sealed class Factory : IFactory
    {
        private readonly IRemotingConnection remotingConnection;
        private readonly IResolver resolver;
        private readonly Remoting.Model.IRemotingService remotingService;
        /// <summary>
        /// Set when remotingConnection.Connect returns and cleared by Disconnect; it gates every
        /// service property except ClientProblemSimulator.
        /// </summary>
        private bool connectionAttempted;

        public IConnection Connection
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<IConnection>();
            }
        }

        public IDiagnosticsLogger DiagnosticsLogger
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<IDiagnosticsLogger>();
            }
        }

        public ISignIn SignIn
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<ISignIn>();
            }
        }

        public ICharacterFactory CharacterFactory
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<ICharacterFactory>();
            }
        }

        public ITemplateFactory TemplateFactory
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<ITemplateFactory>();
            }
        }

        public IReviewItemFactory ReviewItemFactory
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<IReviewItemFactory>();
            }
        }

        public IReachFactory ReachFactory
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<IReachFactory>();
            }
        }

        public IProductFactory ProductFactory
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<IProductFactory>();
            }
        }

        public IProfileFactory ProfileFactory
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<IProfileFactory>();
            }
        }

        public IStockMediaSearcher StockMediaSearcher
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<IStockMediaSearcher>();
            }
        }

        public IAuthenticatedPingback AuthenticatedPingback
        {
            get
            {
                RequireConnectionAttempt();
                return resolver.Resolve<IAuthenticatedPingback>();
            }
        }

        /// <summary>
        /// Unlike the other properties, this one neither checks connectionAttempted nor lets a
        /// resolve failure escape. Any exception becomes null, so callers must handle a missing
        /// simulator.
        /// </summary>
        public IClientProblemSimulator ClientProblemSimulator
        {
            get
            {
                try
                {
                    return resolver.Resolve<IClientProblemSimulator>();
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public Factory(IRemotingConnection remotingConnection, IResolver resolver, Remoting.Model.IRemotingService remotingService)
        {
            this.remotingConnection = remotingConnection;
            this.resolver = resolver;
            this.remotingService = remotingService;
        }

        public ConnectionResult Connect()
        {
            // If remotingConnection.Connect throws, connectionAttempted keeps its previous value.
            // Exceptions other than the three caught below propagate to the caller.
            try
            {
                var connected = remotingConnection.Connect();
                // A false result still counts as attempted, so the service properties become
                // usable even though Connect reports UnspecifiedError.
                connectionAttempted = true;

                if (connected)
                    return ConnectionResult.Success;
            }
            catch (Remoting.Model.ServiceException)
            {
                return ConnectionResult.ServiceError;
            }
            catch (Remoting.Model.ServiceNotFoundException)
            {
                return ConnectionResult.ServiceNotFound;
            }
            catch (Remoting.Model.ServiceNotStartedException)
            {
                return ConnectionResult.ServiceNotStarted;
            }

            // Reached only when remotingConnection.Connect returned false.
            return ConnectionResult.UnspecifiedError;
        }

        public void Disconnect()
        {
            // The connection is torn down only while the service reports alive. The flag is
            // cleared either way, so the properties throw until Connect is called again.
            if (remotingService.IsAlive)
                remotingConnection.Disconnect();

            connectionAttempted = false;
        }

        private void RequireConnectionAttempt()
        {
            // Throws without a message when no Connect has returned since construction or since
            // the last Disconnect.
            if (!connectionAttempted)
                throw new InvalidOperationException();
        }
    }
}
