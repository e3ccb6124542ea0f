namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System;
	using System.Collections.Generic;

	using Zaldaren.ThreeSixty.Model;

	/// <summary>
	/// An installed character: its id names both the character and its package.
	/// </summary>
	internal sealed class CharacterMeta : PackageMeta, ICharacterMeta
	{
		public CharacterType CharacterType { get; }

		/// <summary>
		/// Installed characters carry no downloadable thumbnails.
		/// </summary>
		public IDictionary<CropType, IApiAsset> Thumbnails => throw new NotSupportedException();

		public CharacterMeta(string id, CharacterType characterType)
			: base(id, id, new Package(id))
		{
			CharacterType = characterType;
		}

		public bool Equals(ICharacterMeta other) => Equals((IPackageMeta)other);
	}
}
