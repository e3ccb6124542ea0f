/*
 * Wraps a meta item as pose metadata. The pose id is the item's full path, read on each access,
 * and each call returns a new empty filter list.
 */
namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System.Collections.Generic;

	using Zaldaren.ThreeSixty.Model;

	internal sealed class PhotographicCharacterPoseMeta : IPhotographicCharacterPoseMeta
	{
		private readonly PhotographicCharacterMetaItem metaItem;
		public string Id { get { return this.metaItem.FullPath; } }

		public IEnumerable<IFilterValueReference> Filters { get { return new List<IFilterValueReference>();} }

		public PhotographicCharacterPoseMeta(PhotographicCharacterMetaItem metaItem)
		{
			this.metaItem = metaItem;
		}
	}
}
