using Zaldaren.ThreeSixty.Api;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    // persists static config instances that will be remain alive for the lifetime of the application
    // this removes the need for these configurations to participate in the dependency injection scopes
    internal static class Instances
    {
        internal static IHttpConfiguration HttpConfiguration { get; set; }
    }
}
