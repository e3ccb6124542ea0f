/*
 * Keeps a detailed API logging state per key in the base class's file-backed config store, under
 * the file name below. Each state is stored as its enum name and parsed back when read.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Doubles.IO;

using System;


namespace Zaldaren.Configuration.Internal
{
    internal sealed class FileSystemDetailedDetailedApiLoggingParser : FileSystemConfigParser, IFileSystemDetailedApiLoggingParser
    {
        protected override string FileName => "detailedApiLogging";

        public FileSystemDetailedDetailedApiLoggingParser(
            IFileSystem fileSystem,
            ISubscriptionChannelInformation subscriptionChannelInformation) : base(fileSystem, subscriptionChannelInformation)
        {
        }

        public DetailedApiLoggingState? GetEnabledState(string key)
        {
            var value = GetValueCore(key);

            // A null or unparseable value gives null. Because SetEnabledState stores Off as null,
            // reading back Off also gives null.
            return Enum.TryParse(value, out DetailedApiLoggingState state) ? state : (DetailedApiLoggingState?)null;
        }

        public void SetEnabledState(string key, DetailedApiLoggingState state)
        {
            SetValueCore(key, state == DetailedApiLoggingState.Off ? null : state.ToString());
        }
    }
}
