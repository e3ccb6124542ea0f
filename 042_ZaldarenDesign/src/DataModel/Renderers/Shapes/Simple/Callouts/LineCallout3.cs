/*
 * Declares the LineCallout3 renderers as thin variants that bind the shared generic LineCallout3
 * renderer to a model type and adjust its Border and AccentBar flags. The plain and no-border
 * variants derive from LineCallout3ShapeRenderer<TModel> directly. The two accent-bar variants go
 * through a generic base that turns AccentBar on.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts;

/// <summary>
/// Overrides neither flag and adds no drawing of its own.
/// </summary>
[Serializable]
public sealed class LineCallout3ShapeRenderer :
    LineCallout3ShapeRenderer<LineCallout3ShapeRendererModel>
{
    #region constructors and initialization

    internal LineCallout3ShapeRenderer(IShape shape, LineCallout3ShapeRendererModel model)
        : base(shape, model)
    {
    }

    public LineCallout3ShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

[Serializable]
public sealed class LineCallout3BorderAndAccentBarShapeRenderer :
    LineCallout3BorderAndAccentBarShapeRenderer<LineCallout3BorderAndAccentBarShapeRendererModel>
{
    #region constructors and initialization

    internal LineCallout3BorderAndAccentBarShapeRenderer(IShape shape, LineCallout3BorderAndAccentBarShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout3BorderAndAccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

/// <summary>
/// This generic base is shared by the two accent-bar variants; its constructors only forward to the
/// base.
/// </summary>
[Serializable]
public abstract class LineCallout3BorderAndAccentBarShapeRenderer<TModel> :
    LineCallout3ShapeRenderer<TModel>
    where TModel : LineCallout3BorderAndAccentBarShapeRendererModel, new()
{
    #region constructors and initialization

    protected LineCallout3BorderAndAccentBarShapeRenderer(IShape shape, TModel model)
        : base(shape, model)
    {
    }

    protected LineCallout3BorderAndAccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion

    /// <summary>
    /// Overriding the flag here means both sealed subclasses draw the accent bar without setting it
    /// themselves.
    /// </summary>
    protected internal override bool AccentBar => true;
}

[Serializable]
public sealed class LineCallout3AccentBarShapeRenderer :
    LineCallout3BorderAndAccentBarShapeRenderer<LineCallout3AccentBarShapeRendererModel>
{
    /// <summary>
    /// Only the border is turned off; the accent bar stays on through the generic base.
    /// </summary>
    protected internal override bool Border => false;

    #region constructors and initialization

    internal LineCallout3AccentBarShapeRenderer(IShape shape, LineCallout3AccentBarShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout3AccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

[Serializable]
public sealed class LineCallout3NoBorderShapeRenderer :
    LineCallout3ShapeRenderer<LineCallout3NoBorderShapeRendererModel>
{
    /// <summary>
    /// Turns the border off and leaves AccentBar at the value inherited from the generic renderer.
    /// </summary>
    protected internal override bool Border => false;

    #region constructors and initialization

    internal LineCallout3NoBorderShapeRenderer(IShape shape, LineCallout3NoBorderShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout3NoBorderShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}
