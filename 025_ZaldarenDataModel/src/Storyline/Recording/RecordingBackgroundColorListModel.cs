/*
 * Declares the "bgLst" container, whose listed child type is RecordingBackgroundColorModel; it has
 * no properties of its own.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Recording background color list class
/// </summary>
[Schema("bgLst")]
[ChildElementInfo(typeof(RecordingBackgroundColorModel))]
public sealed class RecordingBackgroundColorListModel : ModelCompositeElement
{
    protected override ModelElement CloneModel(bool deep)
    {
        // Passes its own type to the generic clone helper.
        return CloneModel<RecordingBackgroundColorListModel>(deep);
    }
}
