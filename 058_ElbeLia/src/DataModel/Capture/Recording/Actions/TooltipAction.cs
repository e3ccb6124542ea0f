/*
 * Records a tooltip seen during capture as a window action whose model keeps the control's
 * rectangle under the mouse. New instances start with a white background, and legacy serialized
 * data restores the rectangle under its own key after the base data. Unlike other window actions,
 * it yields no slides on export.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    [Serializable]
    public sealed class TooltipAction : WindowAction<ToolTipActionModel>, ITooltipAction
    {
        public TooltipAction(IRecording recording, IActionCreateInfo info, Rectangle controlLocationAtMouse)
            : base(recording, info)
        {
            BackgroundColor = Color.White;
            // The rectangle goes into the model's ControlLocation, the same field that legacy
            // loading fills, so both of these paths leave it set.
            Model.ControlLocation.Value = controlLocationAtMouse;
        }

        public TooltipAction(ToolTipActionModel model)
            : base(model)
        { }

        private TooltipAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            Serialization.GetSimpleValue(info, SerializationConstants.ControlLocationAtMouse, Model.ControlLocation);
        }

        public override ISlide[] CreateSlide(IRecording recording, Zaldaren.Capture.Recording.IFlashbackEditor editor, IScene scene, Guid associationGuid, ITrainingSettings trainingSettings, ISlide previousSlide)
        {
            // Returning null replaces WindowAction's slide building, so a tooltip never adds a
            // slide to the scene.
            return null;
        }

        private static class SerializationConstants
        {
            public const string ControlLocationAtMouse = "controlLocationAtMouse";
        }
    }
}
