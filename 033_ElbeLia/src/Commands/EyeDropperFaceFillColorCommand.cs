/*
 * Eye dropper command for dial face fills. Once the base class has handled a colour change, the
 * picked colour is stored as both the last-used and the current dial face fill colour.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using System;
using System.Reactive.Linq;




namespace ElbeLia.Commands
{
    public sealed class EyeDropperFaceFillColorCommand : EyeDropperCommand
    {
        public override string ToolTipTitle => ElbeLia.Properties.Resources.EyeDropperFaceFillToolTip;

        internal EyeDropperFaceFillColorCommand() { }

        protected override void OnColorChanged(EventArgs e)
        {
            base.OnColorChanged(e);
            // Both writes share one undo grouping, so a single undo restores the last-used and
            // current fill colours together.
            using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.EyeDropperFaceFillTransactionName))
            {
                exFormatterContext.DialFaceLastFillColor = (ThemeColor)this.Color;
                exFormatterContext.DialFaceFillColor = (ThemeColor)this.Color;
            }
        }
    }
}
