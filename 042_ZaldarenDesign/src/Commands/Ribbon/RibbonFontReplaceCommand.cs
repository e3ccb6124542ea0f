/*
 * Font replace command run asynchronously: when the current project supplies fonts, it resolves an
 * IFontReplaceDialogService from the Autofac container and shows its dialog over the main form,
 * passing the font source, project and stage.
 */
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Text;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Autofac;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    [CommandAttribute(CommandName)]
    public class RibbonFontReplaceCommand : AsyncBaseCommand
    {
        public const string CommandName = "RibbonFontReplaceCommand";

        public override string Text => Resources.RibbonFontReplaceCommand_Text;

        public override string ToolTipTitle => Resources.RibbonFontReplaceCommand_ToolTipTitle;

        public RibbonFontReplaceCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Font);
        }

        protected override Task OnExecuteAsync(params object[] values)
        {
            var fontSourceProvider = ProjectFile.Current.Project as IFontSourceProvider;
            // A project that is not an IFontSourceProvider gets an already completed task and no
            // dialog.
            if (fontSourceProvider == null) return Task.CompletedTask;

            var service = ContainerFactoryBase.Container.Resolve<IFontReplaceDialogService>();
            // The returned task is the dialog's own; CancellationToken.None means nothing here
            // cancels it.
            return service.ShowDialogAsync(new FontReplaceDialogRequest
            {
                ParentWindowHandle = MainForm.Handle,
                FontSource = fontSourceProvider.FontSource,
                Project = Project,
                Stage = Stage,
            }, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Empty, so updating recomputes no state for this command.
        /// </summary>
        protected override void OnUpdate()
        {
        }
    }
}
