/*
 * Leaf element holding a single string under the tag item. StringListModel creates one per list
 * entry and reads each back through Value.Value.
 */
using Zaldaren.DataModel.Design.Themes;

using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design;

[Schema("item")]
public sealed class StringItemValueModel : ModelLeafValueElement<StringValue>
{
    public StringItemValueModel(StringValue value)
    {
        Value.Value = value;
    }

    public StringItemValueModel() { }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<StringItemValueModel>(deep);
    }
}
