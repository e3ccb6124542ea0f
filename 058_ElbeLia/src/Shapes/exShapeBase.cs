/*
 * Abstract base for this project's shapes. It adds only a Story view of the owning project to
 * Shape and passes each constructor through to the base: new, copy, XML and serialization.
 */
#region Namespaces

using Zaldaren;
using System;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using static Zaldaren.StringExtensions;

#endregion

namespace ElbeLia.Shapes;

[Serializable]
public abstract class exShapeBase : Shape, IStorylineShape
{
    /// <summary>
    /// Null when the owning project is not a Story.
    /// </summary>
    public Story Story => Project as Story;
    
    protected exShapeBase()
    {
    }

    protected exShapeBase(exShapeBase other, CopyOptions copyOptions) 
        : base(other, copyOptions)
    {
    }

    protected exShapeBase(System.Xml.Linq.XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected exShapeBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
