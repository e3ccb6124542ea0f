/*
 * Returns the checked state of each multi-select option in order, skipping other options, copied
 * at call time.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal static class IWizardMultipleOptionBlockExtensions
{
    public static IEnumerable<bool> GetOptionsCheckedState(this IWizardMultipleOptionBlock editableBlock)
    {
        return editableBlock.Options.OfType<IMultiSelectTriggerOption>().Select(option => option.IsChecked).ToArray();
    }
}
