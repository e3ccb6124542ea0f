/*
 * A trigger option that also carries the Guid of a shape, exposed through
 * IHighlightShapeTriggerOption; the display name, editor group, selection state and selected
 * action pass unchanged to TriggerOption.
 */
using System;
using Zaldaren.Design.Triggers;
using Action = System.Action;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class HighlightShapeTriggerOption : TriggerOption, IHighlightShapeTriggerOption
    {
        public Guid HighlightShapeGuid { get; }

        public HighlightShapeTriggerOption(string displayName,
            string editorGroup,
            bool isSelected,
            Action selectedAction,
            Guid highlightShapeGuid)
            : base(displayName, editorGroup, isSelected, selectedAction, true)
        {
            HighlightShapeGuid = highlightShapeGuid;
        }
    }
}
