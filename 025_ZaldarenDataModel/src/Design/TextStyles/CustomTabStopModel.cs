/*
 * Leaf element holding one tab stop position as a float, stored as "ts"; CustomTabStopsModel
 * creates one of these for each position in its list.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TextStyles
{
    ///<summary>
    /// Custom tab stop.
    ///</summary>
    [Schema("ts")]
    public sealed class CustomTabStopModel : ModelLeafValueElement<SingleValue>
    {
        public CustomTabStopModel(SingleValue value)
        {
            Value.Value = (float)value;
        }

        public CustomTabStopModel()
        {

        }
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CustomTabStopModel>(deep);
        }
    }
}
