namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for reverting Document Model Objects.
    /// </summary>
    public delegate void RevertingEventHandler(object sender, RevertEventArgs e);
}
