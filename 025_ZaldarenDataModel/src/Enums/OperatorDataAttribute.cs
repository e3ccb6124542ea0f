using System;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// The variable data types an operator applies to, and whether it is a condition operator.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class OperatorDataAttribute : Attribute
    {
        public OperatorDataAttribute(VariableDataType[] vdatatypes, bool conditional)
        {
            VariableDataType = vdatatypes;
            Conditional = conditional;
        }

        public VariableDataType[] VariableDataType { get; }

        public bool Conditional { get; }
    }
}
