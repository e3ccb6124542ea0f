/*
 * Adds a Name string to the Guid identity from IIdentifiable.
 */
namespace Zaldaren.Model;

public interface INamedIdentifiable : IIdentifiable
{
    string Name { get; }
}
