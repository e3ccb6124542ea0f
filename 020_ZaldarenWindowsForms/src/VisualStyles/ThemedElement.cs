/*
 * Themed element kinds numbered explicitly from 0 to 23, in alphabetical order from Button to
 * Window, so the values stay the same even if members are moved in source.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    // Defining the different visual style elements
    public enum ThemedElement
    {
        Button = 0,
        Clock = 1,
        ComboBox = 2,
        Edit = 3,
        ExplorerBar = 4,
        Header = 5,
        ListView = 6,
        Menu = 7,
        Page = 8,
        Progress = 9,
        Rebar = 10,
        ScrollBar = 11,
        Spin = 12,
        StartPanel = 13,
        Status = 14,
        Tab = 15,
        TaskBand = 16,
        TaskBar = 17,
        ToolBar = 18,
        ToolTip = 19,
        TrackBar = 20,
        TrayNotify = 21,
        TreeView = 22,
        Window = 23
    }
}
