/*
 * Adds a removal check and a Remove operation to a combo box block.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal interface IWizardMultipleOptionBlock : IComboBoxBlock
    {
        bool CanRemove { get; }

        void Remove();
    }
}
