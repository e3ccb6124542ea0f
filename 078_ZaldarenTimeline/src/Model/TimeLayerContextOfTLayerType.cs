using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;
using System;

namespace Zaldaren.Timeline.Model;

/// <summary>
/// A layer context base that has a generic property of LayerType for the TimeLayer this context is associated with. 
/// </summary>
[Serializable]
public abstract class TimeLayerContext<TLayerType> : TimeLayerContext
    where TLayerType : TimeLayer
{
    /// <summary>
    /// Protected constructor 
    /// </summary>
    protected TimeLayerContext()
    {
    }

    /// <summary>
    /// Protected constructor 
    /// </summary>
    protected TimeLayerContext(ITimeLayerContextCollection contexts) : base(contexts)
    {
    }

    /// <summary>
    /// Protected constructor 
    /// </summary>
    protected TimeLayerContext(ITimeLayerContextCollection contexts, int startTime, int duration) : base(contexts,
        startTime, duration)
    {
    }

    /// <summary>
    /// Protected copy constructor.
    /// </summary>
    protected TimeLayerContext(TimeLayerContext<TLayerType> other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    #region Serialization

    /// <summary>Protected constructor for XML serialization.</summary>
    protected TimeLayerContext(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>Protected constructor for binary serialization.</summary>
    protected TimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion

    /// <summary>The time layer type.</summary>
    public override Type LayerType
    {
        // The generic argument is what LayerType reports, so a context is always tied to exactly
        // one layer class known at compile time.
        get { return typeof(TLayerType); }
    }
}
