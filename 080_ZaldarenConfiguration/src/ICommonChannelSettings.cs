namespace Zaldaren.Configuration;

/// <summary>
/// Settings shared by the products of one subscription channel
/// (Software\Zaldaren\Common\&lt;CHANNEL&gt;\Settings); the feature-flag overrides live here.
/// </summary>
public interface ICommonChannelSettings : ISettings
{
}
