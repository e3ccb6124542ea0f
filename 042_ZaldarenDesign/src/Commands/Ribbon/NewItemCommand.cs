namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Properties;
    using Zaldaren.Resources;
    using Zaldaren.Design.UI;

    public sealed class NewItemCommand : BaseCommand
    {
        internal NewItemCommand()
        {
            Visible = true;
            Enabled = true;
            Image = StockResources.GetSharedImage(StockImages.NewTab);
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.NewItemCommandText; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.NewItemCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Delegates to the "New" command so both entry points behave the same.
            Command.GetCommand("New").Execute(values);
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Disabled in the Assets and Players views and while a project is loading.
            Enabled = (MainForm.View != ViewType.Assets)
                   && (MainForm.View != ViewType.Players)
                   && !ProjectFileBase<IProject>.Loading;
        }
    }
}
