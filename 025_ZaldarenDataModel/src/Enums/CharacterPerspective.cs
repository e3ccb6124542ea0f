/*
 * Three viewing angles for a character; Front is 0 and therefore the default.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum CharacterPerspective
    {
        Front = 0,
        Left = 1,
        Right = 2,
    }
}
