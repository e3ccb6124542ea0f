namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    /// <summary>
    /// Tracks keyboard and mouse input to decide whether focus cues appear.
    /// </summary>
    public interface ITabFocusManager
    {
        /// <summary>
        /// Gets a value indicating whether to draw the focus rectangle on the control.
        /// </summary>
        bool DrawFocusRectangle { get; }
        /// <summary>
        /// Keyboard and mouse input are reported separately, so the manager can tell keyboard
        /// navigation from clicks.
        /// </summary>
        void TabPressed();
        void MouseDown();
    }
}
