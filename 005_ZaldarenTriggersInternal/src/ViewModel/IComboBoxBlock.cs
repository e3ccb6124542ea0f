/*
 * Defines an editable styled block with options and optional multiple selection. It is told when
 * an option is highlighted and when the list closes.
 */
using System.Collections.Generic;
using Zaldaren.Wpf;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IComboBoxBlock : IEditableBlock, IStyledBlock
    {
        IEnumerable<ITriggerOption> Options { get; }
        bool MultipleSelection { get; }

        void OptionHighlighted(ITriggerOption option);

        void Closed();
    }
}
