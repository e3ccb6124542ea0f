/*
 * A trigger option for a highlight shape that can be checked and unchecked alongside others. Its
 * checked state is not stored: it is read from the supplied delegate each time. Setting IsChecked
 * runs either the inherited Select or the supplied deselection action.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class MultipleShapeTriggerOption : HighlightShapeTriggerOption, IMultiSelectTriggerOption
    {
        private readonly Func<bool> isCheckedFunc;
        private readonly Action deselectedAction;

        /// <summary>
        /// Setting true calls the inherited Select and setting false calls Deselect. The value
        /// itself is discarded, so a later get reports whatever isCheckedFunc returns.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isCheckedFunc();
            }
            set
            {
                if (value)
                {
                    this.Select();
                    return;
                }

                this.Deselect();
            }
        }		
        
        public MultipleShapeTriggerOption(string displayName, string editorGroup, Action selectedAction, Guid highlightShapeGuid, Func<bool> isCheckedFunc, Action deselectedAction)
            : base(displayName, editorGroup, false, selectedAction, highlightShapeGuid)
        {
            this.isCheckedFunc = isCheckedFunc;
            this.deselectedAction = deselectedAction;
        }    
        
        public void Deselect()
        {
            this.deselectedAction();
        }
    }
}
