/*
 * Base for direction transitions drawn through a mask: each subclass names its mask kind through
 * the abstract MaskType, and all of them report the TransitionMask setting name. The constructors
 * add nothing and forward to DirectionTransition, so any direction passed in is stored on the
 * model there. TModel must be a MaskTransitionModel with a parameterless constructor.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Transitions;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;
using Direction = Zaldaren.DataModel.Enums.Direction;

namespace Zaldaren.Design.DataModel.Transitions
{
    public abstract class MaskTransition<TModel> : DirectionTransition<TModel>,
        IMaskAnimation,
        IMaskTransition
        where TModel : MaskTransitionModel, new()
    {
        public abstract Zaldaren.DataModel.Enums.MaskType MaskType { get; }

        #region Constructors

        protected MaskTransition() : base()
        {
        }

        protected MaskTransition(Direction direction) : base(direction)
        {
        }

        protected MaskTransition(TModel model) : base(model)
        {
        }

        protected MaskTransition(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected MaskTransition(SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        #endregion

        public Zaldaren.Model.Animations.MaskSettingName MaskSettingName => Zaldaren.Model.Animations.MaskSettingName.TransitionMask;
    }
}
