namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for scenes events.
    /// </summary>
    public delegate void ScenesEventHandler(object sender, ScenesEventArgs e);
}
