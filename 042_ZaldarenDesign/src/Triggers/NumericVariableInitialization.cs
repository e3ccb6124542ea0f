/*
 * Two choices, Random and Value, with a localizable description attribute.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design.Triggers;

[LocalizableDescription(typeof(NumericVariableInitializationInfo))]
internal enum NumericVariableInitialization
{
    Random,
    Value,
}
