/*
 * Represents a single left or right click in a recording, built from a recording and control text,
 * from a stored model, or from legacy serialization data, each handed straight to ClickActionBase.
 * It marks itself interactive and picks its event icon from the action type.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Resources;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    [Serializable]
    public sealed class SingleClickAction : ClickActionBase<SingleClickActionModel>, ISingleClickAction
    {
        public SingleClickAction(IRecording recording, string controlText, IActionCreateInfo info)
            : base(recording, controlText, info)
        { }

        public SingleClickAction(SingleClickActionModel model)
            : base(model)
        { }

        private SingleClickAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public override bool Interactive
        {
            get { return true; }
        }

        public override StockImages EventIcon
        {
            get
            {
                // Only LeftClick and RightClick map to dedicated icons; any other ActionType value
                // set on this action shows the UnknownItem icon.
                switch (ActionType)
                {
                    case ActionType.LeftClick:
                        return StockImages.LeftClicked;
                    case ActionType.RightClick:
                        return StockImages.RightClicked;
                    default:
                        return StockImages.UnknownItem;
                }
            }
        }
    }
}
