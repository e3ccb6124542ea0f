/*
 * Base for direction transitions that are presented as offset animations, such as CoverTransition
 * and PushTransition. It reports an offset of zero and, through explicit IAnimation members, the
 * Offset animation type with full mask usage allowed. The constructors add nothing and forward to
 * DirectionTransition.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Transitions;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Transitions
{
    public abstract class OffsetTransition<TModel> : DirectionTransition<TModel>,
        IOffsetAnimation
        where TModel : DirectionTransitionModel, new()
    {
        #region Constructors

        protected OffsetTransition()
        {
        }

        protected OffsetTransition(Direction direction) : base(direction)
        {
        }

        protected OffsetTransition(TModel model) : base(model)
        {
        }

        protected OffsetTransition(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected OffsetTransition(SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region IOffsetAnimation

        public int Offset => 0;

        #endregion

        #region Ignore

        /// <summary>
        /// These are explicit implementations, so they are visible only through an IAnimation
        /// reference and not on the class itself.
        /// </summary>
        AnimationType IAnimation.AnimationType => AnimationType.Offset;

        bool IAnimation.AllowFullMaskUsage => true;

        #endregion
    }
}
