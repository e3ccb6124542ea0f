/*
 * Presents a boolean trigger option as a header section titled Options that holds a single line.
 * That line's only block is a check box bound to the option unit and labelled with the source
 * line's display text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class OptionLineItem : IWizardLineItem
    {
        public string Title => Zaldaren.Resources.Properties.Resources.Options;

        public IEnumerable<ILineItemViewModel> Lines { get; }

        public bool IsHeader => true;
        
        public bool IsCreateLine => false;
        
        public bool IsOptional => false;

        public Visibility TitleVisibility => Visibility.Visible;

        public OptionLineItem(ITrigger trigger, ITriggerUnit<bool> optionUnit, ILineItem line)
        {
            Lines = new ILineItemViewModel[] { new OptionLineItemViewModel(trigger, optionUnit, line) };
        }
    }

    internal sealed class OptionLineItemViewModel : ILineItemViewModel
    {
        public float IndentationLevel => 0;

        public IEnumerable<BlockViewModel> Blocks { get; }

        public IEnumerable<ILineAction> Actions { get; } = Enumerable.Empty<ILineAction>();

        public OptionLineItemViewModel(ITrigger trigger, ITriggerUnit<bool> optionUnit, ILineItem lineItem)
        {
            // Display texts are joined with no separator, so blocks reading "Restart" and " quiz"
            // give the label "Restart quiz".
            var dispplayText = string.Join(string.Empty, lineItem.Blocks.Select(block => block.DisplayText));
            Blocks = new BlockViewModel[]
            {
                new CheckBoxViewModel(trigger, optionUnit, dispplayText)
            };
        }
    }
}
