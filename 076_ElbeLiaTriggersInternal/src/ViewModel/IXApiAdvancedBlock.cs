/*
 * An editable block with an Edit call and a setter for its editing coordinator.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface IXApiAdvancedBlock : IEditableBlock
{
    void SetEditingCoordinator(EditingCoordinator editingCoordinator);
    void Edit();
}
