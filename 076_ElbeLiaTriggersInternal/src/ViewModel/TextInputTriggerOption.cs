/*
 * Option for entering custom text that is always enabled and has no editor group, with its
 * selected state fixed at construction. Select invokes the callback given to the constructor, so
 * that callback must not be null.
 */
using System;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TextInputTriggerOption : ITriggerOption
    {
        private readonly Action selectedAction;

        public TextInputTriggerOption(bool isSelected, Action selectedAction)
        {
            IsSelected = isSelected;
            this.selectedAction = selectedAction;
        }

        public string DisplayName => Resources.CustomText;

        public string EditorGroup => string.Empty;

        public bool IsEnabled => true;

        public bool IsSelected { get; }

        public void Select() => selectedAction();
    }
}
