/*
 * Builds the program's Autofac container in stages by overriding the product container factory's
 * steps. Each override calls the base step first, then adds this program's parts: the start-up
 * module, then the intermediate module with the main form type and splash image getter, then the
 * settings types, then the full set of component modules. After the start-up components are ready,
 * a splash is shown. One optional extra registration can be handed in through a static slot, and
 * the next RegisterComponents call consumes it.
 */
using System.IO;

using Zaldaren.Configuration;
using Zaldaren.UserSettings;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Properties;

using Autofac;
using System;
using System.Threading;

namespace ElbeLia;

public sealed class ContainerFactory(Zaldaren.Diagnostics.ILogsDirectory logsDirectory, Type mainFormType) : Zaldaren.ProductContainerFactory(Zaldaren.Model.Product.Storyline, logsDirectory)
{
    /// <summary>
    /// The slot is static, so all instances share it. RegisterAdditionalComponents sets it, and
    /// RegisterComponents takes and clears it.
    /// </summary>
    private static Action<ContainerBuilder>? additionalComponentRegistration;

    internal static void RegisterAdditionalComponents(Action<ContainerBuilder> registration)
    {
        // Interlocked.Exchange replaces the slot atomically. A second call before a build
        // overwrites the first, so only the latest registration runs.
        Interlocked.Exchange(ref additionalComponentRegistration, registration);
    }

    protected override void StartUpComponentsInitialized(ILifetimeScope container)
    {
        base.StartUpComponentsInitialized(container);
        // With no main form type, or when the program was started with /nosplash, no splash is shown.
        if (mainFormType != null && !new Zaldaren.Internal.CommandLineParser(container.Resolve<IBuildConfiguration>()).NoSplash)
        {
            ContainerFactoryBase.Container.Resolve<ISplash>().Show(Zaldaren.Windows.Forms.Properties.Resources.InitializingComponentsDotDotDot);
        }
    }

    protected override void RegisterStartUpComponents(ContainerBuilder containerBuilder)
    {
        base.RegisterStartUpComponents(containerBuilder);
        containerBuilder.RegisterModule<StartUpModule>();
    }

    protected override void RegisterIntermediateComponents(ContainerBuilder containerBuilder)
    {
        base.RegisterIntermediateComponents(containerBuilder);
        // The method is passed as a delegate, so the splash image stream is opened only when the
        // module calls it, not here.
        containerBuilder.RegisterModule(new IntermediateModule(mainFormType, GetSplashBackgroundImageStream));
    }

    protected override void RegisterSettingsTypes(ISettingsTypeRegistry typeRegistry)
    {
        base.RegisterSettingsTypes(typeRegistry);
        // WorkspaceSettings are stored under the key "Workspace".
        typeRegistry.RegisterSettingsType<Zaldaren.Design.UserSettings.WorkspaceSettings>("Workspace");
    }

    protected override void RegisterComponents(ContainerBuilder containerBuilder)
    {
        base.RegisterComponents(containerBuilder);
        // Error reports and analytics as the other programs register them (the product container
        // registers neither); 042's video analytics and the 360 facade take them.
        containerBuilder.RegisterModule(new Zaldaren.ErrorReporting.MinimalErrorReporterModule(isDev: false));
        containerBuilder.RegisterModule(new Zaldaren.Analytics.MinimalAnalyticsModule());
        // The error reports' client, as 024's minimal start-up module makes it: kept in the logs
        // folder and sent in the background. (The 360 facade's connection handler takes it.)
        containerBuilder.RegisterType<Zaldaren.ErrorReporting.ErrorReportSerializer>().As<Zaldaren.ErrorReporting.IErrorReportSerializer>().SingleInstance();
        // The local client writes reports into the logs directory given to this factory. The
        // tracking decorator wraps it, and as a single instance every consumer shares the same
        // client.
        containerBuilder.Register(context => new Zaldaren.ErrorReporting.ErrorReportingClientTaskTrackingDecorator(
                new Zaldaren.ErrorReporting.LocalErrorReportingClient(logsDirectory, context.Resolve<Zaldaren.ErrorReporting.IErrorReportSerializer>(), false)))
            .As<Zaldaren.Model.IErrorReportingClient>()
            .SingleInstance();
        // With Autofac, a later registration of the same service becomes its default. So modules
        // further down this list win over earlier ones for any service they both register.
        containerBuilder.RegisterModule<Zaldaren.Text.Forms.Module>();
        containerBuilder.RegisterModule<Zaldaren.Windows.Forms.Module>();
        containerBuilder.RegisterModule<Zaldaren.Wpf.WinFormsInteropModule>();
        containerBuilder.RegisterModule<Zaldaren.Wpf.ViewsModule>();
        containerBuilder.RegisterModule<Zaldaren.ThreeSixty.Facade.Module>();
        containerBuilder.RegisterModule<Zaldaren.ContentLibrary.ViewModel.Module>();
        containerBuilder.RegisterModule<Zaldaren.Licensing.Module>();
        containerBuilder.RegisterModule<Zaldaren.Design.Module>();
        containerBuilder.RegisterModule<Zaldaren.Globalization.Module>();
        containerBuilder.RegisterModule<StoryModule>();
        containerBuilder.RegisterModule<ElbeLia.Module>();
        containerBuilder.RegisterModule<ElbeLia.Triggers.Module>();
        containerBuilder.RegisterModule<ElbeLia.AssetLibrary.Module>();
        containerBuilder.RegisterModule<Zaldaren.ClosedCaptionsEditor.Module>();
        containerBuilder.RegisterModule<ElbeLia.AI.Module>();
        // All consumers share one avatar token provider.
        containerBuilder.RegisterType<ElbeLia.Ai.Avatars.AiAvatarTokenProvider>()
            .As<ElbeLia.Ai.Avatars.IAiAvatarTokenProvider>()
            .SingleInstance();
        // Taking and clearing the slot in one step means the extra registration runs at most once.
        // A second container build without a new RegisterAdditionalComponents call adds nothing.
        Action<ContainerBuilder>? registration = Interlocked.Exchange(ref additionalComponentRegistration, null);
        registration?.Invoke(containerBuilder);
    }

    private Stream? GetSplashBackgroundImageStream()
    {
        // GetManifestResourceStream returns null when no resource has this name. In that case no
        // splash background stream is provided.
        return typeof(ElbeLia.Shared.Properties.Resources).Assembly.GetManifestResourceStream("ElbeLia.Shared.Resources.Stock.Images.SplashX64.png");
    }
}
