using System.Linq;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Reads the ruby-cased names of the service's feeds: "storyline_360" becomes "Storyline360",
    /// so that it parses as the enum member of that name; ToRubyCase writes a name so:
    /// "GenerationType" becomes "generation_type".
    /// </summary>
    public static class RubyCaseExtensions
    {
        public static string FromRubyCase(this string value)
        {
            return string.Concat(value.Split('_').Where(word => word.Length > 0).Select(word => char.ToUpperInvariant(word[0]) + word.Substring(1)));
        }

        public static string ToRubyCase(this string value)
        {
            return string.Concat(value.Select((c, i) => char.IsUpper(c) ? (i > 0 ? "_" : string.Empty) + char.ToLowerInvariant(c) : c.ToString()));
        }
    }
}
