/*
 * Base for filling a placeholder. The sealed execute step takes the placeholder from the first
 * argument and returns quietly when there are no arguments or that argument is not an
 * IPlaceholder. Otherwise it runs the subclass's insert inside one undo group named for picture
 * insertion. The command is hidden, and enabled when a current slide exists.
 */
using Zaldaren.Design.Shapes;
using System.Threading.Tasks;

namespace Zaldaren.Design.Commands;

internal abstract class InsertPlaceholderItemCommand : AsyncBaseCommand
{
    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    protected sealed override async Task OnExecuteAsync(params object[] values)
    {
        if (IsNullOrEmpty(values) || !(values[0] is IPlaceholder placeholder))
        {
            // got no placeholder
            return;
        }

        // The group spans the awaited insert, so it closes only after the subclass's task
        // completes.
        using (UndoManager.BeginUndoGrouping(Properties.Resources.InsertPictureCommandTransactionName))
        {
            await OnInsertPlaceholderItemAsync(placeholder).ConfigureAwait(true);
        }
    }

    protected override void OnUpdate()
    {
        Enabled = ProjectProvider.CurrentSlideBase is not null;
        Visible = false;
    }

    protected abstract Task OnInsertPlaceholderItemAsync(IPlaceholder placeholder);
}
