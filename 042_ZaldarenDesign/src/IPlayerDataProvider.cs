/*
 * Holds a gettable and settable IPlayerData instance.
 */
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design;

public interface IPlayerDataProvider
{
    #region properties

    IPlayerData PlayerData { get;  set; }
    #endregion
}
