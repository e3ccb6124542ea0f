namespace Zaldaren.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Type of an animation.
    /// </summary>
    public enum AnimationType
    {
        /// <summary>
        /// Simple entrance animation.
        /// </summary>
        Entrance,
        /// <summary>
        /// Simple exit animation.
        /// </summary>
        Exit
    }
}
