namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for reverted Document Model Objects.
    /// </summary>
    public delegate void RevertedEventHandler(object sender, RevertEventArgs e);
}
