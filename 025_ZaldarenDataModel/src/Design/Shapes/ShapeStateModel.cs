/*
 * Represents one named visual state of a shape. As a shape container, it holds shapes of its own
 * and adds a default shape guid, a text child and a float-size child. ShapeStatesModel collects
 * these alongside the other state kinds. Cloning keeps the concrete ShapeStateModel type.
 */
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(ShapeStateTextModel))]
    [ChildElementInfo(typeof(ShapeStateShapeSizeModel))]
    [Schema("state")]
    public class ShapeStateModel : ShapeContainerModel
    {
        [Schema("defG")]
        public GuidValue DefaultShapeGuid { get; set; } = (GuidValue)System.Guid.Empty;

        public ShapeStateTextModel Text { get { return GetElement<ShapeStateTextModel>(); } set { SetElement(value); } }

        public ShapeStateShapeSizeModel ShapeSize { get { return GetElement<ShapeStateShapeSizeModel>(); } set { SetElement(value); } }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeStateModel>(deep);
        }
    }
}
