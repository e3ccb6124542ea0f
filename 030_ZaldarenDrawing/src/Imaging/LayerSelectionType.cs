namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Undefined is 0, so an unset type and LayerSelectionEventArgs.Empty both read as Undefined.
    /// </summary>
    public enum LayerSelectionType
    {
        /// <summary>
        /// This should only apply to tools who send a 
        /// <see cref="LayerSelectionEventArgs"/> when the selected
        /// layers are added or removed outside of user interaction.
        /// e.g., resetting the layers collection.
        /// </summary>
        Undefined,
        MouseUp,
        MouseDown,
        Keyboard
    }
}
