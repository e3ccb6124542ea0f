/*
 * Autofac module registering the services used by the review publishing UI. Product information
 * and the project resource cache come from existing global instances and are externally owned, so
 * this container never disposes them. Form controls get a new instance per resolve, while
 * factories and dialog services are single instances. Target contexts are also keyed by
 * ConnectionStatus, so a caller can pick the context that matches the current connection.
 */
using Zaldaren.Caching;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;
using Autofac;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

internal sealed class ThreeSixtyModule : Autofac.Module
{
	protected override void Load(ContainerBuilder builder)
	{
		builder.Register<IProductInformation>(_ => Zaldaren.Instances.ProductInformation).SingleInstance().ExternallyOwned();
		// The cache is resolved from the global container on first request, so that container must
		// already be built by then.
		builder.Register(_ => ContainerFactoryBase.Container.Resolve<IProjectResourceCache>()).SingleInstance().ExternallyOwned();
		
		// general
		builder.RegisterType<RadioButton>().AsImplementedInterfaces();
		builder.RegisterType<CheckBox>().AsImplementedInterfaces();
		builder.RegisterType<RadioButtonFolderSelector>().AsImplementedInterfaces();
		builder.RegisterType<ComboBox>().AsImplementedInterfaces();
		builder.RegisterType<RadioButtonTextBox>().AsImplementedInterfaces();
		builder.RegisterType<ComboBoxItemFactory>().AsImplementedInterfaces().SingleInstance();
		builder.RegisterType<ImageContainerFactory>().AsImplementedInterfaces().SingleInstance();

		// review project dialog
		builder.RegisterType<ConnectionStatusButton>().AsImplementedInterfaces().SingleInstance();
		builder.RegisterType<ExistingReviewItems>().AsImplementedInterfaces().SingleInstance();
		builder.RegisterType<MessageBoxWrapper>().AsImplementedInterfaces().SingleInstance();
		builder.RegisterType<NewReviewItem>().AsImplementedInterfaces().SingleInstance();
		builder.RegisterType<LocalReviewItem>().AsImplementedInterfaces().SingleInstance();
		// OnlineTargetContext is registered again below under the Connected key. The two are
		// separate registrations, so each keeps its own single instance.
		builder.RegisterType<OnlineTargetContext>().AsImplementedInterfaces().SingleInstance();

		builder.RegisterType<Zaldaren.Doubles.IO.ZipFileWrapper>().AsImplementedInterfaces().SingleInstance();

		RegisterTargetContextMap(builder);

        // This registration is not a single instance, so every request resolves the factory again
        // and returns its current MetaRenderer.
        builder.Register(container => container.Resolve<IReviewItemFactory>().MetaRenderer);
	}

	private static void RegisterTargetContextMap(ContainerBuilder builder)
	{
		builder.RegisterType<DisconnectedTargetContext>().SingleInstance().Keyed<ITargetContext>(ConnectionStatus.Disconnected);
		builder.RegisterType<UnavailableTargetContext>().SingleInstance().Keyed<ITargetContext>(ConnectionStatus.Unavailable);
		builder.RegisterType<OnlineTargetContext>().SingleInstance().Keyed<ITargetContext>(ConnectionStatus.Connected);
	}
}
