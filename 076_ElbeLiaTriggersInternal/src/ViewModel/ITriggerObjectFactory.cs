/*
 * Creates a variable wrapper, optionally of a given data type.
 */
using Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerObjectFactory
    {
        IVariableWrapper CreateVariable(VariableDataType? variableDataType = null);
    }
}
