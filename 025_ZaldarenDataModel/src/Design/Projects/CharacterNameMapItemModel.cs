/*
 * Holds one name-mapping entry: the old name under the schema name "key" and the new name under
 * "value". Both start as empty strings.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Projects
{
    [Schema("data")]
    public sealed class CharacterNameMapItemModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CharacterNameMapItemModel>(deep);
        }

        [Schema("key")]
        public StringValue OldName { get; set; } = "";

        [Schema("value")]
        public StringValue NewName { get; set; } = "";
    }
}
