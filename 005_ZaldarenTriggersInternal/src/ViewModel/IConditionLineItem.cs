/*
 * Defines a line item that can also remove its condition.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IConditionLineItem : ILineItem
    {
        void RemoveCondition();
    }
}
