/*
 * Property attribute holding a NumericValueConverterBehavior. Its internal constructor lets only
 * this assembly apply it.
 */
namespace Zaldaren.Bridgewater.Serialization.Json
{
    [System.AttributeUsage(System.AttributeTargets.Property)]
    internal sealed class JsonNumericValueConverterOverrideAttribute : System.Attribute
    {
        internal JsonNumericValueConverterOverrideAttribute(NumericValueConverterBehavior behavior)
        {
            this.Behavior = behavior;
        }

        internal NumericValueConverterBehavior Behavior { get; }
    }
}
