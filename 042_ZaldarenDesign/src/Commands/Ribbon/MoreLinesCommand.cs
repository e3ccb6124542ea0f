namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Toolbox;
    using Zaldaren.Design.Properties;
    using Zaldaren.Resources;

    /// <summary>
    /// A command that displays additional available shape outline settings.
    /// </summary>
    public sealed class MoreLinesCommand : BaseCommand
    {
        internal MoreLinesCommand()
        {
            // Shared stock shape image.
            Image = StockResources.GetSharedImage(StockImages.Shape);
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.MoreLinesCommandText; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.MoreLinesCommandToolTipTitle; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values">The values passed to the command.</param>
        protected override void OnExecute(params object[] values)
        {
            // Opens the format pane on the line style page, and only when at least one shape is
            // selected. With an empty selection the click does nothing.
            if (FormatterContext.Shapes.Count > 0)
                FormatShape.Show(ToolType.LineStyle);
        }

        /// <summary>
        /// Determines if the command should display and be able to execute.
        /// </summary>
        protected override void OnUpdate()
        {
        }
    }
}
