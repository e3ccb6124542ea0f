/*
 * Contract for a control that selects on stage the item at a given index.
 */
namespace Zaldaren.Design.Triggers.UI
{
    public interface IObjectComboBox
    {
        void SelectOnStage(int index);
    }
}
