/*
 * Trigger that, on a click, jumps to the first slide of a quiz. The first constructor fills in a
 * GOTO_SLIDE action with the GOTO_FIRST subtype, the OnClick event and the target slide guid; the
 * second wraps an existing model, and the private one serves legacy deserialization.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers;

namespace ElbeLia.DataModel.Triggers
{
	[Serializable]
	public sealed class GotoFirstSlideInQuizTrigger :
		Trigger<GotoFirstSlideInQuizTriggerModel>,
		IGotoFirstSlideInQuizTrigger
	{
		public GotoFirstSlideInQuizTrigger(Guid slideGuid)
			: base("GotoFirst", TriggerType.EVENT)
		{
			Data.Action = Action.GOTO_SLIDE;
			Data.ActionSubType = ActionSubType.GOTO_FIRST;
			Data.OnStringEvent = "OnClick";
			// The guid given to the constructor becomes the jump target.
			Data.JumpToSlideGuid = slideGuid;
		}
		
		public GotoFirstSlideInQuizTrigger(GotoFirstSlideInQuizTriggerModel model)
			: base(model)
		{ }

		#region Legacy

		#region Legacy deserialization

		private GotoFirstSlideInQuizTrigger(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

		#endregion // Legacy deserialization

		#endregion // Legacy
	}
}
