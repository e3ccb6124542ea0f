/*
 * Lists the template aspect ratios with explicit values, where Unknown is zero and therefore the
 * default.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public enum TemplateAspectRatio
    {
        Unknown = 0,
        FourThree = 1,
        SixteenNine = 2
    }
}
