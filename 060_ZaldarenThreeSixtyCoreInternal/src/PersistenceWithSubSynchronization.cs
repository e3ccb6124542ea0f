using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Serilog;
using Serilog.Events;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Wraps a type persistence so every load first tries a partial sync; a failing sync never
    /// stops the cached data from loading.
    /// </summary>
    internal sealed class PersistenceWithSubSynchronization<T>: IPersistenceWithSubSynchronization<T>
    {
        private readonly ITypePersistence<T> persistence;
        private readonly IPartialSynchronizer synchronizer;
        private readonly ILogger logger;
        
        public Task SubSynchronization => synchronizer.SubSynchronization;

        public PersistenceWithSubSynchronization(ITypePersistence<T> persistence, IPartialSynchronizer synchronizer, ILogger logger)
        {
            this.persistence = persistence;
            this.synchronizer = synchronizer;
            this.logger = logger;
        }

        public async Task<T> LoadAsync()
        {
            using LoggerActivity _ = logger.StartActivity("LoadAsync");
            // The sync must run before loading so the freshest data is read; when it fails the
            // previously stored values are returned.
            await UpdateAsync().ConfigureAwait(false);
            return await persistence.LoadAsync().ConfigureAwait(false);
        }

        public async Task UpdateAsync()
        {
            using LoggerActivity activity = logger.StartActivity("UpdateAsync");
            
            try
            {
                // Any exception, including cancellation, is swallowed here and only recorded as an
                // error on the tracing activity.
                await synchronizer.PartialSynchronizeAsync().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // This exception is recoverable, so we don't want to inform the user.
                // If we are unable to update with the partial sync, we have the old values and can continue working.
                activity.Complete(LogEventLevel.Error, exception);
            }
        }
    }
}
