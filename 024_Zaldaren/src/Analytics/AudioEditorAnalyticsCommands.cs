namespace Zaldaren.Analytics
{
    /// <summary>
    /// Defines stable Mixpanel <c>command</c> identifiers for
    /// audio editor actions.
    /// </summary>
    /// <remarks>
    /// The command value is the analytics contract. Callers should use these
    /// constants instead of repeating raw strings so Toolbar, context menu,
    /// and Keyboard events stay easy to audit and cannot drift apart through
    /// typos.
    /// </remarks>
    public static class AudioEditorAnalyticsCommands
    {
        /// <summary>
        /// The string values are what reach Mixpanel, so renaming a constant is harmless but
        /// editing its value splits reports into old and new series.
        /// </summary>
        public const string ToolbarCut = "Toolbar.Cut";
        public const string ToolbarCopy = "Toolbar.Copy";
        public const string ToolbarPaste = "Toolbar.Paste";
        public const string ToolbarImport = "Toolbar.Import";
        public const string ToolbarDelete = "Toolbar.Delete";
        public const string ToolbarCrop = "Toolbar.Crop";
        public const string ToolbarSilence = "Toolbar.Silence";
        public const string ToolbarVolume = "Toolbar.Volume";
        public const string ToolbarShowAll = "Toolbar.ShowAll";
        public const string ToolbarZoomSelection = "Toolbar.ZoomSelection";

        /// <summary>
        /// Context menu entries keep their own prefix so the same action can be compared across
        /// toolbar, menu and keyboard entry points.
        /// </summary>
        public const string ContextMenuCut = "ContextMenu.Cut";
        public const string ContextMenuCopy = "ContextMenu.Copy";
        public const string ContextMenuPaste = "ContextMenu.Paste";
        public const string ContextMenuPlay = "ContextMenu.Play";
        public const string ContextMenuDelete = "ContextMenu.Delete";
        public const string ContextMenuCrop = "ContextMenu.Crop";
        public const string ContextMenuSilence = "ContextMenu.Silence";

        /// <summary>
        /// Keyboard shortcuts use the "Keyboard." prefix; Undo and Redo appear here and also
        /// unprefixed below, and the two are separate values.
        /// </summary>
        public const string KeyboardCut = "Keyboard.Cut";
        public const string KeyboardCopy = "Keyboard.Copy";
        public const string KeyboardPaste = "Keyboard.Paste";
        public const string KeyboardDelete = "Keyboard.Delete";
        public const string KeyboardRecord = "Keyboard.Record";
        public const string KeyboardUndo = "Keyboard.Undo";
        public const string KeyboardRedo = "Keyboard.Redo";
        public const string KeyboardSelectAll = "Keyboard.SelectAll";

        /// <summary>
        /// Unprefixed values are for actions not tied to one entry point; keep them distinct from
        /// the prefixed forms above.
        /// </summary>
        public const string Record = "Record";
        public const string Play = "Play";
        public const string Pause = "Pause";
        public const string Stop = "Stop";
        public const string Zoom = "Zoom";
        public const string Undo = "Undo";
        public const string Redo = "Redo";
        public const string Import = "Import";
        public const string Export = "Export";
    }
}
