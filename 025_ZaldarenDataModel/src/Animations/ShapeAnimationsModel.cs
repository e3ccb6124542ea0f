/*
 * Composite animEffect element with entrance, exit and emphasis lists, reached through typed
 * GetElement and SetElement accessors. AddContentTo writes the lists out in that order, and Clone
 * returns another ShapeAnimationsModel.
 */
using System.Xml.Linq;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Animations
{
    [ChildElementInfo(typeof(ShapeEntranceAnimationModel))]
    [ChildElementInfo(typeof(ShapeExitAnimationModel))]
    [ChildElementInfo(typeof(EmphasisAnimationsModel))]
    [Schema("animEffect")]
    public sealed class ShapeAnimationsModel : ModelCompositeElement
    {
        public ShapeEntranceAnimationModel Entrance
        {
            get { return GetElement<ShapeEntranceAnimationModel>(); }
            set { SetElement(value); }
        }

        public ShapeExitAnimationModel Exit
        {
            get { return GetElement<ShapeExitAnimationModel>(); }
            set { SetElement(value); }
        }

        public EmphasisAnimationsModel EmphasisisAnimations
        {
            get { return GetElement<EmphasisAnimationsModel>(); }
            set { SetElement(value); }
        }

        public ShapeAnimationsModel()
        {
        }

        public ShapeAnimationsModel(XElement element) : base(element)
        {
        }

        /// <summary>
        /// Writes nothing unless Parsed is true and the element has children. Any list that is null
        /// or has no children is skipped. For example, a model whose only content is two emphasis
        /// items writes just an emphAnims child. A null writerParticipant passes a null writer to
        /// CreateXElement.
        /// </summary>
        public override void AddContentTo(XElement element, IModelWriterParticipant writerParticipant)
        {
            if (Parsed && HasChildren)
            {
                if (Entrance != null && Entrance.HasChildren)
                    element.Add(Entrance.CreateXElement(writerParticipant?.Writer));
                if (Exit != null && Exit.HasChildren)
                    element.Add(Exit.CreateXElement(writerParticipant?.Writer));
                if (EmphasisisAnimations != null && EmphasisisAnimations.HasChildren)
                    element.Add(EmphasisisAnimations.CreateXElement(writerParticipant?.Writer));
            }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeAnimationsModel>(deep);
        }
    }
}
