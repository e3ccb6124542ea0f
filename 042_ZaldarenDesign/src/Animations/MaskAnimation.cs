/*
 * Abstract base for mask-style direction animations. Each subclass names its own MaskType, and
 * every instance reports MaskSettingName.AnimationType. The four constructors only forward to
 * DirectionAnimation for default creation, copying, XML reading and binary deserialization.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations
{
    public abstract class MaskAnimation : DirectionAnimation, IMaskAnimation
    {
        protected MaskAnimation()
        {
        }

        protected MaskAnimation(MaskAnimation other, CopyOptions copyOptions)
            : base(other, copyOptions)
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

        public abstract MaskType MaskType { get; }
        
        public MaskSettingName MaskSettingName => MaskSettingName.AnimationType;
    }
}
