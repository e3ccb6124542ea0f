using IdentityModel.Client;

namespace Zaldaren.ThreeSixty.Api
{
    /// Creates an IdentityModel Http Client with the passed in identity server endpoint.
    /// Typed to an interface to hide the static open source open id connect http client
    /// object associated with the endpoint
    public interface IOidcTokenClientFactory
    {
        /// token client created with NoActionHttpsValidationHandler
        TokenClient Create (string tokenEndpoint);

        /// token client created with NoActionHttpsValidationHandler and
        TokenClient Create (string tokenEndpoint, bool refreshTokensOnRequest);
    }
}
