/*
 * Write side of serialization: stores each value under an entry name.
 */
namespace Zaldaren.Runtime.Serialization
{
    public interface ISerializationContext
    {
        void AddValue<T>(string entryName, T value);
    }
}
