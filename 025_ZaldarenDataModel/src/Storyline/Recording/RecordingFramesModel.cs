/*
 * Declares the "frames" container, whose listed child type is RecordingFrameModel; RecordingModel
 * exposes it as its Frames property.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Recording frames container model class.
/// </summary>
[ChildElementInfo(typeof(RecordingFrameModel))]
[Schema("frames")]
public sealed class RecordingFramesModel : ModelCompositeElement
{
    protected override ModelElement CloneModel(bool deep)
    {
        // Passes its own type to the generic clone helper.
        return CloneModel<RecordingFramesModel>(deep);
    }
}
