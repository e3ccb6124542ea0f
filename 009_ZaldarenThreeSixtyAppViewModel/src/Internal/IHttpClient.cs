/*
 * Disposable client whose single operation is an asynchronous GET by URI.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IHttpClient : IDisposable
{
    Task<HttpResponseMessage> GetAsync(Uri uri);
}
