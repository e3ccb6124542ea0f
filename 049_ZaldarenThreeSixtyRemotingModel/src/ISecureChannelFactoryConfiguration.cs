/*
 * Provides a base Uri, creates seed strings, and derives a factory Uri from a seed.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ISecureChannelFactoryConfiguration
    {
        string Uri { get; }

        string CreateSeed();

        string CalculateFactoryUri(string seed);
    }
}
