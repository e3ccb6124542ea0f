namespace Zaldaren.Design.TabOrder
{
    /// <summary>
    /// A behavior that add additional infomation about how a tab stop is controlled. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// In it's most simple form this controls whether an interaction can automatically
    /// take focus if it is the first tabbable item in the tab order.
    /// </para>
    /// <para>
    /// The <see cref="NeverStop"/> Item is added in 3.2 for interactions to block them
    /// from ever automatically taking focus when the slide changes.
    /// </para>
    /// </remarks>
    public enum InteractionTabStopBehavior
    {
        /// <summary>
        /// The interaction may take focus automatically when it is first in the tab order.
        /// </summary>
        Default,
        /// <summary>
        /// The interaction never takes focus automatically when the slide changes.
        /// </summary>
        NeverStop
    }
}
