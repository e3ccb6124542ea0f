/*
 * List-control combo box shape adding a shuffle flag, true by default, which the comboMatch and
 * comboSeq shapes inherit.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("combo")]
public class ComboBoxShapeModel : ListControlShapeModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<ComboBoxShapeModel>(deep);

    /// <summary>
    /// Include In Shuffle
    /// </summary>
    [Schema("shuffle")]
    public BooleanValue IncludeInShuffle { get; set; } = true;
}
