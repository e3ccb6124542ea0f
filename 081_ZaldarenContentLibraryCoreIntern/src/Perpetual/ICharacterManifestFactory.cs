/*
 * Declares how a character manifest is built from name-and-type pairs together with the set of
 * installed characters.
 */
namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System;
	using System.Collections.Generic;

	using Zaldaren.ThreeSixty.Model;

	internal interface ICharacterManifestFactory
	{
		ICharacterManifest Create(IEnumerable<Tuple<string, CharacterType>> characters, IInstalledCharacters installedCharacters);
	}
}
