/*
 * Registers the content library's services with Autofac. Most components are single instances
 * exposed under all the interfaces they implement. Those marked WithLocalAppDataPersistence get
 * their IPersistence dependency bound to the LocalAppData key, and the template library is
 * initialized as soon as the container creates it.
 */
using Zaldaren.Characters.Rendering;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.ContentLibrary.Core.Internal.Subscription;
using Zaldaren.Ioc;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using Autofac.Builder;
using IPersistence = Zaldaren.ThreeSixty.Model.IPersistence;
using CharacterMap = Zaldaren.ContentLibrary.Core.Internal.Subscription.CharacterMap;

namespace Zaldaren.ContentLibrary.Core
{
	public sealed class Module : Autofac.Module
	{
		/// <summary>
		///     Override to add registrations to the container.
		/// </summary>
		/// <remarks>
		///     Note that the ContainerBuilder parameter is unique to this module.
		/// </remarks>
		protected override void Load( ContainerBuilder builder )
		{
			base.Load( builder );

			// Required for PhotographicCharacterRenderer
			builder.RegisterModule( new Zaldaren.Characters.Rendering.Module() );

			// CharacterMap here is the Subscription variant, chosen by the using alias above.
			builder.RegisterType< CharacterMap >().AsImplementedInterfaces().SingleInstance();
			builder.RegisterType< InstalledCharacters >().AsImplementedInterfaces().SingleInstance();
			// Exposed only as ILegacyCharacters, not under every interface it implements like its
			// neighbours.
			builder.RegisterType< LegacyCharacters >().As< ILegacyCharacters >().SingleInstance();

			// Character LOCATIONAL data
			builder.RegisterType< CharacterDataFactory >().AsImplementedInterfaces().WithLocalAppDataPersistence().SingleInstance();

			// Character SHARED services
			builder.RegisterType< PhotographicCharacterCryptorFactory >().AsSelf();

			// Mutable services
			builder.RegisterType< CharacterCreator >().AsImplementedInterfaces().SingleInstance();
			// One shared provider, so every consumer resolving its interfaces sees the same loaded
			// manifest.
			builder.RegisterType< CharacterManifestDataProvider >().AsImplementedInterfaces().SingleInstance();
			builder.RegisterType< CharacterLibrary >().AsImplementedInterfaces().SingleInstance();
			// Renderers and factories that need on-disk storage take the LocalAppData persistence
			// through the extension below.
			builder.RegisterType< CharacterMetaRenderer >().AsImplementedInterfaces().WithLocalAppDataPersistence().SingleInstance();
			builder.RegisterType< CharacterConfigurationFactory >().AsImplementedInterfaces().SingleInstance();
			builder.RegisterType< PhotographicCharacterPoseMap >().AsImplementedInterfaces().SingleInstance();

			// Template
			builder.RegisterType< TemplateManifestDataProvider >().AsImplementedInterfaces().SingleInstance();
			// OnActivated runs Initialize on the one shared instance right after the container
			// builds it, so every resolver receives an already initialized library.
			builder.RegisterType< TemplateLibrary >().As< ITemplateLibrary >().SingleInstance().OnActivated( args => args.Instance.Initialize() );
			builder.RegisterType< TemplateFileFactory >().AsImplementedInterfaces().WithLocalAppDataPersistence().SingleInstance();

			// Slide meta
			builder.RegisterType< SlideMetaRenderer >().AsImplementedInterfaces().WithLocalAppDataPersistence().SingleInstance();

			// Review item
			builder.RegisterType< ManifestDataProvider< IManifest< IReviewItemMeta >, IReviewItemMeta > >().AsImplementedInterfaces().SingleInstance();

			// Product Manifests
			builder.RegisterType< PackageManifestDataProvider< IProductMeta > >().AsImplementedInterfaces().SingleInstance();

			// Themes
			builder.RegisterType< CompatibleTemplateLibrary >().As< ICompatibleTemplateLibrary >();

			// Shared
			builder.RegisterType< ConsolidatedLocalizer >().AsImplementedInterfaces();
			// Like the registrations around it, this one has no SingleInstance, so Autofac's
			// default applies and each resolution creates a new instance.
			builder.RegisterType< CharacterFactory >().AsImplementedInterfaces();
			builder.RegisterType< IllustratedCharacterFactory >().AsImplementedInterfaces();
			builder.RegisterType< PhotographicCharacterFactory >().AsImplementedInterfaces();
		}
	}

	internal static class Extensions
	{
		/// <summary>
		/// Passes IPersistence with the LocalAppData key to WithKeyedParameter. Types registered
		/// with this extension therefore receive the persistence keyed for local application data
		/// rather than another location.
		/// </summary>
		public static IRegistrationBuilder< T, ConcreteReflectionActivatorData, SingleRegistrationStyle > WithLocalAppDataPersistence< T >( this IRegistrationBuilder< T, ConcreteReflectionActivatorData, SingleRegistrationStyle > builder ) =>
			builder.WithKeyedParameter( typeof( IPersistence ), LocationKeys.LocalAppData );
	}
}
