/*
 * Pairs a role string under "key" with a Guid under "value" as one "item" entry. Neither property
 * gets an initial value here.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Projects
{
    [Schema("item")]
    public sealed class DefaultMasterSlideGuidModel : ModelCompositeElement
    {
        [Schema("key")]
        public StringValue Role { get; set; }

        [Schema("value")]
        public GuidValue Id { get; set; }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DefaultMasterSlideGuidModel>(deep);
        }
    }
}
