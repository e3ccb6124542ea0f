/*
 * Holds a player type string that can be changed asynchronously, and raises PlayerTypeChanged so
 * listeners can react.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.UI.PlayerProperties
{
    public interface IPlayerStyleProvider
    {
        string PlayerType { get; }
        Task SetPlayerTypeAsync(string playerType);
        event EventHandler PlayerTypeChanged;
    }
}
