/*
 * Wraps one condition line as a wizard row titled with the Conditions resource. The row's only
 * action is a remove action, which deletes the condition and then runs the given callback so the
 * caller can rebuild the wizard.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Triggers.Properties;
using Zaldaren.Wpf;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ConditionWizardLineItem : IWizardLineItem
    {
        public string Title { get; }

        public bool IsHeader { get; }

        public bool IsOptional => false;

        public bool IsCreateLine => false;

        public Visibility TitleVisibility { get; }

        public IEnumerable<ILineItemViewModel> Lines { get; }


        public ConditionWizardLineItem(bool isHeader, IConditionLineItem line, System.Action conditionModifiedAction)
        {
            Title = Zaldaren.Triggers.Properties.Resources.Conditions;
            IsHeader = isHeader;
            Lines = new[] {new LineItemViewModel(line, new[] {new RemoveLineAction(line, conditionModifiedAction)})};
            // Hidden, not Collapsed, so non-header rows keep the title's space and stay aligned
            // with the header row.
            TitleVisibility = isHeader ? Visibility.Visible : Visibility.Hidden;
        }



        private sealed class RemoveLineAction : ILineAction
        {
            public ICommand Command { get; }

            public string ToolTip { get; } = Zaldaren.Triggers.Properties.Resources.RemoveCondition;

            public string ResourceKey { get; } = "Trash";

            public RemoveLineAction(IConditionLineItem lineItem, System.Action conditionModifiedAction)
            {
                // The condition is removed before the callback runs, so the callback sees the
                // trigger without it.
                Command = new Command(() =>
                {
                    lineItem.RemoveCondition();
                    conditionModifiedAction.Invoke();
                });
            }
        }
    }
}
