/*
 * Registers this assembly's components with Autofac. Most are single-instance and exposed through
 * all the interfaces they implement. Components registered through RegisterAutoActivatingSingleton
 * pass a callback that copies the activated instance into a static Instances member. Three static
 * observables, from CommandBase, MetroForm and DialogLifecycle, are exposed as IObservable
 * registrations. A build callback hooks WPF dialog lifecycles after the container is built.
 */
namespace Zaldaren.Windows.Forms;

using System;
using System.Reactive;
using System.Reactive.Concurrency;

using Autofac;
using Autofac.Builder;
using Autofac.Core;

using Analytics;

using Dialogs;

using Ioc;

using Runtime;

using Windows.Forms.Commands;
using Windows.Forms.EmbeddedBrowser;
using Windows.Forms.ErrorReporting;
using Windows.Forms.Forms;
using Windows.Forms.Metro;

/// <summary>
///     The container registrations for the Zaldaren.Windows.Forms assembly.
/// </summary>
/// <seealso cref="Autofac.Module" />
public sealed class Module : Autofac.Module
{
    /// <summary>
    ///     Override to add registrations to the container.
    /// </summary>
    /// <param name="builder">
    ///     The builder through which components can be registered.
    /// </param>
    /// <remarks>
    ///     <para>
    ///         Note that the ContainerBuilder parameter is unique to this module.
    ///     </para>
    /// </remarks>
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<MessageBoxExService>().As<IMessageBoxExService>().SingleInstance();
        // The callback stores the activated instance in Instances.MessageBox, so code that reads
        // that member gets the instance the container created.
        builder
            .RegisterAutoActivatingSingleton<MessageBoxWrapper>(args => Instances.MessageBox = args!.Instance);

        builder
            .RegisterType<LinkMessageBoxWrapper>()
            .SingleInstance()
            .AsImplementedInterfaces();

        // PreserveExistingDefaults keeps any earlier registration for the same services as the
        // default. This one is still registered, and its callback still sets Instances.UICommands.
        builder
            .RegisterAutoActivatingSingleton<UICommands>(args => Instances.UICommands = args!.Instance)
            .PreserveExistingDefaults();

        builder.RegisterAutoActivatingSingleton<UserInterfaceCommandsWrapper>(args =>
            Instances.UserInterfaceCommands = args!.Instance);
        builder.RegisterAutoActivatingSingleton<ProjectFileMessageBox>(args => Instances.ProjectFileMessageBox = args!.Instance);
        builder.RegisterAutoActivatingSingleton<UpgradeMessageBox>(args => Instances.UpgradeMessageBox = args!.Instance);

        builder.RegisterType<ConsoleWrapper>()
            .SingleInstance()
            .AsImplementedInterfaces();

        builder.RegisterType<global::Zaldaren.Doubles.Windows.Forms.ApplicationWrapper>()
            .SingleInstance()
            .AsImplementedInterfaces();

        builder.RegisterType<global::Zaldaren.Doubles.Windows.Forms.ClipboardWrapper>()
            .SingleInstance()
            .AsImplementedInterfaces();

        builder.RegisterType<ErrorReportAbortDialog>()
            .SingleInstance()
            .AsImplementedInterfaces();

        builder.RegisterType<ErrorReportDialogFactory>()
            .SingleInstance()
            .AsImplementedInterfaces();

        builder.RegisterType<DesktopServiceConnectionMessageHandler>()
            .SingleInstance()
            .AsImplementedInterfaces();

        builder.RegisterType<ComboBoxItemFactory>()
            .SingleInstance()
            .AsImplementedInterfaces();

        builder.RegisterType<MainFormWrapper>()
            .SingleInstance()
            .AsImplementedInterfaces();

        builder.RegisterType<WaitCursorWrapper>()
            .SingleInstance()
            .AsImplementedInterfaces();

        builder.RegisterType<UnZipToTemporaryDirectoryOperation>()
            .SingleInstance()
            .AsImplementedInterfaces();

        // AutoActivate makes Autofac create the handler when the container is built, not when
        // something first resolves it.
        builder.RegisterType<OutOfMemoryExceptionHandler>()
            .SingleInstance()
            .AsImplementedInterfaces()
            .AutoActivate();

        // No lifetime is given, so each resolve runs the lambda and returns whatever the static
        // property yields at that moment.
        builder.Register(static _ => CommandBase.WhenActiveCommandCountChanged)
            .As<IObservable<ActiveCommandCount>>();

        builder.Register(static _ => MetroForm.WhenActiveDialogCountChanged)
            .As<IObservable<ActiveDialogCount>>();

        builder.Register(static _ => DialogLifecycle.WhenDialogLifecycleChanged)
            .As<IObservable<DialogLifecycleNotification>>();

        // It is registered only as its concrete type, and AutoActivate makes the container create
        // it even though nothing resolves it.
        builder.RegisterType<DialogAnalyticsTracker>()
            .SingleInstance()
            .AutoActivate();

        // This runs once after the container is built, and the lambda ignores the container it
        // receives.
        builder.RegisterBuildCallback(static _ => WpfDialogLifecycleHook.Register());

        builder.RegisterAutoActivatingSingleton<AboutView>(activatedEventArgs =>
            Instances.AboutView = activatedEventArgs.Instance);
        builder.RegisterAutoActivatingSingleton<EulaView>(activatedEventArgs =>
            Instances.EulaView = activatedEventArgs.Instance);

        // ExternallyOwned stops Autofac from disposing browsers, so whoever resolves one must
        // dispose it. Each resolve creates a new instance.
        builder.RegisterType<ChromiumWebBrowser>()
            .AsImplementedInterfaces()
            .ExternallyOwned();

        // AutoActivate reads DispatcherScheduler.Current during container build, which binds the
        // scheduler to the dispatcher of the building thread. ExternallyOwned keeps Autofac from
        // disposing it.
        builder.Register(static _ => DispatcherScheduler.Current)
            .SingleInstance()
            .AsImplementedInterfaces()
            .AutoActivate()
            .ExternallyOwned();
    }
}
