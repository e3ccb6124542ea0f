/*
 * An option with a display name, editor group and enabled and selected flags, all fixed at
 * construction. Select runs the action supplied by the creator.
 */
using System;
using Zaldaren.Design.Triggers;
using Action = System.Action;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class TriggerOption : ITriggerOption
    {
        private readonly Action selectedAction;

        public string DisplayName { get; }

        public string EditorGroup { get; }

        public bool IsEnabled { get; }

        public bool IsSelected { get; }

        public TriggerOption(string displayName, string editorGroup, bool isSelected, Action selectedAction, bool isEnabled = true)
        {
            this.selectedAction = selectedAction;
            this.IsEnabled = isEnabled;
            this.DisplayName = displayName;
            this.EditorGroup = editorGroup;
            this.IsSelected = isSelected;
        }

        public void Select()
        {
            // The action runs whatever the value of IsEnabled.
            this.selectedAction();
        }

        public override string ToString()
        {
            // Returning the display name makes lists that show objects through ToString display
            // this option by its name.
            return this.DisplayName;
        }
    }
}
