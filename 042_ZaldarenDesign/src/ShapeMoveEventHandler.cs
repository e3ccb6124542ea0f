namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for shape move events.
    /// </summary>
    public delegate void ShapeMoveEventHandler(object sender, ShapeMoveEventArgs e);
}
