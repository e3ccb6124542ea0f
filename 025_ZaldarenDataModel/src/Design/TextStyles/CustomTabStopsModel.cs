/*
 * Presents an ordered list of tab stop positions as plain floats, stored as CustomTabStopModel
 * children. Reading Value builds a new list from the children in order, so editing that list does
 * not change the model. Assigning Value clears the children and appends one child per float.
 */
using Zaldaren.DataModel.SimpleTypes;
using System.Collections.Generic;
using System.Linq;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.TextStyles
{
    ///<summary>
    /// Custom tab stops.
    ///</summary>
    [Schema("custTabS")]
    [ChildElementInfo(typeof(CustomTabStopModel))]
    public sealed class CustomTabStopsModel : ModelListElement
    {
        public List<float> Value
        { 
            get 
            {
                return (List<float>)this;
            }
            set 
            {
                ReplaceList(value);
            }
        }
        public CustomTabStopsModel(List<float> value)
        {
            // A null list leaves the collection empty, the same as the parameterless constructor.
            value?.ForEach(tabStop => AppendChild<CustomTabStopModel>(new CustomTabStopModel(tabStop)));
        }

        public CustomTabStopsModel()
        {

        }

        public static implicit operator List<float>(CustomTabStopsModel value)
        {
            return value.ChildElements
                .Select(tabStop => ((CustomTabStopModel)tabStop).Value.Value)
                .ToList();
        }

        private void ReplaceList(List<float> value)
        {
            // Children are removed first so the model ends up holding exactly the given positions,
            // in the given order.
            RemoveAllChildren();
            value.ForEach(tabStop => AppendChild<CustomTabStopModel>(new CustomTabStopModel(tabStop)));
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CustomTabStopsModel>(deep);
        }
    }
}
