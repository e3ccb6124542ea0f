/*
 * Wraps one non-string property as a "prop" element with an integer "id" that starts at 0. Its
 * child comes from ten declared typed leaves, from int and bool through sizes, rectangles, color,
 * date and Guid. Each of the ten implements IPropertyStoreValue, so any of them can be read as a
 * boxed object through that interface without knowing its concrete type.
 */
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [ChildElementInfo(typeof(PropertyInt32Model))]
    [ChildElementInfo(typeof(PropertyBooleanModel))]
    [ChildElementInfo(typeof(PropertySingleModel))]
    [ChildElementInfo(typeof(PropertySizeModel))]
    [ChildElementInfo(typeof(PropertySizeFModel))]
    [ChildElementInfo(typeof(PropertyRectangleModel))]
    [ChildElementInfo(typeof(PropertyRectangleFModel))]
    [ChildElementInfo(typeof(PropertyColorModel))]
    [ChildElementInfo(typeof(PropertyDateTimeModel))]
    [ChildElementInfo(typeof(PropertyGuidModel))]
    [Schema("prop")]
    public sealed class PropertyValueModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyValueModel>(deep);
        }

        [Schema("id")]
        public Int32Value Id { get; set; } = 0;
    }
}
