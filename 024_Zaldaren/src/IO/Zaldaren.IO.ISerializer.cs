/*
 * Converts an object to a string, and a string back into an object of type T.
 */
namespace Zaldaren.IO
{
    public interface ISerializer
    {
        string Serialize(object item);
        T Deserialize<T>(string json);
    }
}
