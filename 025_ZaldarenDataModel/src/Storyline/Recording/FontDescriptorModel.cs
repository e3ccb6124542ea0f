using System.Drawing;
using System.Drawing.Text;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Font descriptor container model.
/// </summary>
[Schema("font")]
public sealed class FontDescriptorModel : ModelLeafElement
{
    /// <summary>
    /// Gets or sets the font name.
    /// </summary>
    /// <value>The font name.</value>
    [Schema("name")]
    public StringValue Name { get; set; }

    /// <summary>
    /// Gets or sets the size of the font.
    /// </summary>
    /// <value>The size of the font.</value>
    [Schema("sz")]
    public SingleValue Size { get; set; }

    /// <summary>
    /// Gets or sets the unit of font measurement.
    /// </summary>
    /// <value>The unit.</value>
    [Schema("unit")]
    public EnumValue<GraphicsUnit> Unit { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="FontStyle"/>.
    /// </summary>
    /// <value>The style.</value>
    [Schema("style")]
    public EnumValue<FontStyle> Style { get; set; }

    /// <summary>
    /// Gets or sets the internal font leading.
    /// </summary>
    /// <value>The internal font leading.</value>
    [Schema("intLead")]
    public SingleValue InternalLeading { get; set; }

    /// <summary>
    /// The font element is a leaf, so a deep and a shallow clone differ only in base behaviour;
    /// Size is read together with Unit.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<FontDescriptorModel>(deep);
    }
}
