namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Properties;
    using Zaldaren.Resources;
    using Zaldaren.Design.UI;

    public sealed class OpenItemCommand : BaseCommand
    {
        internal OpenItemCommand()
        {
            Visible = true;
            Enabled = true;
            Image = StockResources.GetSharedImage(StockImages.OpenFolderHorizontalFilled);
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.OpenItemCommandText; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.OpenItemCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Delegates to the "Open" command so both entry points behave the same.
            Command.GetCommand("Open").Execute(values);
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
