/*
 * Defines three enums: the entrance and exit animation kinds, the emphasis kinds and the motion
 * path kinds. On ShapeAnimation, each member's Description says which label to show for each side
 * and which member name to pass as a tool call argument. The emphasis and motion enums draw
 * display text from info types, and each of their members names stock images. UseOneOfForSchema is
 * applied only to ShapeAnimation.
 */
using Zaldaren.Attributes;
using Zaldaren.Resources;
using System.ComponentModel;

namespace Zaldaren.Design.Animations
{
    [UseOneOfForSchema]
    public enum ShapeAnimation
    {
        /// <summary>
        /// None is the first member and so has value 0, which makes default(ShapeAnimation) None.
        /// </summary>
        [Description("Removes the animation")]
        None,
        
        [Description("For Entrance and exit, display as 'Fade'")]
        Fade,

        /// <summary>
        /// A single member serves both sides even where the labels differ. The side is passed
        /// separately, as with the exit parameter of IAnimationFactory.CreateAnimation.
        /// </summary>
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
        /// Motion is listed among these kinds even though its description rules it out for entrance
        /// and exit.
        /// </summary>
        [Description("This is not valid for Entrance or Exit")]
        Motion,

        /// <summary>
        /// Last member, with value 16. All values here are implicit, so inserting a member earlier
        /// shifts every later value and any stored integer.
        /// </summary>
        [Description("For Entrance, display as 'Grow'. For Exit, display as 'Shrink'. Use 'GrowShrink' for tool call arguments.")]
        GrowShrink
    }

    /// <summary>
    /// Display text comes from ShapeEmphasisAnimationInfo, and each member names one stock image.
    /// </summary>
    [LocalizableDescription(typeof(ShapeEmphasisAnimationInfo))]
    public enum ShapeEmphasisAnimation
    {
        /// <summary>
        /// Implicit values run from Pulse as 0 to Rotate as 11, so reordering the members changes
        /// them.
        /// </summary>
        [ShapeAnimation(StockImages.EmphasisPulse32x32)] Pulse,
        [ShapeAnimation(StockImages.EmphasisGrow32x32)] Grow,
        [ShapeAnimation(StockImages.EmphasisShrink32x32)] Shrink,
        [ShapeAnimation(StockImages.EmphasisShake32x32)] Shake,
        [ShapeAnimation(StockImages.EmphasisTeeter32x32)] Teeter,
        [ShapeAnimation(StockImages.EmphasisTilt32x32)] Tilt,
        [ShapeAnimation(StockImages.EmphasisTiltGrow32x32)] TiltAndGrow,
        [ShapeAnimation(StockImages.EmphasisFloat32x32)] Float,
        [ShapeAnimation(StockImages.EmphasisElastic32x32)] Elastic,
        [ShapeAnimation(StockImages.EmphasisBounce32x32)] Bounce,
        [ShapeAnimation(StockImages.EmphasisFlash32x32)] Flash,
        [ShapeAnimation(StockImages.EmphasisRotate32x32)] Rotate,
    }

    [LocalizableDescription(typeof(ShapeMotionAnimationInfo))]
    public enum ShapeMotionAnimation
    {
        // motion path animations
        
        Default, 

        /// <summary>
        /// Default, above, has no image attribute and takes value 0, so Lines is 1 and Curve is 10.
        /// Each path member names two stock images, where emphasis members name one.
        /// </summary>
        [ShapeAnimation(StockImages.MotionPathLine18x18, StockImages.MotionPathLine)] Lines,
        [ShapeAnimation(StockImages.MotionPathArc18x18, StockImages.MotionPathArc)] Arcs,
        [ShapeAnimation(StockImages.MotionPathTurn18x18, StockImages.MotionPathTurn)] Turns,
        [ShapeAnimation(StockImages.MotionPathCircle18x18, StockImages.MotionPathCircle)] Circle,
        [ShapeAnimation(StockImages.MotionPathSquare18x18, StockImages.MotionPathSquare)] Square,
        [ShapeAnimation(StockImages.MotionPathEqualTriangle18x18, StockImages.MotionPathEqualTriangle)] EqualTriangle,
        [ShapeAnimation(StockImages.MotionPathTrapezoid18x18, StockImages.MotionPathTrapezoid)] Trapezoid,
        [ShapeAnimation(StockImages.MotionPathFreeform18x18, StockImages.MotionPathFreeform)] Freeform,
        [ShapeAnimation(StockImages.MotionPathScribble18x18, StockImages.MotionPathScribble)] Scribble,
        [ShapeAnimation(StockImages.MotionPathCurve18x18, StockImages.MotionPathCurve)] Curve,
    }
}
