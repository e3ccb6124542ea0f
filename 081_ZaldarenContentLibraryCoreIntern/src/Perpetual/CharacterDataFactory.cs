namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using Zaldaren.Doubles.IO;
	using Zaldaren.ThreeSixty.Model;

	internal sealed class CharacterDataFactory : ICharacterDataFactory
	{
		private readonly IFileSystem fileSystem;
		private readonly IInstalledCharacters installedCharacters;

		public CharacterDataFactory(IFileSystem fileSystem, IInstalledCharacters installedCharacters)
		{
			this.fileSystem = fileSystem;
			this.installedCharacters = installedCharacters;
		}

		public ICharacterData Create(ICharacterMeta characterMeta)
		{
			return new CharacterData(fileSystem, installedCharacters.GetPackageFilePath(characterMeta));
		}
	}
}
