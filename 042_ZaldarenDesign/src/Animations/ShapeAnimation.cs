using Zaldaren.Attributes;
using Zaldaren.Resources;
using System.ComponentModel;

namespace Zaldaren.Design.Animations
{
    /// <summary>
    /// The Description texts are written as instructions for tool calls, so they give the exact
    /// value name to pass.
    /// </summary>
    [UseOneOfForSchema]
    public enum ShapeAnimation
    {
        /// <summary>
        /// None is first and therefore the default value, meaning no animation.
        /// </summary>
        [Description("Removes the animation")]
        None,
        
        [Description("For Entrance and exit, display as 'Fade'")]
        Fade,

        [Description("For Entrance, display as 'Fly In'. For Exit, display as 'Fly Out'. Use 'Fly' for tool call arguments.")]
        Fly,
        
        [Description("For Entrance and exit, display as 'Spin'.")]
        Spin,

        [Description("For Entrance, display as 'Grow & Spin'. For Exit, display as 'Shrink & Turn'. Use 'GrowAndTurn' for tool call arguments.")]
        GrowAndTurn,

        [Description("For Entrance, display as 'Float In'. For Exit, display as 'Float Out'. Use 'Float' for tool call arguments.")]
        Float,

        [Description("For Entrance and exit, display as 'Split'.")]
        Split,
        
        [Description("For Entrance and exit, display as 'Wipe'.")]  
        Wipe,
        
        [Description("For Entrance and exit, display as 'Shape'.")] 
        Shape,
        
        [Description("For Entrance and exit, display as 'Wheel'.")]
        Wheel,
        
        [Description("For Entrance and Exit, display as 'Random Bars'. Use 'RandomBars' for tool call arguments.")]
        RandomBars,
        
        [Description("For Entrance and exit, display as 'Zoom'.")]
        Zoom,
        
        [Description("For Entrance and exit, display as 'Swivel'.")]
        Swivel,
        
        [Description("For Entrance and exit, display as 'Bounce'.")]
        Bounce,

        [Description("For Entrance, display as 'Spin & Grow'. For Exit, display as 'Spin & Shrink'. Use 'SpinAndGrow' for tool call arguments.")]
        SpinAndGrow,

        /// <summary>
        /// Motion belongs to this enum but is not valid for entrance or exit.
        /// </summary>
        [Description("This is not valid for Entrance or Exit")]
        Motion,

        [Description("For Entrance, display as 'Grow'. For Exit, display as 'Shrink'. Use 'GrowShrink' for tool call arguments.")]
        GrowShrink
    }

    /// <summary>
    /// Emphasis effects each carry an icon through their ShapeAnimation attribute.
    /// </summary>
    [LocalizableDescription(typeof(ShapeEmphasisAnimationInfo))]
    public enum ShapeEmphasisAnimation
    {
        [ShapeAnimation(StockImages.EmphasisPulse24)] Pulse,
        [ShapeAnimation(StockImages.EmphasisGrow24)] Grow,
        [ShapeAnimation(StockImages.EmphasisShrink24)] Shrink,
        [ShapeAnimation(StockImages.EmphasisShake24)] Shake,
        [ShapeAnimation(StockImages.EmphasisTeeter24)] Teeter,
        [ShapeAnimation(StockImages.EmphasisTilt24)] Tilt,
        [ShapeAnimation(StockImages.EmphasisTiltAndGrow24)] TiltAndGrow,
        [ShapeAnimation(StockImages.EmphasisFloat24)] Float,
        [ShapeAnimation(StockImages.EmphasisElastic24)] Elastic,
        [ShapeAnimation(StockImages.EmphasisBounce24)] Bounce,
        [ShapeAnimation(StockImages.EmphasisFlash24)] Flash,
        [ShapeAnimation(StockImages.EmphasisRotate24)] Rotate,
    }

    /// <summary>
    /// Motion path types each carry a small and a large icon.
    /// </summary>
    [LocalizableDescription(typeof(ShapeMotionAnimationInfo))]
    public enum ShapeMotionAnimation
    {
        // motion path animations
        
        Default, 

        [ShapeAnimation(StockImages.MotionLines16, StockImages.MotionLines24)] Lines,
        [ShapeAnimation(StockImages.MotionArcs16, StockImages.MotionArcs24)] Arcs,
        [ShapeAnimation(StockImages.MotionTurns16, StockImages.MotionTurns24)] Turns,
        [ShapeAnimation(StockImages.MotionCircle16, StockImages.MotionCircle24)] Circle,
        [ShapeAnimation(StockImages.MotionSquare16, StockImages.MotionSquare24)] Square,
        [ShapeAnimation(StockImages.MotionEqualTriangle16, StockImages.MotionEqualTriangle24)] EqualTriangle,
        [ShapeAnimation(StockImages.MotionTrapezoid16, StockImages.MotionTrapezoid24)] Trapezoid,
        [ShapeAnimation(StockImages.MotionFreeform16, StockImages.MotionFreeform24)] Freeform,
        [ShapeAnimation(StockImages.MotionScribble16, StockImages.MotionScribble24)] Scribble,
        [ShapeAnimation(StockImages.MotionCurve16, StockImages.MotionCurve24)] Curve,
    }
}
