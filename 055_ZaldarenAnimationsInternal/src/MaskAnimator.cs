/*
 * Translates a mask animation's shape, setting name and direction into the player's enum values
 * and packs them into one bwTweenMask. Three properties do the translation through switches, each
 * falling back to a default for unlisted inputs. AddTweenMask combines their results with
 * Animation.Exit to pick the effect type.
 */
using Zaldaren.Enums;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Drawing;
using Zaldaren.Model.Animations;
using Zaldaren;

namespace Zaldaren.Animations.Internal
{
    /// <summary>
    /// Not sealed, and eMaskSettingValue is virtual, so a subclass can change how direction maps to
    /// the mask setting while keeping the rest.
    /// </summary>
    internal class MaskAnimator : Animator
    {
        #region Constructors

        public MaskAnimator(IMaskAnimation animation) : base(animation) { }

        #endregion

        #region Private Properties

        /// <summary>
        /// The constructor accepts only IMaskAnimation, so this cast relies on Animation being the
        /// object passed to it.
        /// </summary>
        private IMaskAnimation MaskAnimation
        {
            get { return (IMaskAnimation)Animation; }
        }

        /// <summary>
        /// The property shares its name with the enum type. C# resolves eMaskType.circle and
        /// similar as enum members, while a bare eMaskType in AddTweenMask reads this property.
        /// </summary>
        private eMaskType eMaskType
        {
            get
            {
                // Each shape maps to its player counterpart, several under different names such as
                // Hexagon to Hex and SpikedStar to Spike; any value not listed falls back to
                // Square.
                switch (MaskAnimation.MaskType)
                {
                    case MaskType.Circle:
                        return eMaskType.circle;
                    case MaskType.Diamond:
                        return eMaskType.diamond;
                    case MaskType.HeartReveal:
                        return eMaskType.HeartReveal;
                    case MaskType.HorizontalPill:
                        return eMaskType.HorizontalPill;
                    case MaskType.Hexagon:
                        return eMaskType.Hex;
                    case MaskType.Octagon:
                        return eMaskType.Octagon;
                    case MaskType.StarFivePoint:
                        return eMaskType.StarFivePoint;
                    case MaskType.Rectangle:
                        return eMaskType.Rectangle;
                    case MaskType.Pentagon:
                        return eMaskType.Pentagon;
                    case MaskType.SpikedStar:
                        return eMaskType.Spike;
                    case MaskType.Square:
                        return eMaskType.Square;
                    case MaskType.SquareDiamond:
                        return eMaskType.SquareDiamond;
                    case MaskType.Triangle:
                        return eMaskType.Triangle;
                    case MaskType.VerticalPill:
                        return eMaskType.VerticalPill;
                    default:
                        return eMaskType.Square;

                }
            }
        }

        private eMaskSettingName eMaskSettingName
        {
            get
            {
                // Both the DiamondAngle case and the default return DiamondAngle, so every input
                // yields that setting name.
                switch (MaskAnimation.MaskSettingName)
                {
                    case Model.Animations.MaskSettingName.DiamondAngle:
                        return eMaskSettingName.DiamondAngle;
                    default:
                        return eMaskSettingName.DiamondAngle;
                }
            }
        }

        protected virtual eMaskSettingValue eMaskSettingValue
        {
            get
            {
                // Covers the four sides, the corner directions in both word orders, and the four
                // in/out directions; anything else becomes Top.
                switch (MaskAnimation.Direction)
                {
                    case Zaldaren.Enums.Direction.Top:
                        return eMaskSettingValue.Top;
                    case Zaldaren.Enums.Direction.Bottom:
                        return eMaskSettingValue.Bottom;
                    case Zaldaren.Enums.Direction.Left:
                        return eMaskSettingValue.Left;
                    case Zaldaren.Enums.Direction.Right:
                        return eMaskSettingValue.Right;
       
                    case Zaldaren.Enums.Direction.RightTop:
                        return eMaskSettingValue.RightTop;
                    case Zaldaren.Enums.Direction.RightBottom:
                        return eMaskSettingValue.RightBottom;
                    case Zaldaren.Enums.Direction.LeftTop:
                        return eMaskSettingValue.LeftTop;
                    case Zaldaren.Enums.Direction.LeftBottom:
                        return eMaskSettingValue.LeftBottom;

                    case Zaldaren.Enums.Direction.TopLeft:
                        return eMaskSettingValue.TopLeft;
                    case Zaldaren.Enums.Direction.TopRight:
                        return eMaskSettingValue.TopRight;
                    case Zaldaren.Enums.Direction.BottomLeft:
                        return eMaskSettingValue.BottomLeft;
                    case Zaldaren.Enums.Direction.BottomRight:
                        return eMaskSettingValue.BottomRight;

                    case Zaldaren.Enums.Direction.HorizontalOut:
                        return eMaskSettingValue.Horizontalout;
                    case Zaldaren.Enums.Direction.HorizontalIn:
                        return eMaskSettingValue.Horizontalin;
                    case Zaldaren.Enums.Direction.VerticalOut:
                        return eMaskSettingValue.Verticalout;
                    case Zaldaren.Enums.Direction.VerticalIn:
                        return eMaskSettingValue.Verticalin;

                    default:
                        return eMaskSettingValue.Top;
                }
            }
        }

        #endregion

        #region Overriden Methods

        protected override bwTweenMask AddTweenMask(IAnimatable animatable)
        {
            // A Rectangle mask yields null unless the animatable reports AllowFullMaskUsage. The
            // check uses the translated shape, so an unlisted MaskType that fell back to Square is
            // still built.
            if (eMaskType == eMaskType.Rectangle && !animatable.AllowFullMaskUsage)
                return null;
            // Exit uses Reveal and entrance Conceal, with a single setting that pairs the
            // translated name and direction value.
            return new bwTweenMask(Duration, eEasingType.quintic, eEasingDirection.easeinout, eMaskType, Animation.Exit ? eMaskEffectType.Reveal : eMaskEffectType.Conceal) { Settings = { new bwMaskSetting(eMaskSettingName, eMaskSettingValue) } };
        }

        /// <summary>
        /// Returns false, overriding the inherited fade setting.
        /// </summary>
        protected override bool ShouldFade
        {
            get { return false; }
        }

        #endregion
    }
}
