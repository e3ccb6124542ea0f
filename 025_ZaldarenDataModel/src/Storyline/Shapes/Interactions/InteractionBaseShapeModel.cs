/*
 * Abstract base for interaction shapes that adds a properties child, reached through GetElement
 * and SetElement, to the drag-drop panel shape and leaves cloning to each concrete subclass. Its
 * Defaults constants seed the point values in InteractionShapePropertiesModel.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Design.Shapes.Controls;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [ChildElementInfo(typeof(InteractionShapePropertiesModel))]
    public abstract class InteractionBaseShapeModel : DragDropPanelShapeModel
    {
        public static class Defaults
        {
            public const int CorrectPoints = 10;
            public const int IncorrectPoints = 0;
        }

        protected abstract override ModelElement CloneModel(bool deep);

        public InteractionShapePropertiesModel Properties
        {
            get => GetElement<InteractionShapePropertiesModel>();
            set => SetElement(value);
        }

        protected InteractionBaseShapeModel() { }
    }
}
