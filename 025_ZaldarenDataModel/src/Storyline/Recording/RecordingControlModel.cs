using System.Drawing;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Recording control class.
/// </summary>
[Schema("ctrl")]
[ChildElementInfo(typeof(RecordingControlTextModel))]
[ChildElementInfo(typeof(RecordingControlLocationModel))]
[ChildElementInfo(typeof(FontDescriptorModel))]
[ChildElementInfo(typeof(RecordingControlMouseLocationModel))]
public sealed class RecordingControlModel : ModelCompositeElement
{
    /// <summary>
    /// Gets or sets the color of the background.
    /// </summary>
    /// <value>The color of the background.</value>
    [Schema("backClr")]
    public ColorValue BackgroundColor { get; set; }

    /// <summary>
    /// Gets or sets the text on the control.
    /// </summary>
    /// <value>The text.</value>
    public RecordingControlTextModel Text
    {
        // Text, Location and MouseLocation use GetElement and are required; only Font is found
        // optionally.
        get => GetElement<RecordingControlTextModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the control <see cref="RecordingControlLocationModel"/>.
    /// </summary>
    /// <value>The location.</value>
    public RecordingControlLocationModel Location
    {
        get => GetElement<RecordingControlLocationModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the control <see cref="FontDescriptorModel"/> of the control.
    /// </summary>
    /// <value>The font.</value>
    [NotRequired]
    public FontDescriptorModel Font
    {
        // FindElement returns null when the control has no font element, so callers must handle a
        // missing font.
        get => FindElement<FontDescriptorModel>();
        set => SetElement(value);
    }


    /// <summary>
    /// Gets or sets the mouse <see cref="RecordingControlMouseLocationModel"/> of the control.
    /// </summary>
    /// <value>The mouse location.</value>
    public RecordingControlMouseLocationModel MouseLocation
    {
        get => GetElement<RecordingControlMouseLocationModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// A deep clone also copies the text, location, font and mouse location children.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingControlModel>(deep);
    }
}
