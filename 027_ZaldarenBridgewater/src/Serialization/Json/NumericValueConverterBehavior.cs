/*
 * Offers two numeric conversion modes: Default and HighPrecision.
 */
namespace Zaldaren.Bridgewater.Serialization.Json
{
    enum NumericValueConverterBehavior
    {
        Default,
        HighPrecision
    }
}
