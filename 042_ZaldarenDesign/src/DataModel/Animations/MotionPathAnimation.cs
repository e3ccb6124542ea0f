/*
 * Shape motion-path animation, built either by copying settings from an IMotionPath or by wrapping
 * an existing MotionPathAnimationModel through the Animation base.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Undo;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Enums;

namespace Zaldaren.Design.DataModel.Animations
{
    internal sealed class MotionPathAnimation : Animation<MotionPathAnimationModel>, IMotionPathAnimation
    {
        public override ShapeAnimation ShapeAnimation
        {
            get { return ShapeAnimation.Motion; }
        }

        public override AnimationType AnimationType
        {
            get { return AnimationType.Shape; }
        }

        /// <summary>
        /// AutoReverse, ReversePath, OrientShapeToPath and VmlPath have no setter, so only the
        /// IMotionPath constructor assigns them; the model constructor leaves them false or null.
        /// </summary>
        public bool AutoReverse { get; }

        public bool ReversePath { get; }

        public bool OrientShapeToPath { get; }
        
        public string VmlPath { get; }
        
        public MotionPathAnimation(IMotionPath motionPath)
        {
            // ReversePath comes from the path's ReversePathDirection, and VmlPath from its Vml
            // text.
            ReversePath = motionPath.ReversePathDirection;
            VmlPath = motionPath.Vml;
            AutoReverse = motionPath.AutoReverse;
            EasingType = motionPath.EasingType;
            EasingDirection = motionPath.EasingDirection;
            Duration = motionPath.AnimationDuration;
            RelativeStartPoint = motionPath.RelativeStartPoint;
            OrientShapeToPath = motionPath.OrientShapeToPath;
        }
        
        public MotionPathAnimation(MotionPathAnimationModel model) : base(model)
        {
        }
    }
}
