namespace Zaldaren.Package;

/// <summary>
/// The package's main document part.
/// </summary>
public interface IMainPart : IPart
{
}
