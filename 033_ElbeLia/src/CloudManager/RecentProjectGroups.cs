/*
 * Splits recent files into a library group and a local group, keeping the input order within each.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.CloudManager
{
    internal static class RecentProjectGroups
    {
        internal const int MaxLibraryProjects = 5;

        internal static IReadOnlyList<RecentFileGroup> Create(
            IEnumerable<string> files,
            System.Func<string, bool> isLibraryFile,
            string libraryHeading,
            string localHeading)
        {
            var library = new List<string>();
            var local = new List<string>();
            foreach (var file in files)
            {
                (isLibraryFile(file) ? library : local).Add(file);
            }

            // Only the first five library files are kept while every local file stays, and an
            // empty group is dropped, so the result has zero, one or two groups.
            return new[]
            {
                new RecentFileGroup(libraryHeading, library.Take(MaxLibraryProjects).ToList()),
                new RecentFileGroup(localHeading, local)
            }.Where(group => group.Files.Count != 0).ToList();
        }
    }
}
