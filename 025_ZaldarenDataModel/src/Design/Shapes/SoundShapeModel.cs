/*
 * A shape that adds a required sound-properties child to everything ShapeModel provides, and
 * clones as its own type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(SoundPropertiesModel))]
    [Schema("sound")]
    public class SoundShapeModel : ShapeModel
    {
        public SoundPropertiesModel Properties { get { return GetElement<SoundPropertiesModel>(); } set { SetElement(value); } }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SoundShapeModel>(deep);
        }
    }
}
