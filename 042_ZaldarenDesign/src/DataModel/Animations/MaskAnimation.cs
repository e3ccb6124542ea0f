/*
 * Shared base for mask-style direction animations whose model type derives from
 * MaskAnimationModel. Each constructor only forwards to DirectionAnimation, so building from a
 * model, from XML with an IXContext, or from SerializationInfo is handled there. Subclasses supply
 * only MaskType.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Enums;

namespace Zaldaren.Design.DataModel.Animations
{
    internal abstract class MaskAnimation<TModel> : DirectionAnimation<TModel>, IMaskAnimation
        where TModel : MaskAnimationModel, new()
    {
        public abstract MaskType MaskType { get; }

        /// <summary>
        /// Not virtual, so every mask animation reports ClipBox whatever its MaskType.
        /// </summary>
        public MaskSettingName MaskSettingName { get { return MaskSettingName.ClipBox; } }

        protected MaskAnimation()
        {
        }

        protected MaskAnimation(TModel model)
            : base(model)
        {
        }

        protected MaskAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected MaskAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
