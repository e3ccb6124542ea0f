/*
 * Lists shadow settings for a text style; Default is 0, None is 1.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum TextStyleShadowStyle
    {
        Default = 0, 
        None = 1
    }

}
