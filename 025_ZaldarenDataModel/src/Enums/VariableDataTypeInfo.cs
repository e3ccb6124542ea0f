/*
 * Extension mapping VariableDataType Boolean, String and Number to Resources labels; any other
 * value, such as an integer cast, throws ArgumentOutOfRangeException.
 */
namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    public static class VariableDataTypeInfo
    {
        public static string GetDescription(this VariableDataType variableDataType)
        {
            switch (variableDataType)
            {
                case VariableDataType.Boolean:
                    return Resources.VariableDataTypeBoolean;
                case VariableDataType.String:
                    return Resources.VariableDataTypeString;
                case VariableDataType.Number:
                    return Resources.VariableDataTypeNumber;
            }

            throw new System.ArgumentOutOfRangeException("variableDataType");
        }
    }
}
