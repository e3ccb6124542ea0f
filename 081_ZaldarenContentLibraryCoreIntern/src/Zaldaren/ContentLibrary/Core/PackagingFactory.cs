/*
 * Builds a character factory by hand, outside the Autofac module, from concrete components that
 * share one InstalledCharacters and the configured file system. The manifest provider is
 * initialized before the character library is made from it. Localization uses only the current
 * thread's UI culture. A second method wraps the same cryptor factory for photographic characters.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.ContentLibrary.Core.Internal.Perpetual;
using Zaldaren.ThreeSixty.Model;
using CharacterMap = Zaldaren.ContentLibrary.Core.Internal.Perpetual.CharacterMap;
using Factory = Zaldaren.Characters.Rendering.Factory;

namespace Zaldaren.ContentLibrary.Core
{
	public sealed class PackagingFactory
	{
		private readonly ICryptorFactory cryptorFactory;

		public PackagingFactory( ICryptorFactory cryptorFactory )
		{
			this.cryptorFactory = cryptorFactory;
		}

		public ICharacterFactory CreateCharacterFactory()
		{
			var installedCharacters = new Internal.InstalledCharacters( Configuration.Instances.FileSystem );
			var characterDataFactory = new CharacterDataFactory( Configuration.Instances.FileSystem, installedCharacters );
			var manifestPersistence = new CharacterManifestPersistence( installedCharacters, new CharacterManifestFactory() );
			var characterCreator = new CharacterCreator( characterDataFactory, cryptorFactory );
			var characterManifestDataProvider = new Internal.CharacterManifestDataProvider( manifestPersistence );
			// Initialized here, before CharacterLibrary receives the provider, because this path
			// uses no container OnActivated hook.
			characterManifestDataProvider.Initialize();
			var characterLibrary = new CharacterLibrary( characterManifestDataProvider );

			// Both localizers get the current UI culture, both as their own culture and as the
			// only entry in their culture list.
			var cultures = new List< CultureInfo > { Thread.CurrentThread.CurrentUICulture };

			var localizers = new List< ILocalizer >
			{
				new Localizer( Thread.CurrentThread.CurrentUICulture, cultures ),
				new CharacterNameLocalizer( Thread.CurrentThread.CurrentUICulture, cultures )
			};

			var consolidatedLocalizer = new ConsolidatedLocalizer( localizers );

			// The two lambdas build the illustrated and photographic factories from a localizer
			// supplied later. CharacterMap here is the Perpetual variant, while the pose map is
			// explicitly the Subscription one.
			return new Internal.CharacterFactory( characterLibrary,
				loc => new IllustratedCharacterFactory( characterLibrary, loc ),
				loc => new PhotographicCharacterFactory( characterLibrary, characterCreator, new Internal.Subscription.PhotographicCharacterPoseMap(), loc ),
				Factory.CreateIllustratedCharacterRenderer( characterLibrary, characterCreator ),
				new PhotographicCharacterRenderer( characterLibrary, characterCreator ),
				new CharacterMetaRenderer( Configuration.Instances.FileSystem,
										   installedCharacters,
										   new IO.ZipStreamContainerFactory() ),
				new CharacterConfigurationFactory(), new CharacterMap(), consolidatedLocalizer
			);
		}

		/// <summary>
		/// Wraps the injected cryptor factory in the Subscription photographic variant; each call
		/// returns a new wrapper.
		/// </summary>
		public ICryptorFactory CreatePhotographicCharacterCryptorFactory() => new Internal.Subscription.PhotographicCharacterCryptorFactory( cryptorFactory );
	}
}
