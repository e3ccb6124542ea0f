/*
 * Two eyedropper commands that send the picked colour to FormatterContext, one for checkbox colour
 * and one for checkbox fill. After the base OnColorChanged runs, each writes Color first to a
 * "last" field and then to the current field. Both writes happen inside one named undo group, so
 * they undo as a single step.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Internal;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class EyeDropperCheckBoxColorCommand : EyeDropperCommand
    {
        internal EyeDropperCheckBoxColorCommand()
        {
        }

        public override string ToolTipTitle
        {
            get { return Design.Properties.Resources.EyeDropperCheckBoxColorToolTip; }
        }

        protected override void OnColorChanged(EventArgs e)
        {
            base.OnColorChanged(e);

            using (UndoManager.BeginUndoGrouping(Design.Properties.Resources.EyeDropperCheckBoxColorTransactionName, null))
            {
                // The remembered colour is stored before the current colour is applied.
                FormatterContext.LastCheckBoxColor = Color;
                FormatterContext.CheckBoxColor = Color;
            }
        }
    }

    public sealed class EyeDropperCheckBoxFillColorCommand : EyeDropperCommand
    {
        internal EyeDropperCheckBoxFillColorCommand()
        {
        }

        public override string ToolTipTitle
        {
            get { return Design.Properties.Resources.EyeDropperCheckBoxFillToolTip; }
        }

        protected override void OnColorChanged(EventArgs e)
        {
            base.OnColorChanged(e);

            using (UndoManager.BeginUndoGrouping(Design.Properties.Resources.EyeDropperCheckBoxFillTransactionName, null))
            {
                FormatterContext.CheckBoxLastFillColor = Color;
                // Unlike the other command, the fill colour goes to CheckBoxLastFillColor and
                // CheckFillColor.
                FormatterContext.CheckFillColor = Color;
            }
        }
    }
}
