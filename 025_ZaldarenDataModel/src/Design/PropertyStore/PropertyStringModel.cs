/*
 * A "propa" text leaf holding one string property, identified by an integer "id" that starts at 0.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [Schema("propa")]
    public sealed class PropertyStringModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyStringModel>(deep);
        }

        [Schema("id")]
        public Int32Value Id { get; set; } = 0;
    }
}
