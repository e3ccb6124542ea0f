#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.Model.CloudProjects
{
    /// <summary>
    /// Keeps enough local state to draw a Cloud Projects row when the platform is briefly unreachable.
    /// </summary>
    public sealed class CloudProjectTitles
    {
        private const string TitleExtension = ".txt";

        private readonly string directory;

        public CloudProjectTitles(string directory)
        {
            this.directory = directory;
        }

        public bool TrySave(string projectId, string title)
        {
            // An empty title saves nothing, since TryLoad reports an empty file as "no title"
            // anyway.
            if (string.IsNullOrEmpty(title))
            {
                return false;
            }

            try
            {
                // Written atomically so a concurrent LoadAll never reads a half-written title.
                CloudProjectFileWriter.WriteAllTextAtomically(GetPath(projectId), title);
                return true;
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                return false;
            }
        }

        public bool TryLoad(string projectId, out string? title)
        {
            title = null;

            try
            {
                var path = GetPath(projectId);
                // A missing file leaves the title null and returns false without throwing.
                if (File.Exists(path))
                {
                    title = File.ReadAllText(path);
                }
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                return false;
            }

            // An existing but empty file counts as "no title", matching TrySave's refusal to store
            // one.
            return !string.IsNullOrEmpty(title);
        }

        public bool TryDelete(string projectId) => FileHelper.TryDelete(GetPath(projectId));

        public IReadOnlyDictionary<string, string> LoadAll()
        {
            var titles = new Dictionary<string, string>(StringComparer.Ordinal);
            try
            {
                // Only valid project ids: the directory can hold nothing else we wrote, but something else could put
                // a file here. A name that isn't a project id has no catalog row to attach to anyway.
                foreach (var path in Directory.EnumerateFiles(directory, "*" + TitleExtension))
                {
                    var projectId = Path.GetFileNameWithoutExtension(path);
                    if (CloudProjectPaths.IsValidProjectId(projectId) && TryLoad(projectId, out var title))
                    {
                        // TryLoad returned true, so the title is non-empty.
                        titles[projectId] = title!;
                    }
                }
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                // A title is a cache. Projects still draw from ids and timestamps, and the list must stay usable
                // while the platform is unreachable, so an unreadable directory is not an error.
            }

            return titles;
        }

        private string GetPath(string projectId) => Path.Combine(directory, projectId + TitleExtension);
    }
}
