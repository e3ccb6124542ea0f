using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.Storyline.Timeline;
using Zaldaren.Design;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;
using Zaldaren.Timeline.IO;

namespace ElbeLia.DataModel.Timeline
{
	/// <summary>
	/// Stores the rectangle shown by a zoom/pan slide, where an empty rectangle in the model means
	/// the whole project output. The Bounds getter substitutes the output size for an empty model,
	/// and the setter writes only when the value differs. Resize asks the slide's resize calculator
	/// for new bounds unless the bounds are still unset. Two save/restore pairs exist: history
	/// snapshots serialize the whole object, while the IResizeable pair keeps only the rectangle.
	/// </summary>
	[Serializable]
	public sealed class ZoomPanBounds: 
		ModelItem<ZoomPanBoundsModel>,
		IZoomPanBounds
	{
		public ZoomPanBounds(IStorylineZoomPanSlideBase slide, ZoomPanBoundsModel model)
			: base(model)
		{
			// The slide supplies the output size and the resize calculator; the deserialization
			// constructor leaves it null until Slide is assigned.
			Slide = slide;
		}

		private ZoomPanBounds(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

		#region IZoomPanBounds Implementation

		public IStorylineZoomPanSlideBase Slide { get; set; }


		public RectangleF Bounds
		{
			get => GetBoundsCore();
			set
			{
				// Compares against the getter's result, so with an empty model and a 1280x720
				// output, assigning (0,0,1280,720) writes nothing and the model stays empty.
				if (Bounds != value)
				{
					SetBoundsCore(value);
				}
			}
		}

		public Guid Guid
		{
			get => Model.Guid;
			private set => Model.Guid = value;
		}
		#endregion // IZoomPanBounds Implementation

		private RectangleF GetBoundsCore()
		{
			// An empty model rectangle means full output: with a 1280x720 output this returns
			// (0,0,1280,720).
			if (Model.Bounds.Value.IsEmpty)
			{
				return new RectangleF(0, 0, Slide.Project.OutputSize.Width, Slide.Project.OutputSize.Height);
			}
			return Model.Bounds;
		}

		private void SetBoundsCore(RectangleF value)
		{
			Model.Bounds.Value = value;
		}

		public void Resize(Size oldSize, Size newSize)
		{
			// Unset bounds stay empty, so they keep following the output size instead of being
			// scaled.
			if (Model.Bounds.IsEmpty) return;
			Bounds = Slide.ResizeCalculator.CalculateBounds(Bounds, false);
		}

		#region SerializationConstants
		private static class SerializationConstants
		{
			internal const string Bounds = "bounds";
			internal const string Guid = "guid";
		}
		#endregion

		#region Legacy

		protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.LegacySetObjectData(info, context);

			// Missing entries fall back to an empty rectangle, meaning full output, and
			// Guid.Empty.
			Model.Bounds.Value = info.TryGetRectangleF(SerializationConstants.Bounds, RectangleF.Empty);
			Model.Guid = info.TryGetGuid(SerializationConstants.Guid, Guid.Empty);
		}
		#endregion // Legacy

		#region IHistoryData Implementation

		public IHistoryState Save()
		{
			// Captures this object through its ISerializable data, to be restored later by
			// Restore.
			return HistoryState.FromISerializable(this, true, false);
		}

		public void Restore(IHistoryState state)
		{
			// The state is passed in the streaming context as well, so deserialization code can
			// reach it.
			SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
		}

		#endregion // IHistoryData Implementation

		#region IResizeable Implementation

		/// <summary>
		/// Only the rectangle is saved; Restore casts it back to RectangleF, so it accepts only a
		/// state from this Save.
		/// </summary>
		object IResizeable.Save() => Model.Bounds.Value;

		void IResizeable.Restore(object state)
		{
			Model.Bounds.Value = (RectangleF)state;
		}

		#endregion // IResizeable Implementation
	}
}
