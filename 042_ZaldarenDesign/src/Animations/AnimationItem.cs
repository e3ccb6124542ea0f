/*
 * Pairs an animation kind with the caption and picture shown for it, in either an entrance flavour
 * or an exit flavour. The Entrance and Exit factory methods pass the matching pair of lookup
 * functions to the private constructor. That constructor runs both lookups once and keeps the
 * results in readonly fields. A null kind stands for a selection holding several different
 * animations and maps to a shared multiple caption and image. The two flavours differ only where
 * the motion reverses, such as Fly In against Fly Out, and each lookup throws for a kind it does
 * not list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Animations
{
    /// <summary>
    /// Immutable once built: the kind, caption and image never change after the constructor, so
    /// showing a different kind takes a new item.
    /// </summary>
    class AnimationItem
    {
        /// <summary>
        /// Nullable so the item can stand for a mixed selection as well as for one kind, None
        /// included.
        /// </summary>
        private readonly ShapeAnimation? animation;
        private readonly string text;
        /// <summary>
        /// Holds the image reference exactly as the lookup returned it.
        /// </summary>
        private readonly Image image;

        /// <summary>
        /// Null here means a mixed selection, not ShapeAnimation.None, so code that applies the
        /// value needs to check HasValue.
        /// </summary>
        public ShapeAnimation? Animation
        {
            get { return animation; }
        }

        /// <summary>
        /// The caption is looked up once at construction and stored, so it does not change
        /// afterwards.
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        public Image Image
        {
            get { return image; }
        }

        /// <summary>
        /// Caption for the entrance list. Fly and Float read as In, the grow kinds keep their
        /// growing wording, and GrowAndTurn uses the GrowAndSpin resource.
        /// </summary>
        static string GetEntranceText( ShapeAnimation? animation )
        {
            // Null equals multiple selected
            if (!animation.HasValue)
                return Properties.Resources.Multiple;

            // HasValue was checked above, so GetValueOrDefault here always returns the actual
            // kind, never the default.
            switch (animation.GetValueOrDefault())
            {
                case ShapeAnimation.None:
                    return Properties.Resources.NoneAnimationText;
                case ShapeAnimation.Fade:
                    return Properties.Resources.ShapeAnimationFade;
                case ShapeAnimation.Fly:
                    return Properties.Resources.ShapeAnimationFlyIn;
                case ShapeAnimation.Float:
                    return Properties.Resources.ShapeAnimationFloatIn;
                case ShapeAnimation.Split:
                    return Properties.Resources.ShapeAnimationSplit;
                case ShapeAnimation.Wipe:
                    return Properties.Resources.ShapeAnimationWipe;
                case ShapeAnimation.Shape:
                    return Properties.Resources.ShapeAnimationShape;
                case ShapeAnimation.Wheel:
                    return Properties.Resources.ShapeAnimationWheel;
                case ShapeAnimation.RandomBars:
                    return Properties.Resources.ShapeAnimationRandomBars;
                case ShapeAnimation.Spin:
                    return Properties.Resources.ShapeAnimationSpin;
                case ShapeAnimation.SpinAndGrow:
                    return Properties.Resources.ShapeAnimationSpinAndGrow;
                case ShapeAnimation.GrowAndTurn:
                    return Properties.Resources.ShapeAnimationGrowAndSpin;
                case ShapeAnimation.Zoom:
                    return Properties.Resources.ShapeAnimationZoom;
                case ShapeAnimation.Swivel:
                    return Properties.Resources.ShapeAnimationSwivel;
                case ShapeAnimation.Bounce:
                    return Properties.Resources.ShapeAnimationBounce;
                case ShapeAnimation.GrowShrink:
                    return Properties.Resources.ShapeAnimationGrow;
                // A kind with no case throws NotImplementedException here, while the image lookups
                // throw ArgumentOutOfRangeException for the same kind.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Picture for the entrance list, taken from the shared stock images. None shows the Stop
        /// image, and GetExitImage uses that same picture.
        /// </summary>
        static Image GetEntranceImage( ShapeAnimation? animation )
        {
            // Null equals multiple selected
            if (!animation.HasValue)
                return Zaldaren.Resources.Properties.Resources.AnimationMultiple;
                
            switch (animation.GetValueOrDefault())
            {
                case ShapeAnimation.None:
                    return StockResources.GetSharedImage( StockImages.Stop );
                case ShapeAnimation.Fade:
                    return StockResources.GetSharedImage( StockImages.EntranceFade );
                case ShapeAnimation.Fly:
                    return StockResources.GetSharedImage( StockImages.EntranceFly );
                case ShapeAnimation.Float:
                    return StockResources.GetSharedImage( StockImages.EntranceFloatIn );
                case ShapeAnimation.Split:
                    return StockResources.GetSharedImage( StockImages.EntranceSplit );
                case ShapeAnimation.Wipe:
                    return StockResources.GetSharedImage( StockImages.EntranceWipe );
                case ShapeAnimation.Shape:
                    return StockResources.GetSharedImage( StockImages.EntranceShape );
                case ShapeAnimation.Wheel:
                    return StockResources.GetSharedImage( StockImages.EntranceWheel );
                case ShapeAnimation.RandomBars:
                    return StockResources.GetSharedImage( StockImages.EntranceRandom );
                case ShapeAnimation.Spin:
                    return StockResources.GetSharedImage( StockImages.EntranceSpin );
                case ShapeAnimation.SpinAndGrow:
                    return StockResources.GetSharedImage( StockImages.EntranceSpinAndGrow );
                case ShapeAnimation.GrowAndTurn:
                    // Apart from Stop, this is the only entrance case whose stock image name has
                    // no Entrance prefix.
                    return StockResources.GetSharedImage( StockImages.GrowAndTurn );
                case ShapeAnimation.Zoom:
                    return StockResources.GetSharedImage( StockImages.EntranceZoom );
                case ShapeAnimation.Swivel:
                    return StockResources.GetSharedImage( StockImages.EntranceSwivel );
                case ShapeAnimation.Bounce:
                    return StockResources.GetSharedImage( StockImages.EntranceBounce );
                case ShapeAnimation.GrowShrink:
                    return StockResources.GetSharedImage( StockImages.EntranceGrowShrink );
                default:
                    // The nullable argument is passed as the actual value, so the exception
                    // reports the unlisted kind.
                    throw new ArgumentOutOfRangeException( "animation", animation, null );
            }
        }

        /// <summary>
        /// Exit captions match the entrance ones except for the reversing kinds: Fly and Float read
        /// as Out, SpinAndGrow as SpinAndShrink, GrowAndTurn as ShrinkAndTurn and GrowShrink as
        /// Shrink.
        /// </summary>
        static string GetExitText( ShapeAnimation? animation )
        {
            // Null equals multiple selected
            if (!animation.HasValue)
                return Properties.Resources.Multiple;
            // Uses the same null handling and switch shape as GetEntranceText, so both caption
            // lookups need a case for any new kind.
            switch (animation.GetValueOrDefault())
            {
                case ShapeAnimation.None:
                    return Properties.Resources.NoneAnimationText;
                case ShapeAnimation.Fade:
                    return Properties.Resources.ShapeAnimationFade;
                case ShapeAnimation.Fly:
                    return Properties.Resources.ShapeAnimationFlyOut;
                case ShapeAnimation.Float:
                    return Properties.Resources.ShapeAnimationFloatOut;
                case ShapeAnimation.Split:
                    return Properties.Resources.ShapeAnimationSplit;
                case ShapeAnimation.Wipe:
                    return Properties.Resources.ShapeAnimationWipe;
                case ShapeAnimation.Shape:
                    return Properties.Resources.ShapeAnimationShape;
                case ShapeAnimation.Wheel:
                    return Properties.Resources.ShapeAnimationWheel;
                case ShapeAnimation.RandomBars:
                    return Properties.Resources.ShapeAnimationRandomBars;
                case ShapeAnimation.Spin:
                    return Properties.Resources.ShapeAnimationSpin;
                case ShapeAnimation.SpinAndGrow:
                    return Properties.Resources.ShapeAnimationSpinAndShrink;
                case ShapeAnimation.GrowAndTurn:
                    return Properties.Resources.ShapeAnimationShrinkAndTurn;
                case ShapeAnimation.Zoom:
                    return Properties.Resources.ShapeAnimationZoom;
                case ShapeAnimation.Swivel:
                    return Properties.Resources.ShapeAnimationSwivel;
                case ShapeAnimation.Bounce:
                    return Properties.Resources.ShapeAnimationBounce;
                case ShapeAnimation.GrowShrink:
                    return Properties.Resources.ShapeAnimationShrink;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Every exit case except None takes an Exit stock image. The SpinAndGrow and GrowAndTurn
        /// pictures are the shrinking ones, which matches the exit captions.
        /// </summary>
        static Image GetExitImage( ShapeAnimation? animation)
        {
            // Null equals multiple selected
            if (!animation.HasValue)
                return Zaldaren.Resources.Properties.Resources.AnimationMultiple;

            switch (animation.GetValueOrDefault())
            {
                case ShapeAnimation.None:
                    return StockResources.GetSharedImage( StockImages.Stop );
                case ShapeAnimation.Fade:
                    return StockResources.GetSharedImage( StockImages.ExitFade );
                case ShapeAnimation.Fly:
                    return StockResources.GetSharedImage( StockImages.ExitFly );
                case ShapeAnimation.Float:
                    return StockResources.GetSharedImage( StockImages.ExitFloat );
                case ShapeAnimation.Split:
                    return StockResources.GetSharedImage( StockImages.ExitSplit );
                case ShapeAnimation.Wipe:
                    return StockResources.GetSharedImage( StockImages.ExitWipe );
                case ShapeAnimation.Shape:
                    return StockResources.GetSharedImage( StockImages.ExitShape );
                case ShapeAnimation.Wheel:
                    return StockResources.GetSharedImage( StockImages.ExitWheel );
                case ShapeAnimation.RandomBars:
                    return StockResources.GetSharedImage( StockImages.ExitRandom );
                case ShapeAnimation.Spin:
                    return StockResources.GetSharedImage( StockImages.ExitSpin );
                case ShapeAnimation.SpinAndGrow:
                    return StockResources.GetSharedImage( StockImages.ExitSpinAndShrink );
                case ShapeAnimation.GrowAndTurn:
                    return StockResources.GetSharedImage( StockImages.ExitShrinkAndTurn );
                case ShapeAnimation.Zoom:
                    return StockResources.GetSharedImage( StockImages.ExitZoom );
                case ShapeAnimation.Swivel:
                    return StockResources.GetSharedImage( StockImages.ExitSwivel );
                case ShapeAnimation.Bounce:
                    return StockResources.GetSharedImage( StockImages.ExitBounce );
                case ShapeAnimation.GrowShrink:
                    return StockResources.GetSharedImage( StockImages.ExitGrowShrink );
                default:
                    throw new ArgumentOutOfRangeException( "animation", animation, null );
            }
        }

        /// <summary>
        /// Private, so items come only from Entrance and Exit. The field is assigned first and both
        /// lookups read it. If a lookup throws, no item is created.
        /// </summary>
        AnimationItem( ShapeAnimation? entranceAnimation, Func<ShapeAnimation?, string> getText, Func<ShapeAnimation?, Image> getImage )
        {
            animation = entranceAnimation;
            text = getText( animation );
            image = getImage( animation );
        }

        /// <summary>
        /// For example, Entrance(ShapeAnimation.Fly) gives the FlyIn caption and the EntranceFly
        /// image, and Entrance(null) gives the multiple caption and image.
        /// </summary>
        internal static AnimationItem Entrance( ShapeAnimation? entranceAnimation )
        {
            return new AnimationItem( entranceAnimation, GetEntranceText, GetEntranceImage );
        }

        /// <summary>
        /// For the same Fly kind, Exit gives the FlyOut caption and the ExitFly image.
        /// </summary>
        internal static AnimationItem Exit( ShapeAnimation? exitAnimation )
        {
            return new AnimationItem( exitAnimation, GetExitText, GetExitImage );
        }
    }
}
