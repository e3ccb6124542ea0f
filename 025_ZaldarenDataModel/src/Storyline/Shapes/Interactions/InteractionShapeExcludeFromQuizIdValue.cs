/*
 * Stores a list of GUIDs as a composite element whose children are leaf elements, each wrapping
 * one GUID. The list model converts both ways with List<Guid>. Building from a list appends one
 * child per entry in order, and converting back reads each child's value into a new list. The
 * Value property uses those conversions, so its getter returns a fresh copy and its setter clears
 * all children before appending.
 */
using Zaldaren.DataModel.SimpleTypes;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [ChildElementInfo(typeof(InteractionShapeExcludeFromQuizIdModel))]
    [Schema("exclQuizLst")]
    public sealed class InteractionShapeExcludeFromQuizIdListModel : ModelCompositeElement
    {
        public InteractionShapeExcludeFromQuizIdListModel(List<Guid> value)
        {
            value.ForEach(g => AppendChild(new InteractionShapeExcludeFromQuizIdModel(g)));
        }

        public InteractionShapeExcludeFromQuizIdListModel()
        {
        }

        public List<Guid> Value
        {
            // Goes through the implicit conversion below, which builds a new list with ToList, so
            // edits to the returned list do not reach the child elements.
            get => this;
            set => ReplaceList(value);
        }

        public static implicit operator List<Guid>(InteractionShapeExcludeFromQuizIdListModel value) =>
            value.ChildElements.Select(g => ((InteractionShapeExcludeFromQuizIdModel)g).Value.Value).ToList();

        private void ReplaceList(List<Guid> value)
        {
            // Clearing first makes the children match the new list instead of adding to the old
            // entries; duplicate GUIDs in the input are kept as separate children.
            RemoveAllChildren();
            value.ForEach(g => AppendChild(new InteractionShapeExcludeFromQuizIdModel(g)));
        }

        public static implicit operator InteractionShapeExcludeFromQuizIdListModel(List<Guid> value) =>
            new InteractionShapeExcludeFromQuizIdListModel(value);

        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionShapeExcludeFromQuizIdListModel>(deep);
    }

    [Schema("quiz")]
    public sealed class InteractionShapeExcludeFromQuizIdModel : ModelLeafValueElement<GuidValue>
    {
        public InteractionShapeExcludeFromQuizIdModel()
        {
        }

        public InteractionShapeExcludeFromQuizIdModel(GuidValue value)
        {
            Value.Value = value;
        }

        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionShapeExcludeFromQuizIdModel>(deep);
    }
}
