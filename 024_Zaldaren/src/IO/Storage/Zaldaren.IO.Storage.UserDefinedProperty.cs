/*
 * Identifies user-defined storage properties; Thumbnail, with value 1, is the only member.
 */
namespace Zaldaren.IO.Storage
{
    public enum UserDefinedProperty
    {
        Thumbnail = 1
    }
}
