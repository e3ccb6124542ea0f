/*
 * Supplies a Flash version string through a single read-only property.
 */
namespace Zaldaren.Model
{
    public interface IFlashVersionProvider
    {
        string FlashVersion { get; }
    }
}
