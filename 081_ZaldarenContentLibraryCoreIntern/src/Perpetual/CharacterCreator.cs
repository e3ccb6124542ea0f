namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System;
	using System.Collections.Concurrent;

	using Zaldaren.ThreeSixty.Model;

	/// <summary>
	/// Creates each installed character once; photographic images are read through the
	/// photographic image cryptor over the given cryptor factory.
	/// </summary>
	internal sealed class CharacterCreator : ICharacterCreator
	{
		private readonly ConcurrentDictionary<string, ICharacter> characters = new ConcurrentDictionary<string, ICharacter>(StringComparer.OrdinalIgnoreCase);
		private readonly ICharacterDataFactory characterDataFactory;
		private readonly ICryptorFactory cryptorFactory;

		public CharacterCreator(ICharacterDataFactory characterDataFactory, ICryptorFactory cryptorFactory)
		{
			this.characterDataFactory = characterDataFactory;
			this.cryptorFactory = cryptorFactory;
		}

		public ICharacter Create(ICharacterMeta characterMeta)
		{
			return characters.GetOrAdd(characterMeta.Id, _ =>
			{
				switch (characterMeta.CharacterType)
				{
					case CharacterType.Illustrated:
						return new IllustratedCharacter(characterMeta, characterDataFactory.Create(characterMeta), new IllustratedCharacterMetadataParser(new IllustratedCharacterPartDeserializer()), cryptorFactory);

					case CharacterType.Photographic:
						return new Internal.PhotographicCharacter(characterMeta, characterDataFactory.Create(characterMeta), new PhotographicCharacterMetadataParser(new PhotographicCharacterPoseDeserializer()), cryptorFactory,
							new Subscription.PhotographicCharacterCryptorFactory(cryptorFactory));
				}

				throw new ArgumentOutOfRangeException();
			});
		}
	}
}
