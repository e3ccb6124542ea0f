/*
 * Autofac module that composes the full WPF layer. It brings in the WinForms interop and minimal
 * modules, then registers the error reporting, exception handling, initialisation,
 * connection-message and dispatcher services. Each is a singleton exposed under its interfaces.
 */
using System.Reflection;
using System.Windows.Threading;
using Autofac;
using Zaldaren.Doubles.Windows.Threading;

namespace Zaldaren.Wpf;

public sealed class Module
	: Autofac.Module
{
	protected override void Load(ContainerBuilder builder)
	{
		base.Load(builder);

		builder
			.RegisterModule<WinFormsInteropModule>();
		builder
			.RegisterModule<MinimalModule>();
		builder
			.RegisterType<WpfLinkMessageBox>()
			.As<IWpfLinkMessageBox>()
			.SingleInstance();
		builder
			.RegisterType<ApplicationInitializer>()
			.AsImplementedInterfaces()
			.SingleInstance();
		builder
			.RegisterType<ApplicationExceptions>()
			.AsImplementedInterfaces()
			.SingleInstance();
		builder
			.RegisterType<ErrorReportAbortDialog>()
			.AsImplementedInterfaces()
			.SingleInstance();
		builder
			.RegisterType<DesktopServiceConnectionMessageHandler>()
			.AsImplementedInterfaces()
			.SingleInstance();
		builder
			.RegisterType<ErrorReportDialogFactory>()
			.AsImplementedInterfaces()
			.SingleInstance();
		// Dispatcher.CurrentDispatcher is read when Load runs, so the wrapper is bound to the
		// dispatcher of the thread that builds the container.
		builder
			.RegisterType<DispatcherWrapper>()
			.AsImplementedInterfaces()
			.WithParameter(
				new TypedParameter(typeof(Dispatcher), Dispatcher.CurrentDispatcher))
			.SingleInstance();
	}
}
