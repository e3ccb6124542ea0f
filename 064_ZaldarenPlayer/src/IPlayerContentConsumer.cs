/*
 * Defines a single callback that receives a built bwContent object.
 */
using Zaldaren.Bridgewater.Player;

namespace Zaldaren.Player;

public interface IPlayerContentConsumer
{
    void Consume(bwContent content);
}
