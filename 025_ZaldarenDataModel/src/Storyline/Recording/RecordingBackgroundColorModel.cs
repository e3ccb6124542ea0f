using System.Drawing;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// One background colour and the rectangle it fills; Rectangle uses GetElement, so it is treated as
/// a required child.
/// </summary>
[Schema("bgClr")]
[ChildElementInfo(typeof(RecordingBackgroundColorRectModel))]
public sealed class RecordingBackgroundColorModel : ModelCompositeElement
{

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    /// <value>The color.</value>
    [Schema("clr")]
    public ColorValue Color { get; set; }

    /// <summary>
    /// Gets or sets the rectangle.
    /// </summary>
    /// <value>The rectangle.</value>
    public RecordingBackgroundColorRectModel Rectangle
    {
        // GetElement rather than FindElement marks the rectangle as required, unlike the optional
        // children elsewhere.
        get => GetElement<RecordingBackgroundColorRectModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// A deep clone copies the rectangle child as well as the colour.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingBackgroundColorModel>(deep);
    }
}
