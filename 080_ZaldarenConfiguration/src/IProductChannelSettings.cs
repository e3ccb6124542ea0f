namespace Zaldaren.Configuration;

/// <summary>
/// Settings of this product on this channel (Software\Zaldaren\&lt;product&gt;\&lt;channel segment&gt;\Settings).
/// </summary>
public interface IProductChannelSettings : ISettings
{
}
