/*
 * A trigger option that carries an extra description string next to the display name, editor
 * group, selection state, selection callback and enabled flag it passes to TriggerOption.
 */
using ElbeLia.Triggers.Properties;
using System;

namespace ElbeLia.Triggers.Internal.ViewModel;

using Zaldaren.Resources.Properties;

internal class DescriptionTriggerOption : TriggerOption
{
    public string Description { get; }

    public DescriptionTriggerOption(string displayName, string description, string editorGroup, bool isSelected, Action selectedAction, bool isEnabled = true)
        : base(displayName, editorGroup, isSelected, selectedAction, isEnabled) => this.Description = description;
}
