/*
 * Picks which callback listeners sign-in may try: all of them when the URL-scheme check passes,
 * otherwise all but the custom URL scheme listener.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Internal.SignIn
{
    public sealed class StorylineOidcCallbackStrategySelector : IStorylineOidcCallbackStrategySelector
    {
        private readonly System.Func<bool> isUrlSchemeRegisteredForStoryline;

        public IReadOnlyList<IStorylineOidcLoopbackListener> SelectListenersForSignIn(
            IEnumerable<IStorylineOidcLoopbackListener> listeners)
        {
            var allListeners = listeners.ToList();

            if (isUrlSchemeRegisteredForStoryline())
            {
                return allListeners;
            }

            // The input order is kept, so strategy priority survives the filter.
            return allListeners.Where(listener => listener is not StorylineOidcCustomUrlSchemeListener).ToList();
        }
    }
}
