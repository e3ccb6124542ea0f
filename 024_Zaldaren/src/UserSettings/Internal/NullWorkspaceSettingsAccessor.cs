/*
 * Implements workspace settings access that keeps nothing: Read returns null for any key, and
 * Write and Save discard their calls.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Model;
using Zaldaren.UserSettings;

namespace Zaldaren.UserSettings.Internal
{
    internal sealed class NullWorkspaceSettingsAccessor : IWorkspaceSettingsAccessor
    {
        public string Read(string key) => null;

        public void Write(string key, object value)
        {
            // no-op
        }

        public void Save()
        {
            // no-op
        }
    }
}
