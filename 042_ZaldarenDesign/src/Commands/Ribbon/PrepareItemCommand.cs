namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.Properties;
    using Zaldaren.Resources;


    public sealed class PrepareItemCommand : BaseCommand
    {
        internal PrepareItemCommand()
        {
            // Initial state, until the first update recomputes Enabled from HasProject.
            Visible = true;
            Enabled = true;
            Image = StockResources.GetSharedImage(StockImages.PrepareDocument);
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.PrepareItemCommandText; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {

        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Enabled only while a project is open.
            Enabled = HasProject;
        }
    }
}
