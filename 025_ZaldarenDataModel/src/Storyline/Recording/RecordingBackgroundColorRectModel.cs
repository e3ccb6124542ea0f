using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Recording Background rectangle model class.
/// </summary>
/// <seealso cref="global::Zaldaren.DataModel.SimpleModels.RectangleModel" />
[Schema("rect")]
public sealed class RecordingBackgroundColorRectModel : RectangleModel
{

    /// <summary>
    /// Only the schema name rect separates this from other rectangle models under the same parent.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingBackgroundColorRectModel>(deep);
    }
}
