/*
 * Walks an exception and its inner-exception chain, looking for a WebException whose HTTP response
 * reports status 407, proxy authentication required.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using System;
using System.Net;

static class ExceptionExtensions
{
    public static bool ContainsProxyError(this Exception exception)
    {
        // The outer exception is checked first, so it must not be null.
        do {
            if ((exception as WebException)?.Response is HttpWebResponse { StatusCode: HttpStatusCode.ProxyAuthenticationRequired }) {
                return true;
            }
            exception = exception.InnerException;
        }
        while (exception != null);
        return false;
    }
}
