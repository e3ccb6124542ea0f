using System;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// The service publishes its channel factory under <see cref="Uri"/>; each client gets a factory
    /// of its own under a URI made from a fresh seed.
    /// </summary>
    internal sealed class SecureChannelFactoryConfiguration : ISecureChannelFactoryConfiguration
    {
        private readonly string uri;

        public string Uri => uri;

        public SecureChannelFactoryConfiguration(string uri)
        {
            this.uri = uri;
        }

        public string CreateSeed()
        {
            return Guid.NewGuid().ToString("N");
        }

        public string CalculateFactoryUri(string seed)
        {
            return uri + "/" + seed;
        }
    }
}
