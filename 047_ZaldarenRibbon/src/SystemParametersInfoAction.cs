namespace Zaldaren.Ribbon;

/// <summary>
/// The SystemParametersInfo actions the ribbon reads.
/// </summary>
internal enum SystemParametersInfoAction
{
    SPI_GETMENUSHOWDELAY = 0x006A,
}
