namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System.Collections.Generic;
	using System.Linq;

	using Zaldaren.ThreeSixty.Model;

	/// <summary>
	/// The installed characters as a manifest; installed characters have no filters and no
	/// localizations.
	/// </summary>
	internal sealed class CharacterManifest : ICharacterManifest
	{
		public IEnumerable<ICharacterMeta> Metas { get; }

		public ILocalization Localization { get; } = new EmptyLocalization();

		public IEnumerable<IFilter> CharacterFilters => Enumerable.Empty<IFilter>();

		public IEnumerable<IFilter> PoseFilters => Enumerable.Empty<IFilter>();

		public CharacterManifest(IEnumerable<ICharacterMeta> metas)
		{
			Metas = metas;
		}
	}
}
