using System;


namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// Combination of options to the menu API functions
    /// </summary>
    [Flags]
    public enum MenuFlags : uint
    {
        /// <summary>
        /// The uIDItem parameter contains the identifier of the menu item. This is the default if neither MF_BYCOMMAND nor MF_BYPOSITION is set.
        /// <para>MSDN: http://msdn.microsoft.com/library/windows/desktop/ms647616(v=vs.85).aspx#dwIDNewItem_dfn</para>
        /// <para>Microsoft Design Guidelines: http://msdn.microsoft.com/en-us/library/windows/desktop/dn742465.aspx#PopupCommandIDs</para>
        /// </summary>
        ByCommand = 0u,

        /// <summary>
        /// The uIDItem parameter contains the zero-based relative position of the new menu imte. To insert the item at the end of the menu, set uIDItem to -1.
        /// </summary>
        ByPosition = 0x00000400,

        /// <summary>
        /// Use a bitmap as the item. The lpNewItem parameter contains a handle to the bitmap.
        /// </summary>
        Bitmap = 0x00000004,

        /// <summary>
        /// Place a check mark next to the item. If your application provides check-mark bitmaps (see SetMenuItemBitmaps), this flag displays the selected bitmap next to the menu item.
        /// </summary>
        Checked = 0x00000008,

        /// <summary>
        /// Disable the menu item so that it cannot be selected, but the flag does not gray it.
        /// </summary>
        Disabled = 0x00000002,

        /// <summary>
        /// Enable the menu item and restore it from its grayed state so that it can be selected. This is the default state.
        /// </summary>
        Enabled = 0x00000000,

        /// <summary>
        /// Disable the menu item and gray it so that it cannot be selected.
        /// </summary>
        Grayed = 0x00000001,

        MF_BYCOMMAND = ByCommand, MF_DISABLED = Disabled, MF_GRAYED = Grayed,

        /// <summary>
        /// Place the item on a new line (for menu bar items) or in a new column (for a drop-down menu, submenu, or shortcut menu). For a drop-down menu, submenu, or shortcut menu, a vertical line separates the new column from the old.
        /// </summary>
        MenuBarBreak = 0x00000020,

        /// <summary>
        /// Place the item in a new line (for menu bar items) or in a new column (for a drop-down menu, submenu, or shortcut menu) without separating columns.
        /// </summary>
        MenuBreak = 0x00000040,

        /// <summary>
        /// Specifies that the item is an owner-drawn item. Before the menu is displayed for the first time, the window that owns the menu receives a WM_MEASUREITEM message to retrieve the width and height of the menu item. The WM_DRAWITEM message is then sent to the window procedure of the owner window whenever the appearance of the menu item must be updated.
        /// <para>Microsoft Design Guidelines: https://msdn.microsoft.com/en-us/library/windows/desktop/ff468837.aspx#ownerdraw</para>
        /// </summary>
        OwnerDraw = 0x00000100,

        /// <summary>
        /// Specifies that the item opens a drop-down menu or submenu.
        /// <para>Microsoft Design Guidelines: http://msdn.microsoft.com/en-us/library/windows/desktop/dn742465.aspx#PopupCommandIDs</para>
        /// </summary>
        Popup = 0x00000010,

        /// <summary>
        /// Draws a horizontal dividing line. This flag is used only in a drop-down menu, submenu, or shortcut menu. The line cannot be grayed, disabled, or highlighted. The lpNewItem and uIDNewItem parameters are ignored.
        /// </summary>
        Separator = 0x00000800,

        /// <summary>
        /// Display the item using a text string. The lpNewItem parameter is the pointer to a null-terminated string.
        /// </summary>
        String = 0x00000000,

        /// <summary>
        /// Do not place a check mark next to the item (default). If your application supplies check-mark bitmaps (see the SetMenuItemBitmaps function), this flag displays the clear bitmap next to the menu item.
        /// </summary>
        Unchecked = 0x00000000,
    }

    /// <summary>
    /// Options to the MessageBeep API function
    /// </summary>
    public enum MessageBeepType : int
    {
        /// <summary>
        /// Simple beep.
        /// </summary>
        Default = -1,

        /// <summary>
        /// Winforms MessageBoxIcon.Error
        /// </summary>
        Error = 16,

        /// <summary>
        /// Winforms MessageBoxIcon.Question
        /// </summary>
        Question = 32,

        /// <summary>
        /// Winforms MessageBoxIcon.Warning
        /// </summary>
        Warning = 48,

        /// <summary>
        /// Winforms MessageBoxIcon.Information and MessageBoxIcon.Asterisk
        /// </summary>
        Information = 64,

        /// <summary>
        /// Default message beep
        /// </summary>
        Ok = 0,
    }

    /// <summary>
    /// Reset is zero, so it is the value of an unset field.
    /// </summary>
    public enum MessageFilterFlags
    {
        /// <summary>
        /// allow the message to proceed normally
        /// </summary>
        Allow = 1,

        /// <summary>
        /// block the message
        /// </summary>
        Block = 2,

        Reset = 0
    }
}
