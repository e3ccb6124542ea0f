/*
 * Four ribbon commands that set how a pictogram is aligned, working as two option pairs on shared
 * FormatterContext state. The left and right commands write the PictogramAlign enum; the edge and
 * text commands write the PictogramAlignWithText flag. Each OnUpdate keeps the command visible and
 * enabled and sets Checked by reading that state back, so the ribbon shows the current setting
 * whichever command or other code changed it. In the boolean pair exactly one command is checked;
 * in the enum pair at most one is, since the enum may hold other values.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Properties;
    using Zaldaren.Resources;

    public sealed class PictogramAlignLeftCommand : BaseCommand
    {
        internal PictogramAlignLeftCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.AlignLeft);
        }

        public override string Text
        {
            get { return Resources.AlignLeft; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Executing only assigns the property; the checked mark changes on the next OnUpdate.
            FormatterContext.PictogramAlign = Enums.PictogramAlign.Left;
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = true;
            // Checked is true only while the shared value is exactly Left.
            Checked = FormatterContext.PictogramAlign == Enums.PictogramAlign.Left;
        }
    }

    public sealed class PictogramAlignRightCommand : BaseCommand
    {
        internal PictogramAlignRightCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.AlignRight);
        }

        public override string Text
        {
            get { return Resources.AlignRight; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            FormatterContext.PictogramAlign = Enums.PictogramAlign.Right;
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = true;
            // Mirrors the left command, checked only when the value is exactly Right.
            Checked = FormatterContext.PictogramAlign == Enums.PictogramAlign.Right;
        }
    }

    public sealed class PictogramAlignWithEdgeCommand : BaseCommand
    {
        internal PictogramAlignWithEdgeCommand()
        {
            // The edge and text commands carry no image and show only their text.
            Image = null;
        }

        public override string Text
        {
            get { return Resources.IgnoreText; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Clearing the flag unchecks the text command and checks this one on the next update.
            FormatterContext.PictogramAlignWithText = false;
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = true;
            // Checked is the negation of the flag, so this command and the text command are never
            // checked together.
            Checked = !FormatterContext.PictogramAlignWithText;
        }
    }

    public sealed class PictogramAlignWithTextCommand : BaseCommand
    {
        internal PictogramAlignWithTextCommand()
        {
            Image = null;
        }

        public override string Text
        {
            get { return Resources.CenterWithText; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Setting the flag to true is the only action; running it again when already true
            // leaves the state unchanged.
            FormatterContext.PictogramAlignWithText = true;
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = true;
            Checked = FormatterContext.PictogramAlignWithText;
        }
    }
}
