/*
 * Builds JavaScript object literals that describe one animation step, such as a scale, translate,
 * rotate or opacity value, and renders them as text. Each instance holds one or more name and
 * value components. Most static factories wrap a JavaScript variable name in a template literal,
 * so the amount is read when the script runs. Only TiltAndGrow puts two components into one
 * object.
 */
using System.Linq;
using System.Collections.Generic;
namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;

public class JavascriptAnimationOperation
{
    public const string ScaleOperation = "scale";
    public const string TranslateOperation = "translate";
    public const string RotateOperation = "rotate";
    public const string OpacityOperation = "opacity";

    /// <summary>
    /// Components render in stored order, and the private params constructor is what lets a factory
    /// combine several.
    /// </summary>
    private readonly IEnumerable<OperationComponent> components;

    public JavascriptAnimationOperation(string operation, string parameters)
        : this(new OperationComponent(operation, parameters))
    {
    }

    private JavascriptAnimationOperation(params OperationComponent[] components)
        : this(components.AsEnumerable())
    {
    }

    private JavascriptAnimationOperation(IEnumerable<OperationComponent> components)
    {
        this.components = components;
    }

    /// <summary>
    /// Joins the components with ", " inside braces, so ScaleUp("growAmount") renders as {scale:
    /// `${1 + growAmount}` }.
    /// </summary>
    public string GetJavascriptString()
    {
        return "{" + string.Join(", ", this.components.Select(c => c.GetJavascriptString())) + " }";
    }

    public static JavascriptAnimationOperation ScaleBack()
    {
        return new JavascriptAnimationOperation(ScaleOperation, parameters: "'1'");
    }

    public static JavascriptAnimationOperation ScaleUp(string variableName)
    {
        // The doubled braces escape to a literal ${...}, so with "growAmount" the parameter text
        // is `${1 + growAmount}`. Any JavaScript expression can be passed in place of a name.
        return new JavascriptAnimationOperation(ScaleOperation, $"`${{1 + {variableName}}}`");
    }

    public static JavascriptAnimationOperation ScaleDown(string variableName)
    {
        return new JavascriptAnimationOperation(ScaleOperation, $"`${{1 - {variableName}}}`");
    }

    public static JavascriptAnimationOperation TranslateBack()
    {
        return new JavascriptAnimationOperation(TranslateOperation, "'0 0'");
    }

    public static JavascriptAnimationOperation TranslateLeft(string variableName)
    {
        // For "shakeAmount" this gives `-${shakeAmount}px 0`, a negated horizontal pixel offset
        // with no vertical move.
        return new JavascriptAnimationOperation(TranslateOperation, $"`-${{{variableName}}}px 0`");
    }

    public static JavascriptAnimationOperation TranslateRight(string variableName)
    {
        return new JavascriptAnimationOperation(TranslateOperation, $"`${{{variableName}}}px 0`");
    }

    public static JavascriptAnimationOperation TranslateUp(string variableName)
    {
        return new JavascriptAnimationOperation(TranslateOperation, $"`0 -${{{variableName}}}px`");
    }

    public static JavascriptAnimationOperation RotateBack()
    {
        return new JavascriptAnimationOperation(RotateOperation, "'0deg'");
    }

    public static JavascriptAnimationOperation Rotate(bool positive, string variableName)
    {
        // An empty sign leaves the angle as given; with positive false and "tiltAmount" the text
        // is `-${tiltAmount}deg`.
        var sign = positive ? string.Empty : "-";

        return new JavascriptAnimationOperation(RotateOperation, $"`{sign}${{{variableName}}}deg`");
    }

    public static JavascriptAnimationOperation Opacity(float value)
    {
        // The float is written unquoted with the current culture's formatting, so 1f and 0f render
        // as 1 and 0.
        return new JavascriptAnimationOperation(OpacityOperation, $"{value}");
    }

    public static JavascriptAnimationOperation TiltAndGrow(bool positive, string tiltVariableName, string growVariableName)
    {
        var sign = positive ? string.Empty : "-";

        // Both components land in one object, for example {rotate: `${tiltAmount}deg`, scale: `${1
        // + growAmount}` }.
        var tiltComponent = new OperationComponent(RotateOperation, $"`{sign}${{{tiltVariableName}}}deg`");
        var growComponent = new OperationComponent(ScaleOperation, $"`${{1 + {growVariableName}}}`");

        return new JavascriptAnimationOperation(tiltComponent, growComponent);
    }

    private sealed class OperationComponent
    {
        private readonly string operation;
        private readonly string parameters;

        public OperationComponent(string operation, string parameters)
        {
            this.operation = operation;
            this.parameters = parameters;
        }

        public string GetJavascriptString()
        {
            return $"{this.operation}: {this.parameters}";
        }
    }
}
