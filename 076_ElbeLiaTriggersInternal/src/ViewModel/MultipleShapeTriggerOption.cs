/*
 * Check-box style shape option for multi-select lists; it reads its checked state from a supplied
 * function and runs a supplied action when cleared.
 */
using System;
using Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// A multi select <see cref="HighlightShapeTriggerOption"/>.
    /// </summary>
    internal sealed class MultipleShapeTriggerOption : HighlightShapeTriggerOption, IMultiSelectTriggerOption
    {
        private readonly Func<bool> isCheckedFunc;
        private readonly Action deselectedAction;

        public bool IsChecked
        {
            get => isCheckedFunc();
            set
            {
                // This comparison runs before Select or Deselect, so the change notification is
                // raised only when the new value differs from the state before the call.
                bool notify = isCheckedFunc() != value;
                if (value)
                {
                    Select();
                }
                else
                {
                    Deselect();
                }
                if (notify)
                    NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public MultipleShapeTriggerOption(string displayName, string editorGroup, Action selectedAction, Guid highlightShapeGuid, Func<bool> isCheckedFunc, Action deselectedAction) : base(displayName, editorGroup, false, selectedAction, highlightShapeGuid)
        {
            this.isCheckedFunc = isCheckedFunc;
            this.deselectedAction = deselectedAction;
        }

        public void Deselect()
        {
            deselectedAction();
        }
    }
}
