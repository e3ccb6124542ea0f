/*
 * In hyperlink mode, finds the first empty target-URL block across all current wizard lines and
 * switches it into editing. In any other mode nothing changes.
 */
using System.Linq;
using ElbeLia.Triggers.Internal.ViewModel;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal;

internal sealed class DefaultBlockSelector
{
    private readonly EditingMode editingMode;
    private readonly CurrentWizardLines currentWizardLines;

    public DefaultBlockSelector(EditingMode editingMode, CurrentWizardLines currentWizardLines)
    {
        this.editingMode = editingMode;
        this.currentWizardLines = currentWizardLines;
    }

    public void EditBlockIfRequired()
    {
        if (editingMode == EditingMode.Hyperlink)
        {
            // When in hyperlink mode, we want to automatically select the first empty Target URL block
            EditTargetUrlBlock();
        }
    }

    private void EditTargetUrlBlock()
    {
        // The query walks every line of every wizard item in order and keeps only editable blocks,
        // so the first match is the earliest empty URL block.
        var lines =
            from item in currentWizardLines
            from model in item.Lines
            from block in model.Blocks.OfType<EditableBlockViewModel>()
            where IsEmptyTargetUrlBlock(block)
            select block;

        var editableBlock = lines.FirstOrDefault();
        // If there is no empty URL block, no block is touched.
        if (editableBlock != null)
        {
            editableBlock.IsEditing = true;
        }

        bool IsEmptyTargetUrlBlock(EditableBlockViewModel model)
        {
            return model.Block is TargetUrlBlock block &&
                string.IsNullOrEmpty(block.Value);
        }
    }
}
