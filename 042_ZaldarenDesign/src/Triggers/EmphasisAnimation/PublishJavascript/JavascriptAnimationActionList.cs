/*
 * Renders a sequence of animation operations as a JavaScript array literal, joining each
 * operation's text with a comma and newline inside square brackets.
 */
using System.Linq;
using System.Collections.Generic;
namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;

public class JavascriptAnimationActionList : IJavascriptAnimationAction
{
    private readonly IEnumerable<JavascriptAnimationOperation> operations;

    public JavascriptAnimationActionList(IEnumerable<JavascriptAnimationOperation> operations)
    {
        this.operations = operations;
    }

    /// <summary>
    /// An empty sequence yields "[  ]", and a lazy source is enumerated again on every call.
    /// </summary>
    public string GetJavascriptString()
    {
        var strings = this.operations.Select(o => o.GetJavascriptString());
        var joined = string.Join(", \n", strings);

        return $"[ {joined} ]";
    }
}
