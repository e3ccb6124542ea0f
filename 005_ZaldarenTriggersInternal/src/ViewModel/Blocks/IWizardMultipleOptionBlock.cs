/*
 * Defines an editable, styled wizard option block with a removal check and a remove call.
 */
namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal interface IWizardMultipleOptionBlock : IEditableBlock, IStyledBlock
    {
        bool CanRemove { get; }

        void Remove();
    }
}
