/*
 * Timeline layer context for the mouse cursor, adding nothing to the generic TimeLayerContext but
 * its model type. The constructors pass the model, owning collection and optional start time and
 * duration to the base, and the private one serves legacy deserialization.
 */
using System;
using System.Runtime.Serialization;

using Zaldaren.DataModel.Storyline.Timeline;
using Zaldaren.Timeline.IO;
using Zaldaren.Timeline.Model.Collections;

namespace ElbeLia.DataModel.Timeline
{
	[Serializable]
	public sealed class MouseCursorTimeLayerContext :
		Zaldaren.Timeline.DataModel.Model.TimeLayerContext<MouseCursorTimeLayerContextModel>
	{
		public MouseCursorTimeLayerContext(MouseCursorTimeLayerContextModel model, ITimeLayerContextCollection contexts)
			: base(model, contexts)
		{ }

		public MouseCursorTimeLayerContext(MouseCursorTimeLayerContextModel model, ITimeLayerContextCollection contexts, int startTime, int duration)
			: base(model, contexts, startTime, duration)
		{ }

		#region Legacy

		private MouseCursorTimeLayerContext(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		#endregion //Legacy
	}
}
