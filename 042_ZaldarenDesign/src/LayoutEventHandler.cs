namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for layout events.
    /// </summary>
    public delegate void LayoutEventHandler(object sender, LayoutEventArgs e);
}
