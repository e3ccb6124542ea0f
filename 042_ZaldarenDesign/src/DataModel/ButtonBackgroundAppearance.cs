/*
 * Specializes Appearance for a ButtonBackgroundAppearanceModel. It adds no behaviour of its own.
 * Each constructor only forwards to the base class for one of its creation routes: empty, from an
 * XElement with its context, from a callback, around an existing model with an optional callback,
 * or from legacy serialization data.
 */
using System;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Shapes.Simple.Buttons;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel
{
    [Serializable]
    internal class ButtonBackgroundAppearance : Appearance<ButtonBackgroundAppearanceModel>
    {
        public ButtonBackgroundAppearance()
        {
        }

        public ButtonBackgroundAppearance(XElement element, IXContext context) : base(element, context)
        {
        }

        public ButtonBackgroundAppearance(IAppearanceCallback callback) : base(callback)
        {
        }

        public ButtonBackgroundAppearance(ButtonBackgroundAppearanceModel model, IAppearanceCallback callback = null) : base(model, callback)
        {
        }

        internal ButtonBackgroundAppearance(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }




}
