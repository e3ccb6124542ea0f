namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for restored shapes.
    /// </summary>
    public delegate void ShapeRestoredEventHandler(object sender, ShapeRestoredEventArgs e);
}
