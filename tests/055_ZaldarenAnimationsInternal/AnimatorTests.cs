using System;
using System.Drawing;
using System.Linq;
using Xunit;
using Zaldaren.Animations;
using Zaldaren.Animations.Internal;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Transitions;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

namespace Zaldaren.Tests.ZaldarenAnimationsInternal
{
    public class AnimatorTests
    {
        // The model's animation, as the editor hands it to the player's animators.
        private sealed class ModelAnimation : ISpinAnimation, IMotionPathAnimation, IFlyAnimation
        {
            public string Id { get; set; } = "Entrance";
            public AnimationType AnimationType { get; set; }
            public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(1);
            public EasingType EasingType { get; set; } = EasingType.Cubic;
            public EasingDirection EasingDirection { get; set; }
            public bool RelativeStartPoint { get; set; }
            public bool Exit { get; set; }
            public bool IsMotionPath { get; set; }
            public bool IsEmphasis { get; set; }
            public bool AllowFullMaskUsage { get; set; }
            public bool ShowUntilEnd { get; set; }
            public bool AnimateTextInReverse { get; set; }
            public AnimationAfterEffect AnimationAfterEffect { get; set; }
            public AnimationTextUnitEffect AnimationTextUnitEffect { get; set; } = AnimationTextUnitEffect.ByCharacter;
            public AnimateByLevel BuildByLevelEffect { get; set; }
            public Color DimColor { get; set; }
            public int Degrees { get; set; }
            public bool Grow { get; set; }
            public string VmlPath { get; set; }
            public bool AutoReverse { get; set; }
            public bool OrientShapeToPath { get; set; }
            public Direction Direction { get; set; }
        }

        private static bwVectorShape Shape() => new bwVectorShape("shape1", 100, 50, 200, 100, 1);

        [Fact]
        public void SpinBecomesARotationTweenOverTheGivenDegrees()
        {
            var shape = Shape();
            new SpinAnimator(new ModelAnimation { Degrees = 360 }).Animate(new AnimatableStageObject(shape, new Size(720, 540)));

            var tween = Assert.Single(shape.Animations).Tweens.Single(t => t.TweenRotation != null);
            var segment = Assert.Single(tween.TweenRotation.Segments);
            Assert.Equal("0", segment.StartRotation);
            Assert.Equal("360", segment.EndRotation);
            Assert.Equal(1000, tween.Duration);
        }

        [Fact]
        public void MotionPathBecomesAPositionTweenAlongThePath()
        {
            var shape = Shape();
            var animation = new ModelAnimation { Id = "path1", IsMotionPath = true, VmlPath = "M 0 0 L 0.25 0.5 E" };
            new MotionPathAnimator(animation).Animate(new AnimatableStageObject(shape, new Size(720, 540)));

            var tween = Assert.Single(shape.Animations).Tweens.Single(t => t.TweenPosition != null);
            var segment = Assert.Single(tween.TweenPosition.Segments);
            Assert.NotEqual((segment.AnchorA.x, segment.AnchorA.y), (segment.AnchorB.x, segment.AnchorB.y));
        }
    

        [Fact]
        public void FlyInFromTheLeftStartsTheShapeOffStageAndEndsWhereItRests()
        {
            var shape = Shape();
            var animation = new ModelAnimation { AnimationType = AnimationType.Fly, Direction = Direction.Left };
            AnimatorFactory.CreateAnimator(animation).Animate(new AnimatableStageObject(shape, new Size(720, 540)));

            var tween = Assert.Single(shape.Animations).Tweens.Single(t => t.TweenPosition != null);
            var segment = Assert.Single(tween.TweenPosition.Segments);
            // Relative to the shape's own place (100, 50): it starts a whole width left of the stage.
            Assert.True(100 + float.Parse(segment.AnchorA.dx, System.Globalization.CultureInfo.InvariantCulture) <= -200);
            Assert.Equal(("0", "0", "0"), (segment.AnchorA.dy, segment.AnchorB.dx, segment.AnchorB.dy));
        }

        [Fact]
        public void CreditsExitScrollsTheShapeUpwardLikeTheEntrance()
        {
            var shape = Shape();
            var animation = new ModelAnimation { AnimationType = AnimationType.Credits, Exit = true };
            AnimatorFactory.CreateAnimator(animation).Animate(new AnimatableStageObject(shape, new Size(720, 540)));

            var tween = Assert.Single(shape.Animations).Tweens.Single(t => t.TweenPosition != null);
            var segment = Assert.Single(tween.TweenPosition.Segments);
            // Starts lower on the stage than it ends.
            Assert.True(float.Parse(segment.AnchorA.y, System.Globalization.CultureInfo.InvariantCulture)
                > float.Parse(segment.AnchorB.y, System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void HideAfterAnimationOnAShapeWithoutTextBuildsItsDimAnimation()
        {
            var shape = Shape();
            var animation = new ModelAnimation { AnimationType = AnimationType.Fade, AnimationAfterEffect = AnimationAfterEffect.HideAfterAnimation, AnimationTextUnitEffect = AnimationTextUnitEffect.None };
            AnimatorFactory.CreateAnimator(animation).Animate(new AnimatableStageObject(shape, new Size(720, 540)));

            Assert.Equal(2, shape.Animations.Count);
            Assert.All(shape.Animations, a => Assert.Equal(eAnimateByType.letter, a.AnimateBy));
        }

        [Fact]
        public void StageToLocalUndoesLocalToStageThroughNestedParents()
        {
            var outer = new bwVectorShape("outer", 100, 50, 400, 300, 1) { Rotation = 90 };
            var inner = new bwVectorShape("inner", 40, 20, 200, 100, 1) { ObjectParent = outer };
            var shape = new bwVectorShape("shape1", 10, 10, 50, 50, 1) { ObjectParent = inner };
            var points = new[] { new PointF(5, 7) };

            Transform.CreateLocalToStageTransformMatrix(shape).TransformPoints(points);
            Transform.CreateStageToLocalTransformMatrix(shape).TransformPoints(points);

            Assert.Equal(5, points[0].X, 3);
            Assert.Equal(7, points[0].Y, 3);
        }

        [Fact]
        public void PushTransitionSlidesTheNewSlideInFromItsSide()
        {
            var slide = new bwSlide { Width = 720, Height = 540 };
            var push = new PushTransition { Direction = Direction.Right };
            var transition = push.CreateTransition("enterTransition", TimeSpan.FromMilliseconds(500), null);
            AnimatorFactory.CreateAnimator(transition).Animate(new AnimatableSlide(slide, transition));

            Assert.Equal((int)eTransType.tween, slide.TransitionType);
            var animation = Assert.Single(slide.Animations);
            Assert.Equal(slide.ShowAnimationId, animation.Id);
            var tween = animation.Tweens.Single(t => t.TweenPosition != null);
            var segment = Assert.Single(tween.TweenPosition.Segments);
            Assert.Equal(("720", "0"), (segment.AnchorA.x, segment.AnchorA.y));
            Assert.Equal(("0", "0"), (segment.AnchorB.x, segment.AnchorB.y));
            Assert.Equal(500, tween.Duration);
        }
    }
}
