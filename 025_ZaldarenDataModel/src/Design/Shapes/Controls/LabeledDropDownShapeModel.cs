/*
 * Text box shape subclass, schema labelDrDwn, adding a shuffle flag (default true), a combo right
 * margin (default 85) and an item text string, each set by a property initializer; cloning keeps
 * the concrete type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("labelDrDwn")]
public class LabeledDropDownShapeModel : TextBoxShapeModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<LabeledDropDownShapeModel>(deep);

    /// <summary>
    /// IncludeInShuffle
    /// </summary>
    [Schema("shuffle")]
    public BooleanValue IncludeInShuffle { get; set; } = true;

    /// <summary>
    /// Right Margin
    /// </summary>
    [Schema("comboRMrgn")]
    public SingleValue ComboRightMargin { get; set; } = 85f;

    /// <summary>
    /// Item Text
    /// </summary>
    [Schema("itemText")]
    public StringValue ItemText { get; set; } = "";
}
