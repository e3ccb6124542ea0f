/*
 * Character image crops with Unknown as 0; there are no XmlEnum names, so XML uses the member
 * names.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum CharacterCropType
    {
        Unknown = 0,
        Headshot = 1,
        Torso = 2,
        Full = 3
    }
}
