namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Threading.Tasks;

	using Zaldaren.ThreeSixty.Model;

	/// <summary>
	/// Reads the character manifest from the installed character packages; it is never saved.
	/// </summary>
	internal sealed class CharacterManifestPersistence : ITypePersistence<ICharacterManifest>
	{
		private readonly IInstalledCharacters installedCharacters;
		private readonly ICharacterManifestFactory characterManifestFactory;

		public event EventHandler Saved
		{
			add { }
			remove { }
		}

		public bool Exists => true;

		public CharacterManifestPersistence(IInstalledCharacters installedCharacters, ICharacterManifestFactory characterManifestFactory)
		{
			this.installedCharacters = installedCharacters;
			this.characterManifestFactory = characterManifestFactory;
		}

		public ICharacterManifest Load()
		{
			var characters = installedCharacters.IllustratedCharacterFilePaths.Select(path => Tuple.Create(Path.GetFileNameWithoutExtension(path), CharacterType.Illustrated))
				.Concat(installedCharacters.PhotographicCharacterFilePaths.Select(path => Tuple.Create(Path.GetFileNameWithoutExtension(path), CharacterType.Photographic)));

			return characterManifestFactory.Create(characters, installedCharacters);
		}

		public Task<ICharacterManifest> LoadAsync() => Task.FromResult(Load());

		public Task<ICharacterManifest> TryLoadAsync() => Task.FromResult(Load());

		public Task SaveAsync(string serialized) => throw new NotSupportedException();

		public Task PersistAsync(ICharacterManifest value) => throw new NotSupportedException();
	}
}
