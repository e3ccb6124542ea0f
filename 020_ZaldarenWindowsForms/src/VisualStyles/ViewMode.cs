namespace Zaldaren.Windows.Forms.VisualStyles
{
    // Defining the listview modes
    public enum ViewMode
    {
        // Defining the modes the view mode can be in
        LargeIcon = 28713,
        Details = 28716,
        SmallIcon = 28714,
        List = 28715,
        Tile = 28718,
        Thumbnail = 28717,
    }
}
