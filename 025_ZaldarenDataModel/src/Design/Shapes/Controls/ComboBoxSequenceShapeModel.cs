/*
 * Combo box shape registered as comboSeq, with the same two text children and editable flag as the
 * comboMatch variant, so the two differ only in schema name and type.
 */
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes.Controls;

[ChildElementInfo(typeof(ComboBoxShapeCorrectAnswerTextModel))]
[ChildElementInfo(typeof(ComboBoxShapeCachedTextModel))]
[Schema("comboSeq")]
public sealed class ComboBoxSequenceShapeModel : ComboBoxShapeModel
{
    /// <summary>
    /// Typed access to the child declared by ChildElementInfo above, via GetElement and SetElement.
    /// </summary>
    public ComboBoxShapeCorrectAnswerTextModel CorrectAnswerText
    {
        get => GetElement<ComboBoxShapeCorrectAnswerTextModel>();
        set => SetElement(value);
    }

    public ComboBoxShapeCachedTextModel CachedText
    {
        get => GetElement<ComboBoxShapeCachedTextModel>();
        set => SetElement(value);
    }

    protected override ModelElement CloneModel(bool deep) => CloneModel<ComboBoxSequenceShapeModel>(deep);

    /// <summary>
    /// IsEditable
    /// </summary>
    [Schema("editable")]
    public BooleanValue IsEditable { get; set; } = false;
}
