/*
 * Shape-level appearance over a ShapeAppearanceModel. Its constructors pass straight to the
 * generic Appearance base, and its only added behaviour is in CreateXElement, which can run an
 * appearance experiment on the element it produces.
 */
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Document;
using Zaldaren.Design.Experiments;

namespace Zaldaren.Design.DataModel
{
    [Serializable]
    public class ShapeAppearance : Appearance<ShapeAppearanceModel>
    {
        #region Ctor

        public ShapeAppearance()
        {
        }

        public ShapeAppearance(XElement element, IXContext context) : base(element, context)
        {
        }

        public ShapeAppearance(IAppearanceCallback callback) : base(callback)
        {
        }

        public ShapeAppearance(ShapeAppearanceModel model, IAppearanceCallback callback = null) :
            base(model, callback)
        {
        }

        internal ShapeAppearance(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        /// <summary>
        /// After the base builds the element, this checks whether the writer allows the
        /// ScientistAppearance experiment. If so, the element is read back into a plain Appearance
        /// inside a disposable EmptyStreamingContext. That copy, this instance and the element are
        /// then handed to AppearanceExperiment.Run. The element is returned either way.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            var xElement = base.CreateXElement(writer, name);

            if(writer.CanRunExperiment(Features.ScientistAppearance))
            {
                IAppearance oldAppearance;
                using (EmptyStreamingContext ctx = new EmptyStreamingContext(false))
                {
                    oldAppearance = new Appearance(xElement, ctx);
                }
                AppearanceExperiment.Run(this, oldAppearance,xElement);
            }

            return xElement;
        }

    }
}
