/*
 * Wraps a ShapeDragDropPropertiesModel as IDragDropProperties. Each property reads and writes its
 * model field directly, with no checks. Save captures the object as a history state through
 * HistoryState.FromISerializable. Restore feeds that state's SerializationInfo back through the
 * base SetObjectData. LegacySetObjectData reads the older key-based format, passing a default for
 * each key.
 */
namespace Zaldaren.Design.DataModel.Shapes
{
	using System;

	using Zaldaren.Bridgewater.Player.Objects.StageObjects;
	using Zaldaren.DataModel.Design.Shapes;
	using Zaldaren.DataModel.Enums;
	using Zaldaren.DataModel.SimpleTypes;
	using Zaldaren.Runtime.Serialization;
	using Zaldaren.Model;
	using Zaldaren.DataModel;
	using Zaldaren.History;
	using System.Runtime.Serialization;

	/// <inheritdoc/>
	[Serializable]
	public sealed class DragDropProperties : ModelItem<ShapeDragDropPropertiesModel>, IDragDropProperties
	{
		/// <inheritdoc/>
		public bool Snap
		{
			get { return Model.Snap; }
			set { Model.Snap = value; }
		}

		/// <inheritdoc/>
		public DragDropSnapLocation SnapLocation
		{
			get { return Model.SnapLocation; }
			set { Model.SnapLocation = value; }
		}

		/// <inheritdoc/>
		public int SnapX
		{
			get { return Model.SnapX; }
			set { Model.SnapX = value; }
		}

		/// <inheritdoc/>
		public int SnapY
		{
			get { return Model.SnapY; }
			set { Model.SnapY = value; }
		}

		/// <inheritdoc/>
		public int Margin
		{
			get { return Model.Margin; }
			set { Model.Margin = value; }
		}

		/// <inheritdoc/>
		public bool DragReturn
		{
			get { return Model.DragReturn; }
			set { Model.DragReturn = value; }
		}

		/// <inheritdoc/>
		public DragDropAlign Align
		{
			get { return Model.Align; }
			set { Model.Align = value; }
		}

		/// <inheritdoc/>
		public DragDropProperties() : base(new ShapeDragDropPropertiesModel())
		{

		}

		/// <summary>
		/// Creates an instance of a <see cref="DragDropProperties"/>
		/// </summary>
		/// <param name="model"></param>
		public DragDropProperties
		(
			ShapeDragDropPropertiesModel model
		) : base(model)
		{
		}

		/// <inheritdoc/>
		public DragDropProperties(
		SerializationInfo info,
		StreamingContext context)
		: base(info, context)
		{
		}

		/// <inheritdoc/>
		public IHistoryState Save()
		{
			// The returned state is what Restore later expects: Restore reads its Info back into
			// this object.
			return HistoryState.FromISerializable(this, true, false);
		}

		/// <inheritdoc/>
		public void Restore(IHistoryState state)
		{
			// The history state travels as the context's additional object, with the context state
			// set to Other.
			var context
				= new StreamingContext(StreamingContextStates.Other, state);

			// The base SetObjectData is called, not an override in this class, so the restore goes
			// through the inherited deserialization path.
			base.SetObjectData(state.Info, context);
		}

		/// <inheritdoc/>
		protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base legacy data is read first, and then each drag-and-drop field is filled from its
			// key.
			base.LegacySetObjectData(info, context);

			// Snap falls back to true, while DragReturn below falls back to false.
			Model.Snap
				= info.GetBoolean(SerializationConstants.Snap, true);

			Model.SnapLocation
				= info.TryGetValue(SerializationConstants.SnapLocation, DragDropSnapLocation.Center);

			// SnapX, SnapY and Margin are stored as 16-bit values and widened into the int model
			// fields.
			Model.SnapX
				= info.GetInt16(SerializationConstants.SnapX, 0);

			Model.SnapY
				= info.GetInt16(SerializationConstants.SnapY, 0);

			// Margin falls back to -1 rather than 0, unlike SnapX and SnapY.
			Model.Margin
				= info.GetInt16(SerializationConstants.Margin, -1);

			Model.DragReturn
				= info.GetBoolean(SerializationConstants.DragReturn, false);

			// The stored value is read as eObjectAlign and converted to DragDropAlign.
			Model.Align
				= (DragDropAlign)info.GetValue(SerializationConstants.Align, eObjectAlign.None);
		}

		/// <summary>
		/// Internal constants
		/// </summary>
		private static class SerializationConstants
		{
			/// <summary>
			/// Key names looked up by LegacySetObjectData. Changing any text here stops the
			/// matching field being read from older data.
			/// </summary>
			public const string Snap
				= "snap";

			public const string SnapLocation
				= "snapLocation";

			public const string SnapX
				= "snapX";

			public const string SnapY
				= "snapY";

			public const string Margin
				= "margin";

			public const string DragReturn
				= "dragreturn";

			public const string Align
				= "align";
		}
	}
}
