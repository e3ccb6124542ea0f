/*
 * Combo box shape, registered as comboMatch, that carries a correct-answer text child, a
 * cached-text child and an editable flag starting false; it also inherits the shuffle flag.
 */
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes.Controls;

[ChildElementInfo(typeof(ComboBoxShapeCorrectAnswerTextModel))]
[ChildElementInfo(typeof(ComboBoxShapeCachedTextModel))]
[Schema("comboMatch")]
public sealed class ComboBoxMatchingShapeModel : ComboBoxShapeModel
{
    /// <summary>
    /// Getter and setter go through the base child-element helpers, keyed by this child type.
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

    /// <summary>
    /// IsEditable
    /// </summary>
    [Schema("editable")]
    public BooleanValue IsEditable { get; set; } = false;

    protected override ModelElement CloneModel(bool deep) => CloneModel<ComboBoxMatchingShapeModel>(deep);
}
