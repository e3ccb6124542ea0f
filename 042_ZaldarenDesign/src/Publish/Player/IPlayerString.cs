/*
 * A read-only player string with an id, value, description and product set, also usable as a text
 * block client.
 */
using Zaldaren.Globalization;
using Zaldaren.Model;

namespace Zaldaren.Design.Publish.Player;

public interface IPlayerString : IGenericTextBlockClient
{
    string Id { get; }
    string Value { get; }
    string Description { get; }
    KnownProducts Products { get; }
}
