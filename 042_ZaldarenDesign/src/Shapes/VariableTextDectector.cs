/*
 * Reports whether plain text references a variable that the project lists as visible for the root
 * slide. Projects without variable-text support, and null or empty text, give false.
 */
using System.Text.RegularExpressions;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design.Shapes
{
    public static class VariableTextDectector
    {

        public static bool IsVariableTextPresent(IProject project, ISlideBase rootSlide, string plainText)
        {

            if (project.Supports(ProjectFeature.VariableText))
            {

                if (string.IsNullOrEmpty(plainText))
                    return false;

                var vars = Regex.Matches(plainText, Variables.VarRefRegex, RegexOptions.Multiline | RegexOptions.CultureInvariant);

                foreach (Match var in vars)
                {
                    // The name comes from the first capture group of each match.
                    var variableName = var.Groups.Count > 0
                                       ? var.Groups[1].Value
                                       : var.Groups[0].Value.Replace("%", "");

                    if (project.Variables.IsVariableInVisibleRefList(rootSlide, variableName))
                    {
                        // Stops at the first match that is in the visible list.
                        return true;
                    }
                }

            }

            return false;
        }

    }
}
