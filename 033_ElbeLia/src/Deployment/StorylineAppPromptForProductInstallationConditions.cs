/*
 * Decides whether a Storyline app product may be downloaded and installed, and only that family
 * passes. Before an install, every other running Storyline instance must be gone and the current
 * project must be closed. Uninstall is not supported.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Deployment;

internal sealed class StorylineAppPromptForProductInstallationConditions(
    IStorylineInstances storylineInstances) : IPromptForProductInstallationConditions
{
    private readonly IStorylineInstances _storylineInstances = storylineInstances;

    /// <inheritdoc />
    public Task<bool> CanDownloadAsync(IProduct product) =>
        Task.FromResult(product.Family is ProductFamily.StorylineAppProduct);
    
    /// <inheritdoc />
    public async Task<bool> CanInstallAsync(IProduct product)
    {
        if (product.Family is not ProductFamily.StorylineAppProduct) return false;

        // ReSharper disable once PossibleNullReferenceException
        while (_storylineInstances.IsAnotherStorylineInstanceRunning(onFailure: true))
        {
            // After the delay below, each pass may resume off the UI thread, so it switches back
            // before showing the message box.
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            if (MessageBoxEx.Show(Properties.Resources.StorylineUpdateRunningInstancePrompt, Properties.Resources.StorylineUpdateFailureTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, callerInfoSeparator: default) is not DialogResult.Retry)
            {
                return false;
            }
            // Short pause before checking for running instances again; Retry keeps the loop going
            // until the instances exit or the user cancels.
            await Task.Delay(100).ConfigureAwait(false);
        }

        await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
        // The project is closed through the normal close command, and it counts as closed only if
        // no project file is current afterwards.
        await Command.GetCommand<CloseCommand>().ExecuteAsync().ConfigureAwait(false);
        
        // false if the file is dirty and they press cancel, else true
        // ReSharper disable once HeapView.BoxingAllocation
        return ProjectFile.Current is null;
    }

    /// <inheritdoc />
    public Task<bool> CanUninstallAsync(IProduct product)
    {
        throw new System.NotSupportedException();
    }
}
