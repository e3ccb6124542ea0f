/*
 * Exposes one boolean trigger option as a checkbox, alongside a set of child block view models;
 * Checked reads and writes the option through the trigger on every access and keeps no copy.
 */
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class CheckBoxWithBlocksViewModel : BlockViewModel
{
    private readonly ITrigger trigger;
    private readonly ITriggerUnit<bool> optionUnit;

    public bool Checked
    {
        get => optionUnit.GetCurrent(trigger);
        set => optionUnit.SetValue(trigger, value);
    }

    public IEnumerable<BlockViewModel> Blocks { get; }

    public CheckBoxWithBlocksViewModel(ITrigger trigger, ITriggerUnit<bool> optionUnit, IEnumerable<BlockViewModel> blocks)
    {
        this.trigger = trigger;
        this.optionUnit = optionUnit;
        Blocks = blocks;
    }
}
