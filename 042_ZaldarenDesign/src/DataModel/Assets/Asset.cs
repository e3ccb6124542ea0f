/*
 * Wraps an AssetModel as a serializable asset, creating an empty model when none is supplied.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Media;

namespace Zaldaren.Design.DataModel.Assets
{
	[Serializable]
	public sealed class Asset : Asset<AssetModel>
	{
		public Asset() : base(new AssetModel())
		{
		}

		public Asset(AssetModel model) : base(model)
		{
		}

		private Asset(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
