/*
 * Acts as the "defmgs" container, with DefaultMasterSlideGuidModel declared as its child type. It
 * overrides only cloning, so copies keep this type.
 */
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Projects
{
    [ChildElementInfo(typeof(DefaultMasterSlideGuidModel))]
    [Schema("defmgs")]
    public sealed class DefaultMasterSlideGuidsModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DefaultMasterSlideGuidsModel>(deep);
        }
    }
}
