/*
 * Extends a trigger option with a settable checked flag and a Deselect call for multi-selection.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IMultiSelectTriggerOption : ITriggerOption
    {
        bool IsChecked { get; set; }

        void Deselect();
    }
}
