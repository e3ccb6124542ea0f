/*
 * Event data carrying the player string whose text changed, exactly as passed to the constructor.
 */
using Zaldaren.Design.Publish.Player;
using System;

namespace Zaldaren.Design.UI.PlayerTemplate;

public sealed class PlayerStringTextChangedEventArgs : EventArgs
{
    public IPlayerString PlayerString { get; }

    public PlayerStringTextChangedEventArgs(IPlayerString playerString)
    {
        PlayerString = playerString;
    }
}
