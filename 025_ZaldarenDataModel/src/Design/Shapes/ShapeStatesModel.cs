/*
 * The collection of a shape's states. Its children may be plain states or any of the four
 * specialised state types listed, and ShapeModel exposes it as the optional States child.
 */
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(ShapeStateModel))]
    [ChildElementInfo(typeof(CharacterShapeStateModel))]
    [ChildElementInfo(typeof(LegacyCharacterShapeStateModel))]
    [ChildElementInfo(typeof(RadioButtonShapeStateModel))]
    [ChildElementInfo(typeof(CheckBoxShapeStateModel))]
    [Schema("stateLst")]
    public sealed class ShapeStatesModel : SlideCollectionModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeStatesModel>(deep);
        }
    }
}
