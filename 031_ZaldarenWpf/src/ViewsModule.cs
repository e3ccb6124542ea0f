using System.Windows.Threading;
using Autofac;
using Zaldaren.Doubles.Windows.Threading;

namespace Zaldaren.Wpf;

/// <summary>
/// The WPF views' services for a program whose windows are Windows Forms (the authoring program,
/// the closed captions editor): the dialog factory, loading animation, clipboard and application
/// of <see cref="MinimalModule"/>, and the link message box with the dispatcher it shows on.
/// </summary>
public sealed class ViewsModule : Autofac.Module
{
	protected override void Load(ContainerBuilder builder)
	{
		base.Load(builder);

		builder
			.RegisterModule<MinimalModule>();
		// The progress windows a long task on the UI thread shows (JoinableTaskFactoryExtensions): one per task.
		builder
			.RegisterType<View.IndeterminateProgress>()
			.As<View.IIndeterminateProgress>()
			.ExternallyOwned();
		builder
			.RegisterType<View.DeterminateProgress>()
			.As<View.IDeterminateProgress>()
			.ExternallyOwned();
		builder
			.RegisterType<WpfLinkMessageBox>()
			.As<IWpfLinkMessageBox>()
			.SingleInstance();
		// Binds to the dispatcher of the thread that runs Load, so the container has to be built
		// on the UI thread.
		builder
			.RegisterType<DispatcherWrapper>()
			.AsImplementedInterfaces()
			.WithParameter(
				new TypedParameter(typeof(Dispatcher), Dispatcher.CurrentDispatcher))
			.SingleInstance();
	}
}
