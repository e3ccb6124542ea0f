using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace Zaldaren.Tests.Wpf
{
    /// <summary>
    /// Every WPF view's InitializeComponent loads its markup from the URI it names: the BAML must stand in
    /// the assembly that URI names, under the URI's path. Read from the built library's resources and from
    /// the views' generated halves (the markup compiler's) and written ones, without running WPF.
    /// </summary>
    public sealed class ViewMarkupTests
    {
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

        private static readonly Regex ResourceLocater = new Regex("new System\\.Uri\\(\\(?\"/([^;\"]+);component/([^\"]+)\\.xaml\"");

        // The markup compiler splits a long URI into concatenated pieces.
        private static readonly Regex Concatenation = new Regex("\"\\s*\\+\\s*\"");

        [Fact]
        public void EveryViewsMarkupIsInTheAssemblyItsInitializeComponentNames()
        {
            var library = typeof(Zaldaren.Model.Product).Assembly;
            var baml = new HashSet<string>();
            using (var stream = library.GetManifestResourceStream(library.GetName().Name + ".g.resources"))
            {
                Assert.NotNull(stream);
                using (var reader = new ResourceReader(stream))
                {
                    foreach (DictionaryEntry entry in reader)
                    {
                        baml.Add((string)entry.Key);
                    }
                }
            }

            // With the parts' written halves (the 360 app's views, whose generated code the library leaves out),
            // but for the files the build leaves out.
            var leftOut = new HashSet<string>(File.ReadAllLines(Path.Combine(Root, "build/left-out.txt")).Select(line => line.Split('#')[0].Trim()));
            var written = Directory.GetDirectories(Root, "???_*")
                .SelectMany(part => Directory.GetFiles(Path.Combine(part, "src"), "*.cs", SearchOption.AllDirectories))
                .Where(file => !leftOut.Contains(file.Substring(Root.Length + 1).Replace('\\', '/')));
            var generated = Directory.GetFiles(Path.Combine(Root, "library/obj/Debug/net48"), "*.g.cs", SearchOption.AllDirectories)
                .Concat(written);
            var wanted = generated
                .SelectMany(file => ResourceLocater.Matches(Concatenation.Replace(File.ReadAllText(file), string.Empty)).Cast<Match>().Select(match => (file, assembly: match.Groups[1].Value, path: match.Groups[2].Value)))
                .ToList();

            Assert.True(wanted.Count > 170, $"{wanted.Count} views");
            var missing = wanted
                .Where(view => view.assembly != library.GetName().Name || !baml.Contains(view.path.ToLowerInvariant() + ".baml"))
                .Select(view => $"{view.file}: /{view.assembly};component/{view.path}.xaml")
                .ToList();
            Assert.True(missing.Count == 0, string.Join(Environment.NewLine, missing));
        }
    }
}
