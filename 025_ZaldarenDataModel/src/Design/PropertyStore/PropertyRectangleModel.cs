/*
 * Reuses RectangleModel under "rect" and exposes its inherited Value through IPropertyStoreValue,
 * the same way the other typed store entries do.
 */
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [Schema("rect")]
    public sealed class PropertyRectangleModel : RectangleModel, IPropertyStoreValue
    {
        object IPropertyStoreValue.Value
        {
            get { return Value; }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyRectangleModel>(deep);
        }
    }
}
