/*
 * List element of ChildItemModel entries serialized as "childLst".
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(ChildItemModel))]
    [Schema("childLst")]
    public sealed class ChildListModel : ModelListElement
    {
        /// <summary>
        /// Clears the current children first, so after copying the list holds only what
        /// base.CopyFrom brings in from element.
        /// </summary>
        public override void CopyFrom(ModelElement element)
        {
            RemoveAllChildren();
            base.CopyFrom(element);
        }

        protected override ModelElement CloneModel(bool deep) => CloneModel<ChildListModel>(deep);
    }
}
