/*
 * Wraps an import in a batch operation that mutes theme and command events from construction until
 * disposal. Disposal resumes both, raises one custom-themes-changed notification and then lets the
 * base batch finish.
 */
using Zaldaren.Design;
using ElbeLia.Import.Common;

namespace ElbeLia.Import.Common;

internal sealed class ImportBatchOperation : BatchOperation
{
    public ImportBatchOperation(string name, IProject project)
        : base(name, project)
    {
        ThemesProvider.Current.SuspendEvents();
        Zaldaren.Design.Commands.Command.SuspendEvents();
    }

    protected override void DisposeManagedResources()
    {
        ThemesProvider.Current.ResumeEvents();
        Zaldaren.Design.Commands.Command.ResumeEvents();
        ThemesProvider.Current.NotifyCustomThemesChanged();
        base.DisposeManagedResources();
    }
}
