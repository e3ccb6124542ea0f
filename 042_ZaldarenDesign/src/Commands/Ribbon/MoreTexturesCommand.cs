namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Toolbox;
    using Zaldaren.Design.Properties;
    using Zaldaren.Resources;


    /// <summary>
    /// A command that displays additional available shape picture texture settings.
    /// </summary>
    public sealed class MoreTexturesCommand : BaseCommand
    {
        internal MoreTexturesCommand()
        {
            // Shared stock image for texture fills.
            Image = StockResources.GetSharedImage(StockImages.TextureFill);
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.MoreTexturesCommandText; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.MoreTexturesCommandToolTipTitle; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values">The values passed to the command.</param>
        protected override void OnExecute(params object[] values)
        {
            // Opens the Fill page, the same page the gradients command opens. With no shapes
            // selected the click does nothing.
            if (FormatterContext.Shapes.Count > 0)
                FormatShape.Show(ToolType.Fill);
        }

        /// <summary>
        /// Determines if the command should display and be able to execute.
        /// </summary>
        protected override void OnUpdate()
        {
            // Always enabled. The shape-count check in OnExecute is the only guard.
            Enabled = true;
            Visible = true;
        }
    }
}
