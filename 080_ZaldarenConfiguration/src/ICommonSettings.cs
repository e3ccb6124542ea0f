namespace Zaldaren.Configuration;

/// <summary>
/// Settings shared by every product and channel (Software\Zaldaren\Common\Settings).
/// </summary>
public interface ICommonSettings : ISettings
{
}
