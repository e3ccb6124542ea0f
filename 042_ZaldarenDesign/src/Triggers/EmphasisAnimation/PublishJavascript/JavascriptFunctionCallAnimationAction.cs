/*
 * Renders a JavaScript function call from a function name and argument texts, joining the
 * arguments with ", " inside parentheses. Arguments are inserted as given, so any quoting must
 * already be part of them.
 */
using System.Collections.Generic;
namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;

public class JavascriptFunctionCallAnimationAction : IJavascriptAnimationAction
{
    public string Function { get; }

    public IEnumerable<string> Arguments { get; }

    public JavascriptFunctionCallAnimationAction(string function, params string[] arguments)
    {
        Function = function;
        Arguments = arguments;
    }

    public string GetJavascriptString()
    {
        var joined = string.Join(", ", Arguments);

        return $"{Function}({joined})";
    }
}
