/*
 * A one-block line item for a creation row, with no actions and its indentation one level less
 * than the level it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class CreationLineItemViewModel : ILineItemViewModel
    {
        public float IndentationLevel { get; }

        public IEnumerable<BlockViewModel> Blocks { get; }

        public IEnumerable<ILineAction> Actions { get; } = Enumerable.Empty<ILineAction>();


        public CreationLineItemViewModel(BlockViewModel blockViewModel, float indentationLevel)
        {
            // Math.Max stops the level from going negative: 2 becomes 1, and 0 or 0.5 becomes 0.
            IndentationLevel = Math.Max(0, indentationLevel - 1);
            Blocks = new[] { blockViewModel };
        }
    }
}
