/*
 * Lists case conversions for text; AsIs is 0 and so is the default.
 */
namespace Zaldaren.DataModel.Enums
{
    
    public enum TextCase
    {
        AsIs,
        Lower,
        Upper,
        Title,
        Sentence,
        Toggle
    }
}
