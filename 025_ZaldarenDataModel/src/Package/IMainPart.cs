namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// The package's main part, the one the package relationship points at.
    /// </summary>
    public interface IMainPart : IPart
    {
    }
}
