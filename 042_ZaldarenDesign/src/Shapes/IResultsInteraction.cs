namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// A results interaction: the shape on a result slide that shows a quiz's outcome. The trigger
    /// wizard looks for slides holding one to offer them as results targets.
    /// </summary>
    public interface IResultsInteraction
    {
    }
}
