/*
 * Publishes the elastic emphasis: it declares a growAmount constant from the animation's
 * EmphasisAmount, forces a fixed cubic-bezier easing, and calls player.emphasis.elastic with the
 * constant's name.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders
{
    /// <summary>
    /// Convenience publish provider for Elastic emphasis
    /// </summary>
    public class ElasticPublishProvider : EmphasisPublishProvider
    {
        public const string GrowAmount = "growAmount";

        public const string ElasticFunction = "player.emphasis.elastic";

        /// <summary>
        /// This curve replaces whatever easing was chosen in the editor, because GetEasing always
        /// returns it.
        /// </summary>
        public const string ElasticEasing = "cubic-bezier(0.25, 1, 0.5, 1)";

        public ElasticPublishProvider(IShapeEmphasisAnimation animation, IShape shape)
            : base(animation, shape)
        {
        }
        protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
        {
            yield return new JavascriptConstAssignment(GrowAmount, GetGrowAmount(animation.EmphasisAmount));
        }

        /// <summary>
        /// The easing parameter is not consulted, so every elastic emphasis publishes with
        /// ElasticEasing.
        /// </summary>
        protected override string GetEasing(EmphasisEasing easing)
        {
           return ElasticEasing;
        }

        private float GetGrowAmount(EmphasisAmount amount)
        {
            // Low gives 1, Medium gives 1.2 and High gives 1.3. Any other enum value throws, which
            // aborts publishing.
            switch (amount)
            {
                case EmphasisAmount.Low:
                    return 1;
                
                case EmphasisAmount.Medium:
                    return 1.2f;
                case EmphasisAmount.High:
                    return 1.3f;


                default:
                    throw new ArgumentOutOfRangeException("amount", amount, null);
            }
        }

        public override IJavascriptAnimationAction GetBodyAction()
        {
            // The argument matches the name declared by GetCustomConstants, so the generated call
            // reads growAmount from that declaration.
            return new JavascriptFunctionCallAnimationAction(ElasticFunction, new [] { GrowAmount });
        }
    }
}
