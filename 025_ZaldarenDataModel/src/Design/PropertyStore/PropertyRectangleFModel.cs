/*
 * Reuses RectangleFModel under "rectF" and exposes its inherited Value through
 * IPropertyStoreValue, so it can be read like the other typed store entries.
 */
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [Schema("rectF")]
    public sealed class PropertyRectangleFModel : RectangleFModel, IPropertyStoreValue
    {
        object IPropertyStoreValue.Value
        {
            get { return Value; }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyRectangleFModel>(deep);
        }
    }
}
