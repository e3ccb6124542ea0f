/*
 * Slide-level appearance over a SlideAppearanceModel, with constructors that only forward to the
 * generic Appearance base and no behaviour of its own.
 */
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.DataModel
{
    [Serializable]
    class SlideAppearance : Appearance<SlideAppearanceModel>
    {
        #region Ctor

        public SlideAppearance()
        {
        }

        public SlideAppearance(XElement element, IXContext context) : base(element, context)
        {
        }

        public SlideAppearance(IAppearanceCallback callback) : base(callback)
        {
        }

        public SlideAppearance(SlideAppearanceModel model, IAppearanceCallback callback = null) : base(model, callback)
        {
        }

        /// <summary>
        /// Private deserialization constructor; restoring state is left entirely to the base.
        /// </summary>
        private SlideAppearance(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
