/*
 * Table styles with explicit values from None 0 to Medium3 6, so reordering keeps their numbers.
 */
namespace Zaldaren.Design;

public enum TableStyle
{
    None = 0,
    Light1 = 1,
    Light2 = 2,
    Light3 = 3,
    Medium1 = 4,
    Medium2 = 5,
    Medium3 = 6
}
