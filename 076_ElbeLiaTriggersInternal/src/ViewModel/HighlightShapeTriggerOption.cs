/*
 * Builds a selectable trigger option that also records the Guid of the shape it refers to.
 */
using System;
using Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class HighlightShapeTriggerOption : TriggerOption, IHighlightShapeTriggerOption
{
    public Guid HighlightShapeGuid { get; }

    public HighlightShapeTriggerOption(string displayName, string editorGroup, bool isSelected,
        Action selectedAction, Guid highlightShapeGuid) 
        : base(displayName, editorGroup, isSelected, selectedAction, true)
    {
        HighlightShapeGuid = highlightShapeGuid;
    }
}
