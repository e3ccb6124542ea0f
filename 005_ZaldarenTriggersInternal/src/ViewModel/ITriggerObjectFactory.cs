/*
 * Creates variables; ITrigger.CreateVariable has the same form.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerObjectFactory
    {
        IVariable CreateVariable();
    }
}
