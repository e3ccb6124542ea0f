namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for sub-slide events.
    /// </summary>
    public delegate void SubSlideEventHandler(object sender, SubSlideEventArgs e);
}
