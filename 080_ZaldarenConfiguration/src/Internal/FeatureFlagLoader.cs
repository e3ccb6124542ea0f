/*
 * Builds a map from each top-level JSON key to the set of flag names listed under it. Developer
 * builds read the JSON from a file found near the solution. Other builds read it from an app
 * setting. A missing file or an empty setting gives an empty map.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Configuration.Internal
{
    public static class FeatureFlagLoader
    {
        public static IDictionary<string, ISet<string>> LoadEnabledFeatureFlags()
        {
            string json;

            if (BuildConfiguration.IsDeveloper)
            {
                // When no solution file is found the path is null, which also ends in the empty
                // map, since File.Exists returns false for null.
                var path = GetFeatureFlagsFilePath();
                // Might not exist if gitignored
                if (!File.Exists(path))
                {
                    return new Dictionary<string, ISet<string>>();
                }

                json = File.ReadAllText(path);
            }
            else
            {
                json = ConfigurationManager.AppSettings["featureFlags_flagValues"];
            }

            var result = new Dictionary<string, ISet<string>>();

            // This can happen for release builds, they should be the empty feature flag set
            if (string.IsNullOrEmpty(json))
            {
                return result;
            }

            var jobj = JObject.Parse(json);

            foreach (var datastreamArray in jobj)
            {
                // Values that are not arrays are skipped, and repeated names inside an array
                // collapse into one set entry, e.g. {"a":["x","x"],"b":1} gives a → {x}.
                if (datastreamArray.Value is JArray array)
                {
                    result.Add(datastreamArray.Key, new HashSet<string>(array.Select(flag => flag.Value<string>())));
                }
            }

            return result;
        }

        internal static string GetFeatureFlagsFilePath(string baseDirectory)
        {
            // Walks from the given directory up to the root and stops at the first directory that
            // holds the solution file; returns null if none does.
            for (var directory = new DirectoryInfo(baseDirectory); directory != null; directory = directory.Parent)
            {
                if (File.Exists(Path.Combine(directory.FullName, "Desktop.sln")))
                {
                    return Path.Combine(directory.FullName, "Build", "featureFlags_flagValues.json");
                }
            }

            return null;
        }

        private static string GetFeatureFlagsFilePath()
        {
            return GetFeatureFlagsFilePath(Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()));
        }
    }
}
