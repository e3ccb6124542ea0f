/*
 * Declares the "inputs" container, whose listed child type is RecordingEventModel;
 * RecordingEventDataModel reaches it through its Events property.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// A collection of <see cref="RecordingEventModel"/>.
/// </summary>
[Schema("inputs")]
[ChildElementInfo(typeof(RecordingEventModel))]
public sealed class RecordingEventsModel : ModelCompositeElement
{
    protected override ModelElement CloneModel(bool deep)
    {
        // Passes this concrete type to the generic clone helper.
        return CloneModel<RecordingEventsModel>(deep);
    }
}
