/*
 * Declares a single parameterless Initialize method with no result.
 */
namespace Zaldaren.Model;

public interface IInitializable
{
    void Initialize();
}
