using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// The appearance of a shape, slide or style. It is the model-backed appearance of
/// <see cref="DataModel.Appearance{TModel}"/> over a shape appearance model, which holds the
/// fills, lines, effects and text formats and their painting, undo and serialization.
/// </summary>
[Serializable]
public class Appearance : DataModel.Appearance<ShapeAppearanceModel>
{
    public Appearance()
    {
    }

    public Appearance(IAppearanceCallback callback)
        : base(callback)
    {
    }

    public Appearance(XElement element, IXContext context)
        : base(element, context)
    {
    }

    /// <summary>
    /// The copy takes a deep copy of the other appearance's model; it belongs to no owner until
    /// one sets its callback.
    /// </summary>
    public Appearance(Appearance other, CopyOptions copyOptions)
        : base(other.Model.Clone<ShapeAppearanceModel>(true))
    {
    }

    protected Appearance(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
