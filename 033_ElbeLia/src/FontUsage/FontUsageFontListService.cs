/*
 * Loads the installed font family names on a background thread and caches them. EnsureLoadedAsync
 * starts a load unless one has completed; until then FontNames returns an empty array. Every read
 * and write of the cached list and flag happens under loadLock.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Drawing.Text;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.FontUsage
{
    internal sealed class FontUsageFontListService : IFontUsageFontListService
    {
        private readonly object loadLock = new object();
        private IReadOnlyList<string> fontNames = System.Array.Empty<string>();
        private bool isLoaded;

        public IReadOnlyList<string> FontNames
        {
            get
            {
                lock (loadLock)
                {
                    return fontNames;
                }
            }
        }

        public Task EnsureLoadedAsync(CancellationToken cancellationToken)
        {
            // Only the flag check is locked. Calls made before a load completes each run
            // LoadAsync, and each completed load replaces the list.
            lock (loadLock)
            {
                if (isLoaded)
                {
                    return Task.CompletedTask;
                }
            }

            return LoadAsync(cancellationToken);
        }

        private async Task LoadAsync(CancellationToken cancellationToken)
        {
            var names = await BuildNamesAsync(cancellationToken).ConfigureAwait(false);

            lock (loadLock)
            {
                fontNames = names;
                isLoaded = true;
            }
        }

        private static async Task<IReadOnlyList<string>> BuildNamesAsync(CancellationToken cancellationToken)
        {
            // Awaiting TaskScheduler.Default switches to a thread-pool thread, so the enumeration
            // below runs off the caller's thread.
            await TaskScheduler.Default;
            // Cancellation is checked once, before the enumeration starts.
            cancellationToken.ThrowIfCancellationRequested();

            var names = new string[Fonts.Definitions.Count];
            var index = 0;
            foreach (GdiFont definition in Fonts.Definitions.FontFamilies)
            {
                names[index++] = definition.Name;
            }

            return names;
        }
    }
}
