/*
 * One timeline marker with a time, a numeric id and a name. None of the three properties has an
 * initializer, so each starts at its type's default.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("marker")]
    public sealed class MarkerModel : CollectionItemModel
    {
        [Schema("t")]
        public Int32Value Time { get; set; }

        [Schema("id")]
        public Int32Value Id { get; set; }

        [Schema("name")]
        public StringValue Name { get; set; }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MarkerModel>(deep);
        }
    }
}
