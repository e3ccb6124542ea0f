/*
 * Slides an element horizontally by its own width into or out of its place, as a masked animation.
 * On entrance, when the element allows full mask usage, it also adds a mask tween that fills from
 * the left; exits fade instead, through ShouldFade.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class EaseAnimator : MaskAnimator
    {
        protected override bwTweenMask AddTweenMask(IAnimatable animatable)
        {
            // Returns null, adding no mask tween, for exits or when full mask usage is not
            // allowed.
            if (animatable.AllowFullMaskUsage && !Animation.Exit)
            {
                var tween = new bwTweenMask(Duration, eEasingType.circular, eEasingDirection.easeout, eMaskType.MaskLogoTextSingle, eMaskEffectType.FillBlockLeft);
                tween.Settings.Add(new bwMaskSetting(eMaskSettingName.MaskLogoTextEffectValue, eMaskSettingValue.MaskTutorialNormalTextLength));
                return tween;
            }

            return null;
        }

        protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
        {
            var width = animatable.LocalGeometry.BoundingBox.Width;
            // Entrance moves from one width left of the rotated origin to the origin, and exit
            // reverses this. Example: origin X 300 and width 120 give 180 to 300 on entrance and
            // 300 to 180 on exit.
            var horizontal1 = (Animation.Exit)
                ? animatable.StageGeometry.RotatedOrigin.X
                : animatable.StageGeometry.RotatedOrigin.X - width;
            var horizontal2 = (Animation.Exit)
                ? animatable.StageGeometry.RotatedOrigin.X - width
                : animatable.StageGeometry.RotatedOrigin.X;
            var start = animatable.TransformStagePointToLocalPoint(horizontal1, animatable.StageGeometry.RotatedOrigin.Y);
            var end = animatable.TransformStagePointToLocalPoint(horizontal2, animatable.StageGeometry.RotatedOrigin.Y);
            return new bwTweenPosition(Duration, eEasingType.circular, Animation.Exit ? eEasingDirection.easeinout : eEasingDirection.easein)
            {
                Segments = {
                    new bwPositionSegment(
                        new bwVarPoint(start.X, start.Y,0.0f, 0.0f, 1f, 1f),
                        new bwVarPoint(end.X, end.Y,0.0f, 0.0f, 1f, 1f),
                        eSegmentType.line)
                }
            };
        }

        protected override bool ShouldFade => Animation.Exit;
        protected override bool ReturnTextAtEnd => false;

        internal EaseAnimator(IMaskAnimation animation) : base(animation)
        {
        }
    }
}
