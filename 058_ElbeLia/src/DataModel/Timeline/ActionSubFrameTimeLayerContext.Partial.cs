/*
 * Timeline layer context for an action sub-frame, built on the generic TimeLayerContext with its
 * own model type. The constructors pass the model, the owning context collection and, optionally,
 * a start time and duration straight to the base, and the private one serves legacy
 * deserialization. The only behaviour it adds is refusing resizing.
 */
using System;
using System.Runtime.Serialization;

using Zaldaren.DataModel.Storyline.Timeline;
using Zaldaren.Timeline.IO;
using Zaldaren.Timeline.Model.Collections;

namespace ElbeLia.DataModel.Timeline
{
	[Serializable]
	public sealed class ActionSubFrameTimeLayerContext :
		Zaldaren.Timeline.DataModel.Model.TimeLayerContext<ActionSubFrameTimeLayerContextModel>
	{
		public ActionSubFrameTimeLayerContext(ActionSubFrameTimeLayerContextModel model, ITimeLayerContextCollection contexts)
			: base(model, contexts)
		{ }

		public ActionSubFrameTimeLayerContext(ActionSubFrameTimeLayerContextModel model, ITimeLayerContextCollection contexts, int startTime, int duration)
			: base(model, contexts, startTime, duration)
		{ }
		
		#region Legacy

		private ActionSubFrameTimeLayerContext(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		#endregion //Legacy

		/// <summary>
		/// Overrides the base so this context reports that it cannot be resized.
		/// </summary>
		public override bool CanResize => false;
	}
}
