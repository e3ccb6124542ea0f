/*
 * Init-only switches selecting which shape properties are gathered for prompt context, all false
 * unless set. A shared All instance turns on bounds, timing, triggers, appearance, animations and
 * text. It leaves Selected, JsonText, WriterText, ShapeEffects, States, AnimationTargets and
 * SelectedShapesOnly false. Two members carry SchemaIgnore in place of a Description.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Context.Args;

internal sealed class ShapeContextArgs
{
    /// <summary>
    /// All does not set this, so the preset leaves it false.
    /// </summary>
    [ProjectModel.SchemaIgnore]
    public bool SelectedShapesOnly { get; init; }
    
    [ProjectModel.SchemaIgnore]
    public static ShapeContextArgs All
    {
        get
        {
            // Created on the first read and cached in the all field, so later reads return that
            // same instance. Because every setter is init-only, no caller can change the shared
            // preset after it is built.
            all ??= new ShapeContextArgs
            {
                Animations = true,
                Appearance = true,
                Bounds = true,
                Text = true,
                Timing = true,
                Triggers = true
            };

            return all;
        }
    }

    /// <summary>
    /// Backing cache for All. It is null until All is first read.
    /// </summary>
    private static ShapeContextArgs all;
    
    [Description("Include width, height, x, and y position, rotation, and z index of shapes")]
    public bool Bounds { get; init; }

    [Description("Include whether each shape is selected (for jq filtering by .selected)")]
    public bool Selected { get; init; }

    [Description("Include start time, duration, and whether the shapes show until the end of the slide or always show")]
    public bool Timing { get; init; }

    [Description("Include triggers on the shape which execute actions on shape events")]
    public bool Triggers { get; init; }
    
    [Description("Include fill and line styles and colors for shapes")]
    public bool Appearance { get; init; }
    
    [Description("Include entrance, exit, and emphasis animations for shapes, and whether shapes support animations")]
    public bool Animations { get; init; }

    [Description("Include text and alt text for shapes")]
    public bool Text { get; init; }

    [Description("Include JSON text for shapes (JSON representation of content format). Only applies when Text is true.")]
    public bool JsonText { get; init; }

    /// <summary>
    /// The All preset leaves both JsonText and WriterText off even though it turns Text on.
    /// </summary>
    [Description("Include each text shape's complete formatted Writer document as WriterText, in place of PlainText. Only applies when Text is true. The full text is always sent: the agent's text limit does not apply, because Writer rewrites whole shapes.")]
    public bool WriterText { get; init; }

    [Description("Include effectSource on each shape when true: a self-referencing shape id token for shapes that have shape effects (shadow, reflection, glow, or soft edges). Use effectSource in jq on another shape to copy those effects.")]
    public bool ShapeEffects { get; init; }

    [Description("Include valid state names for changeShapeState on shapes that support states.")]
    public bool States { get; init; }

    [Description("Include valid OnAnimationComplete targets (entrance, exit, emphasis, motion path) per shape.")]
    public bool AnimationTargets { get; init; }
}
