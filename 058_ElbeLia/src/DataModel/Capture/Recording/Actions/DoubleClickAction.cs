/*
 * Concrete click action for double clicks; slide creation, control text and background frame
 * handling all come from ClickActionBase with DoubleClickActionModel as the model. This class only
 * reports the action as interactive and chooses its icon.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Capture.DataModel.InputEvents;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Recording;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Slides;
using Zaldaren.Configuration;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    /// <summary>
    /// The class is sealed, so its deserialization constructor can be private; the serialization
    /// machinery still reaches it by reflection.
    /// </summary>
    [Serializable]
    public sealed class DoubleClickAction : ClickActionBase<DoubleClickActionModel>, IDoubleClickAction
    {

        /// <summary>
        /// Passes the captured control text to the base, which stores it in the model.
        /// </summary>
        public DoubleClickAction(IRecording recording, string controlText, IActionCreateInfo info) : base(recording, controlText, info)
        {
        }

        public DoubleClickAction(DoubleClickActionModel model) : base(model)
        {
        }

        /// <summary>
        ///     Deserialization constructor.
        /// </summary>
        private DoubleClickAction(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Reported as interactive for every action type.
        /// </summary>
        public override bool Interactive => true;

        public override StockImages EventIcon
        {
            get
            {
                // Only the left and right double clicks map to icons. Every
                // other type, including middle double clicks, shows no icon.
                switch (ActionType)
                {
                    case ActionType.LeftMouseDoubleClick:
                        return StockImages._16x16ActionDoubleClick;
                    case ActionType.RightMouseDoubleClick:
                        return StockImages._16x16ActionRightDoubleClick;
                    default:
                        return StockImages.None;
                }
            }
        }
    }
}
