/*
 * A trigger option that is never preselected, is always enabled and does nothing when selected; it
 * only groups further options, keyed by category name, under one display name.
 */
using ElbeLia.Triggers.Properties;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel;

using Zaldaren.Resources.Properties;

internal sealed class ExpandableTriggerOption : TriggerOption
{
    public IReadOnlyDictionary<string, IList<ITriggerOption>> CategorizedOptions { get; }

    public ExpandableTriggerOption(
        string displayName,
        string editorGroup,
        IReadOnlyDictionary<string, IList<ITriggerOption>> categorizedOptions)
        : base(displayName, editorGroup, false, () => { }, true) =>
        this.CategorizedOptions = categorizedOptions;
}
