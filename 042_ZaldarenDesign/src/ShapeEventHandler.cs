namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for shape events.
    /// </summary>
    public delegate void ShapeEventHandler(object sender, ShapeEventArgs e);
}
