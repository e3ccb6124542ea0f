using System;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Trigger option for a slide's base layer; it carries the base layer label shown beside its name.
/// </summary>
internal class BaseLayerTriggerOption : TriggerOption
{
    public string BaseLayerText { get; }

    public BaseLayerTriggerOption(string displayName, string baseLayerText, string editorGroup, bool isSelected, Action selectedAction, bool isEnabled = true)
        : base(displayName, editorGroup, isSelected, selectedAction, isEnabled) => this.BaseLayerText = baseLayerText;
}
