namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for slide events.
    /// </summary>
    public delegate void SlideEventHandler(object sender, SlideEventArgs e);
}
