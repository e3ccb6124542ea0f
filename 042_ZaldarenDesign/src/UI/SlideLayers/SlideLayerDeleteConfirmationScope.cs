namespace Zaldaren.Design.UI.SlideLayers
{
    /// <summary>
    /// Tracks delete operations that must bypass the user-confirmation prompt.
    /// Project setting <see cref="Zaldaren.Configuration.IProjectSettings.IsUserConfirmationRequested"/> remains the global switch for wherever prompts exist.
    /// Scopes are re-entrant and thread-static.
    /// </summary>
    public static class SlideLayerDeleteConfirmationScope
    {
        /// <summary>
        /// Each thread has its own count, so a scope on one thread never suppresses prompts on
        /// another.
        /// </summary>
        [System.ThreadStatic]
        private static int suppressDepth;

        /// <summary>
        /// Scopes nest. Suppression lasts until every Enter on this thread has been matched by a
        /// Dispose.
        /// </summary>
        public static bool IsSuppressed => suppressDepth > 0;

        public static System.IDisposable Enter()
        {
            suppressDepth++;
            return new Handle();
        }

        private sealed class Handle : System.IDisposable
        {
            private bool disposed;

            public void Dispose()
            {
                // A second Dispose is ignored so the depth cannot be decremented twice.
                if (disposed) return;
                disposed = true;
                suppressDepth--;
            }
        }
    }
}
