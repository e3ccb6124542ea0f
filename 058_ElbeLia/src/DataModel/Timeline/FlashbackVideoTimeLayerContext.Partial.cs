/*
 * Timeline layer context for a flashback video, typed with FlashbackVideoTimeLayer as its layer.
 * The constructors pass the model, owning collection and optional start time and duration to the
 * base, and the private one serves legacy deserialization. It draws itself with a
 * SoundTimeLayerRenderer created on first use, reports itself as resizable, and is always ready to
 * be shown in the timeline.
 */
using System;
using System.Runtime.Serialization;

using Zaldaren.DataModel.Storyline.Timeline;
using Zaldaren.Design.Shapes;
using ElbeLia.Timeline.View.Layers;
using Zaldaren.Timeline.IO;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;

namespace ElbeLia.DataModel.Timeline
{
	[Serializable]
	public sealed class FlashbackVideoTimeLayerContext :
		Zaldaren.Timeline.DataModel.Model.TimeLayerContext<FlashbackVideoTimeLayerContextModel, FlashbackVideoTimeLayer>
	{
		/// <summary>
		/// Get-only and initialised to true, so nothing in this class can change it.
		/// </summary>
		public bool ReadyToShowInTimeline { get; } = true;

		public FlashbackVideoTimeLayerContext(FlashbackVideoTimeLayerContextModel model, ITimeLayerContextCollection contexts)
			: base(model, contexts)
		{ }

		public FlashbackVideoTimeLayerContext(FlashbackVideoTimeLayerContextModel model, ITimeLayerContextCollection contexts, int startTime, int duration)
			: base(model, contexts, startTime, duration)
		{ }

		#region Legacy

		private FlashbackVideoTimeLayerContext(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		#endregion //Legacy

		#region Renderer
		/// <summary>
		/// Stays null until Renderer is first read; the deserialization constructor does not set it
		/// either, so loaded contexts also create it lazily.
		/// </summary>
		private SoundTimeLayerRenderer renderer;

		/// <summary>
		/// The renderer is built once with this context and the same instance is returned on every
		/// later read.
		/// </summary>
		public override TimeLayerRenderer Renderer => renderer ?? (renderer = new SoundTimeLayerRenderer(this));
		#endregion // Renderer

		/// <summary>
		/// Overrides the base so this context reports that it can be resized.
		/// </summary>
		public override bool CanResize => true;
	}
}
