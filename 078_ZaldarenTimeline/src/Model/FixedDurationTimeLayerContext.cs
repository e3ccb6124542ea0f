/*
 * Describes a time layer that reports it cannot be resized and names FixedDurationTimeLayer as the
 * layer it creates. Each constructor hands its arguments to the base context: a blank context, one
 * with a start time and duration, a copy, an XML read, or binary deserialization.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model.Collections;

namespace Zaldaren.Timeline.Model;

[Serializable]
public sealed class FixedDurationTimeLayerContext : TimeLayerContext
{
	public FixedDurationTimeLayerContext(ITimeLayerContextCollection contexts)
		: base(contexts)
	{
		// Only this blank constructor clears these two flags; the other constructors leave them as
		// the base context sets them.
		ShowUntilEnd = false;
		AlwaysShow = false;
	}

	public FixedDurationTimeLayerContext(ITimeLayerContextCollection contexts, int startTime, int duration)
		: base(contexts, startTime, duration)
	{
	}

	public FixedDurationTimeLayerContext(FixedDurationTimeLayerContext other, CopyOptions copyOptions)
		: base(other, copyOptions)
	{
	}

	#region IXElementCreator and IXSerializable

	public FixedDurationTimeLayerContext(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	#endregion

	#region ISerializable

	private FixedDurationTimeLayerContext(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	#endregion

	protected override XName XName
	{
		get { return "fxdDurTmCtx"; }
	}

	public override Type LayerType => typeof(FixedDurationTimeLayer);

	public override bool CanResize => false;
}
