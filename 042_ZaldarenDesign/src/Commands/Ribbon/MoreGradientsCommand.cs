namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Toolbox;
    using Zaldaren.Design.Properties;
    using Zaldaren.Resources;

    /// <summary>
    /// A command that displays additional available shape gradient settings.
    /// </summary>
    public sealed class MoreGradientsCommand : BaseCommand
    {
        internal MoreGradientsCommand()
        {
            // Shared stock image for gradient fills.
            Image = StockResources.GetSharedImage(StockImages.GradientFill);
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.MoreGradientsCommandText; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.MoreGradientsCommandToolTipTitle; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values">The values passed to the command.</param>
        protected override void OnExecute(params object[] values)
        {
            // With no shapes selected the command does nothing, so the pane never opens empty.
            if (FormatterContext.Shapes.Count > 0)
                FormatShape.Show(ToolType.Fill);
        }

        /// <summary>
        /// Determines if the command should display and be able to execute.
        /// </summary>
        protected override void OnUpdate()
        {
            // Always enabled and visible. The shape-count check in OnExecute is the only guard.
            Enabled = true;
            Visible = true;
        }
    }
}
