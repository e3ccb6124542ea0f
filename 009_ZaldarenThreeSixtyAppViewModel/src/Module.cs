/*
 * Registers the desktop app's view-model layer with an Autofac container: sign-in, updates,
 * diagnostics export, product lists, menus, notifications and settings. Most types are single
 * instances shared across the container, while a few controls, menus, product items and the HTTP
 * client wrapper get a fresh instance on every resolve. Some registrations are built by hand: the
 * error-reporting client and its decorator, a URL handler chosen by a feature check, and three web
 * product items with fixed names and letter logos. ApplicationState links several of these
 * together, because on activation it is handed every ISessionListener and ILoadingTask in the
 * container, including the marquee and SSO command registered here under those services.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Windows;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.App.ViewModel.Internal;
using Zaldaren.ThreeSixty.Common.Sessions;
using Zaldaren.ThreeSixty.Common.Startup;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using Window = Zaldaren.ThreeSixty.App.ViewModel.Internal.Window;
using IAsyncButton = Zaldaren.ThreeSixty.App.ViewModel.Internal.IAsyncButton;

namespace Zaldaren.ThreeSixty.App.ViewModel
{
    /// <summary>
    /// Autofac calls Load once, when the module is passed to RegisterModule. Nothing here resolves
    /// a service during Load, so the lambdas and the OnActivated handler below run only later, when
    /// the container first builds those components.
    /// </summary>
    public sealed class Module: Autofac.Module
    {
        /// <summary>
        /// Order matters only where two registrations provide the same service: for a single
        /// resolve the last one becomes the default, and an IEnumerable resolve lists all of them
        /// in registration order.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // Registered without SingleInstance, so the lambda runs on every resolve, but each run
            // returns the same static Rx Scheduler.Default and consumers still share one
            // scheduler.
            builder.Register(context => Scheduler.Default)
                .As<IScheduler>();

            // The error reports' client, as 024's minimal start-up module makes it: kept in the logs
            // folder and sent in the background (the app's error reporter takes it).
            builder.RegisterType<Zaldaren.ErrorReporting.ErrorReportSerializer>()
                .As<Zaldaren.ErrorReporting.IErrorReportSerializer>()
                .SingleInstance();
            // Built by hand so that only the decorator is a service. Consumers of
            // IErrorReportingClient get the task-tracking wrapper, and the local client inside it
            // is never resolved on its own. The local client takes the logs directory and the
            // serializer registered just above from the container.
            builder.Register(context => new Zaldaren.ErrorReporting.ErrorReportingClientTaskTrackingDecorator(
                    new Zaldaren.ErrorReporting.LocalErrorReportingClient(context.Resolve<Zaldaren.Diagnostics.ILogsDirectory>(), context.Resolve<Zaldaren.ErrorReporting.IErrorReportSerializer>(), false)))
                .As<Zaldaren.Model.IErrorReportingClient>()
                .SingleInstance();

            // The diagnostics export (the export-logs dialog's exporter) and what it takes.
            builder.RegisterType<DiagnosticLogExporter>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<PowerPointVersionProvider>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.Doubles.Diagnostics.FileVersionInfoFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.Doubles.IO.ZipFileWrapper>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<WpfLogicalUnitToPixelConverter>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<AdditionalAnalyticsSessionProperties>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ApiUriOverrideMarquee>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // IAsyncButton is the Internal namespace's interface, through the alias at the top.
            // Without SingleInstance, each consumer gets its own button.
            builder.RegisterType<AsyncButton>()
                .As<IAsyncButton>();

            builder.RegisterType<AutomaticUpdate>()
                .As<IAutomaticUpdate>()
                .SingleInstance();

            builder.RegisterType<StorylineUpdateCoordinator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<SignInPage>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<CheckForUpdates>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Exposed only as the observable of obsolescence status, not under its own interfaces.
            // Because it is a single instance, every subscriber subscribes to the same object.
            builder.RegisterType<DesktopAppObsolescenceObservable>()
                .As<IObservable<IDesktopAppObsolescenceStatus>>()
                .SingleInstance();

            // Per dependency, like the async button: each view model that takes the learn-more
            // button gets a separate one.
            builder.RegisterType<DesktopAppObsoleteLearnMoreButton>()
                .As<IDesktopAppObsoleteLearnMoreButton>();

            builder.RegisterType<AutomaticUpdatesSetting>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Without SingleInstance, Autofac creates a new Button for each constructor or resolve
            // that asks for one of its interfaces. The same holds for every registration below
            // that leaves SingleInstance out.
            builder.RegisterType<Button>()
                .AsImplementedInterfaces();

            builder.RegisterType<HttpPostListenerFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<OidcCustomUrlSchemeListener>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // PreserveExistingDefaults keeps an earlier registration of a shared interface as the
            // default. If this listener and the custom-URL-scheme one above implement a common
            // interface, a single resolve returns the earlier one, while an IEnumerable resolve
            // still returns both.
            builder.RegisterType<OidcLoopbackListener>()
                .AsImplementedInterfaces()
                .SingleInstance()
                .PreserveExistingDefaults();

            builder.RegisterType<ObsoleteDialog>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<OidcClientWrapper>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<SignInModalPage>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<OidcLogin>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<OtherVersionsDialog>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<OutOfDateProducts>()
                .As<IOutOfDateProducts>()
                .SingleInstance();

            builder.RegisterType<ProductErrorDetailsButton>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProductItemLogoFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProductItems>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Header>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ApplicationExitCommand>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ErrorMessageProvider>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Factory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<FailedProducts>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<HeaderMenu>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<HeaderMenuItems>()
                .As<IHeaderMenuItems>()
                .SingleInstance();

            builder.RegisterType<InstallErrorMarquee>()
                .As<IInstallErrorMarquee>()
                .SingleInstance();

            builder.RegisterType<LabelComparer>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProductStatusLabel>()
                .AsImplementedInterfaces();

            builder.RegisterType<SnoozeUpdatesButton>()
                .As<ISnoozeUpdatesButton>();

            builder.RegisterType<SnoozeProductUpdates>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<SnoozeUpdatesMenuItems>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Registered only as its concrete class, so consumers must depend on
            // StudioButtonMenuFactory itself, and none of its interfaces resolve to it.
            builder.RegisterType<StudioButtonMenuFactory>()
                .As<StudioButtonMenuFactory>()
                .SingleInstance();

            builder.RegisterType<SubscribeButton>()
                .As<ISubscribeButton>()
                .SingleInstance();

            // Registered under two services but as one instance, so the marquee a view binds to is
            // the same object ApplicationState receives among its session listeners. Using As
            // rather than AsImplementedInterfaces limits it to exactly these two services.
            builder.RegisterType<TrialRemainingMarquee>()
                .As<ITrialRemainingMarquee>()
                .As<ISessionListener>()
                .SingleInstance();

            builder.RegisterType<UpdateAppProgressImage>()
                .As<IUpdateAppProgressImage>()
                .SingleInstance();

            builder.RegisterType<VersionedProductItemFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ViewApiUriOverridesButton>()
                .As<IViewApiUriOverridesButton>()
                .SingleInstance();

            builder.RegisterType<StudioProductItem>()
                .AsImplementedInterfaces();

            // Concrete class only and created per resolve, so each menu that asks for
            // ButtonMenuItems gets its own list.
            builder.RegisterType<ButtonMenuItems>()
                .As<ButtonMenuItems>();

            builder.RegisterType<LatestDesktopProduct>()
                .As<ILatestDesktopProduct>()
                .SingleInstance();

            builder.RegisterType<LatestDesktopProductProgressBar>()
                .As<ILatestDesktopProductProgressBar>()
                .SingleInstance();

            builder.RegisterType<MainPage>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<MenuItemFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<NotificationArea>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Notifier>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<TrayNotifier>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProductErrorMessage>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ConflictingPackageHandlerFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<DesktopAppProductFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<DesktopAppProductInstallationArguments>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<DesktopAppProductInstallerResolver>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<DesktopAppPromptForProductInstallationConditions>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // This type and the next come from the Common.Deployment.Internal namespace and, like
            // the desktop-app deployment types around them, are shared single instances.
            builder.RegisterType<Common.Deployment.Internal.PeekLifetimeManager>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Common.Deployment.Internal.ProductInstallationConditions>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<RunningProductDetector>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Desktop product items, like the studio item above, are created fresh on each
            // resolve. A list that resolves several of them gets distinct objects rather than one
            // shared item.
            builder.RegisterType<DesktopProductItem>()
                .AsImplementedInterfaces();

            builder.RegisterType<ProductItemButton>()
                .AsImplementedInterfaces();

            builder.RegisterType<ProductItemErrorDialog>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProductItemFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProductItemMenu>()
                .AsImplementedInterfaces();

            builder.RegisterType<DesktopProductItems>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProductMenuItems>()
                .AsImplementedInterfaces();

            builder.RegisterType<Profile>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProfileLoader>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Registered only as itself and per resolve, so no interface resolves to it directly.
            // The IUrlHandler lambda below resolves it when the debug-preview feature is
            // available.
            builder.RegisterType<RemoteDebuggingUrlHandler>()
                .AsSelf();

            builder.RegisterType<ScreenBounds>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<SettingsWrapper>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<SignOutErrorPage>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Like the trial marquee, one SsoCommand instance serves both its own interface and
            // ILoadingTask. That makes it one of the loading tasks ApplicationState receives.
            builder.RegisterType<SsoCommand>()
                .As<ISsoCommand>()
                .As<ILoadingTask>()
                .SingleInstance();

            builder.RegisterType<UpdateMarqueeButton>()
                .As<IUpdateMarqueeButton>()
                .SingleInstance();

            builder.RegisterType<UpdateMarquee>()
                .As<IUpdateMarquee>()
                .SingleInstance();

            builder.RegisterType<UpdateAppProgressLabel>()
                .As<IUpdateAppProgressLabel>()
                .SingleInstance();

            builder.RegisterType<Urls>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<WindowActivatedSignInLoader>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<HttpClientFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The factory above is shared, but each consumer of the wrapper gets a new
            // HttpClientWrapper.
            builder.RegisterType<HttpClientWrapper>()
                .AsImplementedInterfaces();

            builder.RegisterType<ClockSkewChecker>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<DesktopAppDeploymentSettings>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Without SingleInstance, the feature check runs on every resolve. With DebugPreview
            // available, each consumer gets its own RemoteDebuggingUrlHandler, because that
            // registration is per resolve. Otherwise every consumer gets the same
            // Instances.UrlHandler object.
            builder.Register<IUrlHandler>(context => Features.DebugPreview.IsAvailable()
                    ? context.Resolve<RemoteDebuggingUrlHandler>()
                    : Instances.UrlHandler)
                .As<IUrlHandler>();

            // Window is the view-model type from the Internal namespace through the alias at the
            // top, not System.Windows.Window.
            builder.RegisterType<Window>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<WindowSettings>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // OnActivated runs once the instance is constructed. Since ApplicationState is a
            // single instance, Initialize runs once per container, with the listener and task
            // lists as they stand at that first resolve.
            builder.RegisterType<ApplicationState>()
                .AsImplementedInterfaces()
                .SingleInstance()
                .OnActivated(args =>
                {
                    // IEnumerable resolves collect every registration of each service in the
                    // container. These lists include TrialRemainingMarquee and SsoCommand from
                    // this module, and an empty list is passed when none are registered.
                    args.Instance.Initialize(args.Context.Resolve<IEnumerable<ISessionListener>>(),
                        args.Context.Resolve<IEnumerable<ILoadingTask>>());
                });

            builder.RegisterType<Notifications>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<PreferencesPage>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProxySettings>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProxyValidator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // WithParameter supplies the application's Properties.Settings.Default to any
            // constructor parameter of type Properties.Settings when this registration builds its
            // instance.
            builder.RegisterType<SettingsWrapper>()
                .AsImplementedInterfaces()
                .SingleInstance()
                .WithParameter(new TypedParameter(typeof(Properties.Settings),Properties.Settings.Default));

            builder.RegisterType<SystemDpiCalculator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Registered with no As call, so it resolves only as the concrete ServiceTrayNotifier
            // class.
            builder.RegisterType<ServiceTrayNotifier>()
                .SingleInstance();

            // Built by hand with a fixed display name and a two-letter logo in its brand colour.
            // The WPF Thickness (left, top, right, bottom) offsets the letters, and the content id
            // identifies the item's in-product content. Unlike the two items below, it takes no
            // service toggle.
            builder.Register(context => new WebProductItem("Zaldaren 360 Training", new LetterProductItemLogo("tr", Zaldaren.Wpf.Colors.ZaldarenTrainingBlue, new Thickness(0.5, -0.5, -0.5, 0.5)), InProductContentId.Training))
                .AsImplementedInterfaces()
                .SingleInstance();

            // Takes the shared IObservable<IServiceToggles> and a selector that reads the
            // publish-to-review flag from each toggles value the stream emits. That ties this item
            // to the one flag.
            builder.Register(context => new ServiceDependentWebProductItem("Review 360", new LetterProductItemLogo("rv", Zaldaren.Wpf.Colors.ZaldarenReviewGreen,new Thickness(0,-1.5,0, 1.5)), InProductContentId.Review,
                    context.Resolve<IObservable<IServiceToggles>>(),serviceToggles => serviceToggles.IsPublishToReviewEnabled))
                .AsImplementedInterfaces()
                .SingleInstance();

            // Same shape as the Review item, with the same logo offset, but its selector reads
            // IsRiseEnabled from each toggles value instead.
            builder.Register(context => new ServiceDependentWebProductItem("Rise 360", new LetterProductItemLogo("rs", Zaldaren.Wpf.Colors.RiseOrange,new Thickness(0,-1.5,0, 1.5)), InProductContentId.Rise,
                    context.Resolve<IObservable<IServiceToggles>>(),serviceToggles => serviceToggles.IsRiseEnabled))
                .AsImplementedInterfaces()
                .SingleInstance();
        }
    }
}
