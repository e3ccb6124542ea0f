namespace Zaldaren.Doubles;

/// <summary>
/// The operating system as ISystemInformation reports it.
/// </summary>
public interface IOperatingSystem
{
}
