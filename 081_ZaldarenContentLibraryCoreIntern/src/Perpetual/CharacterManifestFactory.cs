namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Zaldaren.ThreeSixty.Model;

	/// <summary>
	/// Lists the given characters whose package is installed.
	/// </summary>
	internal sealed class CharacterManifestFactory : ICharacterManifestFactory
	{
		public ICharacterManifest Create(IEnumerable<Tuple<string, CharacterType>> characters, IInstalledCharacters installedCharacters)
		{
			var installedPaths = new HashSet<string>(installedCharacters.IllustratedCharacterFilePaths.Concat(installedCharacters.PhotographicCharacterFilePaths), StringComparer.OrdinalIgnoreCase);

			return new CharacterManifest(characters
				.Select(character => (ICharacterMeta)new CharacterMeta(character.Item1, character.Item2))
				.Where(meta => installedPaths.Contains(installedCharacters.GetPackageFilePath(meta)))
				.ToList());
		}
	}
}
