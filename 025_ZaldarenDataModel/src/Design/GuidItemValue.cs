/*
 * Leaf element holding one GUID under the tag g. GuidListModel creates one of these for each list
 * entry.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design;

[Schema("g")]
public sealed class GuidItemValue : ModelLeafValueElement<GuidValue>
{
    public GuidItemValue(GuidValue value)
    {
        Value.Value = value;
    }

    public GuidItemValue() { }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<GuidItemValue>(deep);
    }
}
