/*
 * Serializes a panel to XML through the base class. When the writer permits the scrolling-panels
 * experiment, it also builds a second panel from that XML and hands it to the experiment runner.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Configuration;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.Design.Document;
using Zaldaren.Design.Experiments;
using System.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    [Serializable]
    public sealed class Panel : Panel<PanelShapeModel>
    {
        #region Constructor
        public Panel(PanelShapeModel model) : base(model)
        {
        }
        private Panel(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }
        #endregion

        #region Serialization

        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            XElement element = base.CreateXElement(writer, name);
            // The comparison panel is built from the element just produced, under an empty
            // streaming context that is disposed right after construction. Whatever the experiment
            // does, the base element is returned unchanged by this method.
            if (writer.CanRunExperiment(Features.ScientistScrollingPanels))
            {
                IPanelShape original;
                using (EmptyStreamingContext emptyContext = new EmptyStreamingContext())
                {
                    original = new Zaldaren.Design.Shapes.Controls.Panel(element, emptyContext);
                }
                PanelExperiment.Run(this, original, element);
            }
            return element;
        }
        #endregion
    }
}
