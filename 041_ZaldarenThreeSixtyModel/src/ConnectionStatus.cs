namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Tells us how connected we are to the Zaldaren Core Services
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// Disconnected is the default value.
        /// </summary>
        Disconnected,
        Unavailable,
        Connected,
        Down = Unavailable,
        Up = Connected
    }
}
