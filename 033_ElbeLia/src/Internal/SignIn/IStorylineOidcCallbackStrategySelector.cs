using System.Collections.Generic;

namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Selects the loopback listeners used for an OIDC sign-in request.
/// </summary>
public interface IStorylineOidcCallbackStrategySelector
{
    /// <summary>
    /// Selects which loopback listeners should be used for the current OIDC sign-in request.
    /// Order is significant. The first active listener wins.
    /// </summary>
    /// <param name="listeners">The available listeners in preference order.</param>
    /// <returns>The listeners that should be used for this sign-in request.</returns>
    IReadOnlyList<IStorylineOidcLoopbackListener> SelectListenersForSignIn(IEnumerable<IStorylineOidcLoopbackListener> listeners);
}
