/*
 * Initialize takes a T. Because T is contravariant, an IInitializable<object> also serves as an
 * IInitializable<string>.
 */
namespace Zaldaren.Model;

public interface IInitializable<in T>
{
    void Initialize(T initializer);
}
