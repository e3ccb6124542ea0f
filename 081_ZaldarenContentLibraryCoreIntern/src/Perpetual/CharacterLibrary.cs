namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System.Collections.Generic;

	using Zaldaren.ThreeSixty.Model;

	/// <summary>
	/// The installed characters, with the filters of their manifest.
	/// </summary>
	internal sealed class CharacterLibrary : ContentLibraryPackageLibrary<ICharacterMeta>, ICharacterLibrary
	{
		private readonly ICharacterManifestDataProvider characterManifestDataProvider;

		public override IEnumerable<IFilter> Filters => characterManifestDataProvider.CharacterFilters;

		public IEnumerable<IFilter> PoseFilters => characterManifestDataProvider.PoseFilters;

		public CharacterLibrary(ICharacterManifestDataProvider characterManifestDataProvider)
			: base(characterManifestDataProvider)
		{
			this.characterManifestDataProvider = characterManifestDataProvider;
		}
	}
}
