/*
 * Assigns numbering data to a built bwContent object.
 */
using Zaldaren.Bridgewater.Player;

namespace Zaldaren.Player;

public interface ISlideNumbering
{
    void AssignNumberingData(bwContent content);
}
