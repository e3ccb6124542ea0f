using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reactive;
using System.Reactive.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Autofac;
using Serilog;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Stubs.ThreeSixty;
using Zaldaren.Tests.Foundation;
using Zaldaren.ThreeSixty.App.ViewModel;
using Zaldaren.ThreeSixty.App.ViewModel.Internal;
using Xunit;

namespace Zaldaren.Tests.ThreeSixtyApp
{
    /// <summary>
    /// The 360 app's browser sign-in over a loopback listener: the app listens on 127.0.0.1, opens
    /// the sign-in page, and the page posts the code and state back to it; the code is exchanged
    /// with the stand-in's sign-in server. The test's URL handler plays the browser and the page.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class OidcLoopbackSignInTests : IDisposable
    {
        private readonly ThreeSixtyStandIn standIn = ThreeSixtyStandIn.Start();
        private readonly ProductContainerFixture products;

        public OidcLoopbackSignInTests(ProductContainerFixture products)
        {
            this.products = products;
        }

        [Fact]
        public async Task TheCodePostedToTheListenerIsExchangedForTokens()
        {
            var browser = new SignInPage(standIn.SignInUser("learner@example.com"), state => state);

            var result = await CreateLogin(browser).BeginLoginAsync(CancellationToken.None);

            Assert.False(result.IsError, result.Error);
            Assert.NotNull(result.AccessToken);
            Assert.NotNull(result.RefreshToken);
            Assert.StartsWith("http://127.0.0.1:", browser.RedirectUri);
        }

        [Fact]
        public async Task ACallbackWithAnotherStateIsRefusedAndItsCodeIsNotRedeemed()
        {
            var browser = new SignInPage(standIn.SignInUser("learner@example.com"), state => state + "x");

            var result = await CreateLogin(browser).BeginLoginAsync(CancellationToken.None);

            Assert.True(result.IsError);
            Assert.Contains("state", result.Error, StringComparison.OrdinalIgnoreCase);
            Assert.DoesNotContain("POST /connect/token", standIn.Requests);
        }

        // Signing in through the custom URL scheme: the browser starts a second copy of the app
        // with the callback address, that copy hands its command line over the first copy's pipe
        // (SingleInstance) to the sign-in data that the app's container registers, and the first
        // copy's listener takes the code from it.
        [Fact]
        public async Task TheCodeASecondStartHandsOverThePipeIsExchangedForTokens()
        {
            var saved = ContainerFactoryBase.Container;
            using (var scope = products.Container.BeginLifetimeScope(b => b.RegisterType<OidcData>().AsImplementedInterfaces().SingleInstance()))
            using (var first = new SingleInstance(new WaitHandleFactory("first-" + Guid.NewGuid().ToString("N"), "activation-" + Guid.NewGuid().ToString("N"))))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    _ = first.StartNamedPipeConnectionAsync(Array.Empty<string>());
                    var config = new StandInOidcConfig(standIn.BaseAddress, 0);
                    var browser = new SecondStart(standIn.SignInUser("learner@example.com"));
                    var login = new OidcLogin(new OidcCustomUrlSchemeListener(config, scope.Resolve<IOidcData>()), CreateClient(config), browser, scope.Resolve<ILogger>());

                    var result = await login.BeginLoginAsync(CancellationToken.None);

                    Assert.False(result.IsError, result.Error);
                    Assert.NotNull(result.AccessToken);
                    Assert.Equal(config.CustomSchemeRedirectUri, browser.RedirectUri);
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        // The app's sign-in as its SSO command ends it: the browser sign-in's tokens handed to the
        // application state, which signs in through 007's client to the desktop service (its own
        // process, pointed at the stand-in); the stand-in's account has no subscription, so the
        // session that reaches the state's listeners is signed out and the state shows the sign-in
        // page after loading. (The command itself takes the app's window, a WPF view model.)
        [Fact]
        public async Task TheTokensOfABrowserSignInReachTheDesktopServiceAndTheAppStateShowsItsSession()
        {
            using (var service = DesktopService.DesktopServiceProcess.LocalChannel(standIn.BaseAddress))
            using (var client = await service.BeginClientScopeAsync(products.Container))
            {
                var factory = client.Resolve<ThreeSixty.Model.IFactory>();
                Assert.Equal(ThreeSixty.Model.ConnectionResult.Success, factory.Connect());
                var login = await CreateLogin(new SignInPage(standIn.SignInUser("learner@example.com"), state => state)).BeginLoginAsync(CancellationToken.None);
                var applicationState = new ApplicationState(factory.SignIn, null, null, products.Container.Resolve<ILogger>());
                var pages = new List<Page>();
                applicationState.PageChanged += (_, args) => pages.Add(args.Value);
                var listener = new SessionListener();
                applicationState.Initialize(new[] { listener }, Array.Empty<ThreeSixty.Common.Startup.ILoadingTask>());

                await applicationState.SignInAsync(login.AccessToken, login.IdentityToken, login.RefreshToken);

                Assert.Equal(ThreeSixty.Model.SignInResult.SignedOutInvalidSubscription, listener.Session.SignInResult);
                // (Compared by name: under Mono an enum array passes for an int array and xunit compares it so.)
                Assert.Equal("Loading SignIn", string.Join(" ", pages));
            }
        }

        public void Dispose() => standIn.Dispose();

        /// <summary>Keeps the session the application state hands its listeners.</summary>
        private sealed class SessionListener : ISessionListener
        {
            public ThreeSixty.Model.ISession Session { get; private set; }

            public Task UpdateAsync(ThreeSixty.Model.ISession newSession)
            {
                Session = newSession;
                return Task.CompletedTask;
            }
        }

        private OidcLogin CreateLogin(IUrlHandler browser)
        {
            var config = new StandInOidcConfig(standIn.BaseAddress, FreePort());
            var logger = products.Container.Resolve<ILogger>();
            var listener = new OidcLoopbackListener(config, new HttpPostListenerFactory(new RecordingAnalytics(), logger), logger);
            return new OidcLogin(listener, CreateClient(config), browser, logger);
        }

        private OidcClientWrapper CreateClient(IOidcConfig config) =>
            new OidcClientWrapper(config, new DefaultProxySettings(), new Zaldaren.Configuration.Internal.ProxySettings(products.Container.Resolve<ICommonSettings>(), products.Container.Resolve<Zaldaren.Configuration.Internal.IProtectData>()));

        private static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        /// <summary>
        /// The browser and the sign-in page: the user has signed in (the code), and the page
        /// posts its form to the redirect address of the authorize request, with the request's
        /// state passed through the given change.
        /// </summary>
        private sealed class SignInPage : IUrlHandler
        {
            private readonly string code;
            private readonly Func<string, string> changeState;

            public SignInPage(string code, Func<string, string> changeState)
            {
                this.code = code;
                this.changeState = changeState;
            }

            public string RedirectUri { get; private set; }

            public void Open(Uri uri, bool allowOpenInHostBrowser = true)
            {
                var query = uri.Query.TrimStart('?').Split('&').Select(pair => pair.Split('='))
                    .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => Uri.UnescapeDataString(pair[1].Replace('+', ' ')));
                RedirectUri = query["redirect_uri"];
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["code"] = code, ["state"] = changeState(query["state"]) });
                Task.Run(async () =>
                {
                    using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
                    {
                        await client.PostAsync(RedirectUri, form);
                    }
                });
            }

            public void Open(Func<Uri> uriProviderFunc, bool allowOpenInHostBrowser = true) => Open(uriProviderFunc(), allowOpenInHostBrowser);
        }

        /// <summary>
        /// The browser, the sign-in page and the second copy of the app that the browser starts
        /// with the callback address: the copy connects to the first copy's pipe and hands it its
        /// command line, as SingleInstance's client does before it exits.
        /// </summary>
        private sealed class SecondStart : IUrlHandler
        {
            private readonly string code;

            public SecondStart(string code)
            {
                this.code = code;
            }

            public string RedirectUri { get; private set; }

            public void Open(Uri uri, bool allowOpenInHostBrowser = true)
            {
                var query = uri.Query.TrimStart('?').Split('&').Select(pair => pair.Split('='))
                    .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => Uri.UnescapeDataString(pair[1].Replace('+', ' ')));
                RedirectUri = query["redirect_uri"];
                var callback = RedirectUri + "?code=" + Uri.EscapeDataString(code) + "&state=" + Uri.EscapeDataString(query["state"]);
                Task.Run(async () =>
                {
                    var pipeName = "7A28E975EBC7471FB50C9A7B2224BDF1" + Environment.UserDomainName + Environment.UserName;
                    using (var client = new System.IO.Pipes.NamedPipeClientStream(".", pipeName, System.IO.Pipes.PipeDirection.InOut, System.IO.Pipes.PipeOptions.Asynchronous))
                    {
                        await client.ConnectAsync(5000);
                        await StreamJsonRpc.JsonRpc.Attach<IOidcData>(client).CallbackDataAsync(new[] { callback });
                    }
                });
            }

            public void Open(Func<Uri> uriProviderFunc, bool allowOpenInHostBrowser = true) => Open(uriProviderFunc(), allowOpenInHostBrowser);
        }

        /// <summary>The sign-in settings with the stand-in as the authority and a free loopback port.</summary>
        private sealed class StandInOidcConfig : IOidcConfig
        {
            public StandInOidcConfig(Uri standIn, int port)
            {
                Authority = standIn.ToString().TrimEnd('/');
                BasePort = port;
            }

            public event EventHandler Updated;

            public void UpdateConfig() => Updated?.Invoke(this, EventArgs.Empty);

            public string CustomSchemeResponseFormat => "zaldaren://callback/";

            public string CustomSchemeRedirectUri => "zaldaren://callback/";

            public int CustomUrlResponseMode => 1;

            public int RelevantCallbackArg => 0;

            public int BasePort { get; }

            public int HttpListenerResponseMode => 0;

            public string LoopbackRedirectUriFormat => "http://127.0.0.1:{0}/";

            public string SuccessUri => Authority + "/redirect/dashboard";

            public HashSet<string> AdditionalEndpointAddresses { get; } = new HashSet<string>();

            public string Authority { get; }

            public string ClientId => "desktop-app";

            public string DefaultTokenEndpoint => Authority + "/connect/token";

            public string IntrospectEndpoint => Authority + "/introspect";

            public int ResponseMode { get; set; }

            public string RevokeEndpoint => Authority + "/revoke";

            public string Scope => "openid offline_access email profile";

            public int TimeoutMs => 30000;
        }

        private sealed class RecordingAnalytics : ILegacyAnalytics
        {
            public List<string> Events { get; } = new List<string>();

            public void Track(string eventName, IDictionary<string, object> eventData = null) => Events.Add(eventName);

            public object BeginTrack(string eventName, IDictionary<string, object> eventData = null) => throw new NotSupportedException();

            public void EndTrack(object state, IDictionary<string, object> eventData = null) => throw new NotSupportedException();
        }

        /// <summary>The proxy preferences left at the system's proxy, never changed.</summary>
        private sealed class DefaultProxySettings : ThreeSixty.App.ViewModel.IProxySettings
        {
            public IProxyValidationErrorLabel ProxyValidationErrorLabel => null;

            public bool UseSystem { get; set; } = true;

            public bool IsCustomSet => false;

            public string CustomSetMessage => string.Empty;

            public string Username { get; set; }

            public Func<SecureString> PasswordFunc { get; set; }

            public IObservable<Unit> WhenUpdated => Observable.Never<Unit>();

            public void Load()
            {
            }

            public bool Save() => false;

            public void ClearCustomSettings()
            {
            }

            public bool ValidateProxy() => true;
        }
    }
}
