/*
 * Checks the registry list of file renames queued for the next system start for an entry that
 * contains a given substring.
 */
using System;
using System.Linq;
using Zaldaren.Doubles.Win32;

namespace Zaldaren.ThreeSixty.Facade.Internal
{
    internal interface IPendingFileRenameOperations
    {
        bool HasMatch(string substring);
    }

    internal sealed class PendingFileRenameOperations : IPendingFileRenameOperations
    {
        private readonly IRegistry registry;

        public PendingFileRenameOperations(IRegistry registry)
        {
            this.registry = registry;
        }

        public bool HasMatch(string substring)
        {
            // The value is read as a string array. A missing value or one of another type yields
            // null.
            var fileNames = registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Session Manager", "PendingFileRenameOperations", null) as string[];
            var match = fileNames?.FirstOrDefault(fileName => fileName.Contains(substring, StringComparison.Ordinal));
            // Returns false when the value is absent, when no entry contains the substring, or
            // when the first matching entry is empty.
            return !string.IsNullOrEmpty(match);
        }
    }
}
