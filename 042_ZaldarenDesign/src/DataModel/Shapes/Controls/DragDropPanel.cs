/*
 * Defines the drag-and-drop panel shape over DragDropPanelShapeModel. When the writer enables the
 * scrolling-panels feature, its XML export also runs the panel experiment on the side.
 */
namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    using System;
    using System.Runtime.Serialization;
    using System.Windows.Documents;
    using System.Xml.Linq;
    using Zaldaren.Bridgewater.Player.Actions;
    using Zaldaren.Bridgewater.Player.Objects;
    using Zaldaren.Bridgewater.Player.Objects.StageObjects;
    using Zaldaren.DataModel;
    using Zaldaren.DataModel.Design.Shapes.Controls;
    using Zaldaren.Design.Document;
    using Zaldaren.Design.Experiments;
    using Zaldaren.DataModel.Design.Shapes.Controls;
    using Drawing;
    using Globalization;
    using Model;
    using Player;
    using Publish;
    using Publish.Player;
    using Zaldaren.Runtime.Serialization;
    using Shapes.Controls;
    using Zaldaren.Timeline.Model;
    using Undo;
    using Zaldaren.Runtime.Serialization;

    [Serializable]
    public sealed class DragDropPanel : DragDropPanel<DragDropPanelShapeModel>
    {
        public DragDropPanel() : base(new DragDropPanelShapeModel())
        {

        }

        public DragDropPanel(DragDropPanelShapeModel model) : base(model)
        {

        }

        private DragDropPanel(SerializationInfo info,
            StreamingContext context) : base(info, context)
        {

        }


        /// <summary>
        /// The element returned is always the one from the base. When the experiment is on, a
        /// Zaldaren.Design.Shapes.Controls.DragDropPanel is built from that element inside an
        /// EmptyStreamingContext, which is disposed right after. That panel is then passed with
        /// this shape and the element to PanelExperiment.Run.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            var el = base.CreateXElement(writer, name);
            if (writer.CanRunExperiment(Configuration.Features.ScientistScrollingPanels))
            {
                Zaldaren.Design.Shapes.Controls.IPanelShape newApp;
                using (var context = new EmptyStreamingContext())
                {
                    newApp = new Zaldaren.Design.Shapes.Controls.DragDropPanel(el, context);
                }

                PanelExperiment.Run(this, newApp, el);
            }
            return el;
        }
    }

}
