/*
 * Three ways to change the trigger selection, each of which takes any number of triggers as
 * params.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggersMultiSelect
    {
        void Select(params ITrigger[] triggers);

        void SetSelectRange(params ITrigger[] triggers);

        void AmendSelection(params ITrigger[] triggers);
    }
}
