using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents a donut-shaped structure.
/// </summary>
/// <seealso cref="DrawingShape" />
[Serializable]
public sealed class DonutShape : DrawingShape
{
    #region Serialization

    /// <summary>
    /// Element name in the XML form for this shape; saved donuts are matched by it.
    /// </summary>
    public const string LocalName = "donut";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    public override void Initialize(ISlideBase slide)
    {
        // Base initialization must come first so the name and colour below are not overwritten.
        base.Initialize(slide);

        name = DefaultTypeName;
        // New donuts take the theme's first text colour as their fore colour.
        Appearance.ForeColor = ThemeColor.FromTheme(ThemeColorType.Dark1);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DonutShape" /> class.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    private DonutShape(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion Serialization

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DonutShape"/> class.
    /// </summary>
    public DonutShape()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DonutShape" /> class.
    /// </summary>
    /// <param name="other">A <see cref="DonutShape" /> object to copy.</param>
    /// <param name="copyOptions">Specifies how to copy the specified <paramref name="other"/>.</param>
    public DonutShape(DonutShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DonutShape" /> class.
    /// </summary>
    /// <param name="xelement">
    /// The <see cref="XElement" /> from which the object was deserialized.
    /// </param>
    /// <param name="context">Contains out-of-band information about the current serialization state.</param>
    public DonutShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion Constructors

    #region IShape Members

    /// <inheritdoc />
    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        // Donuts are never exported as EMF vector data, whatever the shape state.
        return false;
    }

    /// <inheritdoc />
    protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
    {
        // The base defaults are applied first and the two values below then override them.
        base.UpdateDefaultShapeAppearance(key, a);

        // Keeps the default fore colour in step with the one set in Initialize.
        a.ForeColor = ThemeColor.FromTheme(ThemeColorType.Dark1);
        // The default appearance is marked as not using a theme colour scheme override.
        a.ColorSchemeOverride = ThemeColorScheme.Default;
    }

    /// <inheritdoc />
    protected override StockImages TimeLayerIconType => StockImages.DonutShape;

    /// <inheritdoc />
    public override ShapeGroup ShapeGroup
    {
        get
        {
            return ShapeGroup.Shape;
        }
    }


    /// <inheritdoc />
    public override string PluralTriggerDescription
    {
        // Plural localized wording used when a trigger description refers to donuts.
        get { return Properties.Resources.TheDonuts; }
    }

    /// <inheritdoc />
    protected override string DefaultTypeName => Properties.Resources.Donut;

    /// <inheritdoc />
    protected override Type LayerType
    {
        get { return typeof(DonutShapeLayer); }
    }

    /// <inheritdoc />
    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Donut;

    #endregion IShape Members
}
