/*
 * Gathers computer, device and installed-product details as strings.
 */
namespace Zaldaren.Diagnostics
{
    internal interface IComputerInfoCollector
    {
        string RetrieveComputerInfo();
        string RetrieveDevicesInfo();
        string RetrieveInstalledProductsInfo();
    }
}
