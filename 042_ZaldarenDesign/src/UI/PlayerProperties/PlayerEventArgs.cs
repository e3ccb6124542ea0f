namespace Zaldaren.Design.UI.PlayerProperties
{
    /// <summary>
    /// Represents the method that will handle an event raised by a player object, providing access to event data.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data associated with the player event.</param>
    public delegate void PlayerEventHandler(object sender, PlayerEventArgs e);
}
