namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for shape state events.
    /// </summary>
    public delegate void ShapeStateEventHandler(object sender, ShapeStateEventArgs e);
}
