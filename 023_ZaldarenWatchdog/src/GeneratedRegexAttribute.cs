// The [GeneratedRegex] attribute of .NET 7, which net48 lacks: the watchdog's partial regex methods
// carry it, and RegexGenerator.g.cs holds the members the regex source generator would have made.
namespace System.Text.RegularExpressions;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
internal sealed class GeneratedRegexAttribute : Attribute
{
    public GeneratedRegexAttribute(string pattern)
        : this(pattern, RegexOptions.None)
    {
    }

    public GeneratedRegexAttribute(string pattern, RegexOptions options)
    {
        Pattern = pattern;
        Options = options;
    }

    public string Pattern { get; }

    public RegexOptions Options { get; }
}
