/*
 * Remote call that pings a URI and signals completion through a source.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IAuthenticatedPingback
    {
        void Pingback(System.Uri pingbackUri, MarshalableCompletionSource marshalableCompletionSource);
    }
}
