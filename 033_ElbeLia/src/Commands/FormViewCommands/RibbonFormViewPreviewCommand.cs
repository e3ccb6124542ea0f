/*
 * Preview command for Form View that commits Form View's controls before awaiting the base
 * preview. The base preview therefore starts only after the commit has run.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using System;
    using System.Threading.Tasks;
    using Zaldaren.Design.Commands.Ribbon;
    using ElbeLia.Forms.FormView;

    /// <summary>
    /// Drop Down button - Preview
    /// </summary>
    internal sealed class RibbonFormViewPreviewCommand : RibbonPreviewCommand {
        
        protected override async Task OnExecuteAsync(params object[] values) {
            FormView.Instance.CommitControls();
            await base.OnExecuteAsync(values).ConfigureAwait(false);
        }
    }
}
