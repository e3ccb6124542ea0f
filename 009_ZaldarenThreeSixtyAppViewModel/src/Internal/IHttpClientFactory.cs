/*
 * Produces IHttpClient instances; each result implements IDisposable.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IHttpClientFactory
{
    IHttpClient Create();
}
