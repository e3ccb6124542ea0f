/*
 * Tab command that is always shown and enabled. Its constructor adds slide-change and
 * shape-selection events to the inherited ones, and running it does nothing.
 */
using Zaldaren.Design.Commands;

namespace ElbeLia.Commands
{
    public sealed class StatesTabCommand : BaseCommand
    {
        private StatesTabCommand()
        {
            Events |= ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
            Visible = true;
        }

        public override string Text => string.Empty;

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = true;
        }
    }
}
