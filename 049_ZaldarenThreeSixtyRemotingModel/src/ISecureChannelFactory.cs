/*
 * Creates a channel for a seed and client info, and destroys it by the same seed.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ISecureChannelFactory
    {
        void CreateChannel(string seed, IClientInfo clientInfo);

        void DestroyChannel(string seed);
    }
}
