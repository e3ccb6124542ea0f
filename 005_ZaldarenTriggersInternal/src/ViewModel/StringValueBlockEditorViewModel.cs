/*
 * Skips the commit when the value is null or empty, so the block keeps its previous value;
 * otherwise the base commit runs.
 */
using System;
using Zaldaren.Design;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class StringValueBlockEditorViewModel : ValueBlockEditorViewModelBase<string>
    {
        public StringValueBlockEditorViewModel(IValueBlock<string> valueBlock, Action commitAction)
            : base(valueBlock, commitAction)
        {
        }

        public override void Commit()
        {
            if (string.IsNullOrEmpty(Value))
            {
                return;
            }

            base.Commit();
        }
    }
}
