/*
 * Publishes the bounce emphasis: it declares one constant, bounceAmount, derived from the
 * animation's EmphasisAmount, and its body calls player.emphasis.bounce with that constant's name.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders
{
    public class BouncePublishProvider : EmphasisPublishProvider
    {
        public const string BounceAmount = "bounceAmount";

        public const string BounceFunction = "player.emphasis.bounce";

        public BouncePublishProvider(
            IShapeEmphasisAnimation animation,
            IShape shape)
            : base(animation, shape)
        {
        }

        protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
        {
            // The constant's name is the same string passed to the function call, so the generated
            // script declares bounceAmount before the call uses it.
            yield return new JavascriptConstAssignment(BounceAmount, GetBounceAmount(animation.EmphasisAmount));
        }
        public override IJavascriptAnimationAction GetBodyAction()
        {
            // The argument is the constant's name, not its value, so the value is read from the
            // script declared by GetCustomConstants.
            return new JavascriptFunctionCallAnimationAction(BounceFunction, new[] { BounceAmount });
        }

        private float GetBounceAmount(EmphasisAmount amount)
        {
            // Low gives 0.5, Medium gives 1 and High gives 1.2. Any other enum value throws, which
            // aborts publishing of this trigger.
            switch (amount)
            {
                case EmphasisAmount.Low:
                    return 0.5f;
                case EmphasisAmount.Medium:
                    return 1;
                case EmphasisAmount.High:
                    return 1.2f;
                default:
                    throw new ArgumentOutOfRangeException("amount", amount, null);
            }


        }




    }
}
