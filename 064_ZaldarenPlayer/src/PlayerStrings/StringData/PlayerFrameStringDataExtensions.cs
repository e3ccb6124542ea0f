/*
 * Decorates player frame string data: each extension wraps an existing item in a private class
 * that forwards every member to the wrapped item and overrides just one, either feature
 * availability or the variable tokens. Wrappers can be chained, and the outermost override of a
 * member wins. So stringData.BehindFeature(f).AlwaysDisabled() reports unavailable whatever f
 * says, while stringData.AlwaysDisabled().BehindFeature(f) consults f.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;

namespace Zaldaren.Player.PlayerStrings.StringData
{
    internal static class PlayerFrameStringDataExtensions
    {



        public static IPlayerFrameStringData BehindFeature(
            this IPlayerFrameStringData stringData,
            IFeature feature
        )
        {
            return new FeatureControlledPlayerFrameStringData(
                stringData,
                feature
            );
        }



        /// <summary>
        /// Select is lazy, so each enumeration of the result builds fresh wrappers around whatever
        /// stringDatas yields at that moment.
        /// </summary>
        public static IEnumerable<IPlayerFrameStringData> AllBehindFeature(
            this IEnumerable<IPlayerFrameStringData> stringDatas,
            IFeature feature
        )
        {
            return stringDatas.Select(
                sd => sd.BehindFeature(feature)
            );
        }



        public static IPlayerFrameStringData AlwaysDisabled(
            this IPlayerFrameStringData stringData
        )
        {
            return new AlwaysDisabledPlayerFrameStringData(
                stringData
            );
        }



        public static IPlayerFrameStringData WithTokens(
            this IPlayerFrameStringData stringData,
            IEnumerable<string> tokens
        )
        {
            return new VariableTokenPlayerFrameStringData(
                stringData,
                tokens
            );
        }



        /// <summary>
        /// Base decorator: every member is virtual and delegates to wrapped. A subclass replaces
        /// only what it overrides, and members it leaves alone pass through unchanged even across
        /// several layers.
        /// </summary>
        private class WrappingPlayerFrameStringData :
            IPlayerFrameStringData
        {
            protected IPlayerFrameStringData wrapped;

            public WrappingPlayerFrameStringData(
                IPlayerFrameStringData wrapped
            )
            {
                this.wrapped = wrapped;
            }



            public virtual string Key => wrapped.Key;

            public virtual string Description => wrapped.Description;
            
            public virtual bool IsFeatureAvailable =>
                wrapped.IsFeatureAvailable;

            public virtual IEnumerable<string> VariableTokens =>
                wrapped.VariableTokens;

        }

        private sealed class FeatureControlledPlayerFrameStringData :
            WrappingPlayerFrameStringData
        {
            private readonly IFeature feature;

            public FeatureControlledPlayerFrameStringData(
                IPlayerFrameStringData wrapped,
                IFeature feature
            ) : base(wrapped)
            {
                this.feature = feature;
            }



            /// <summary>
            /// Calls feature.IsAvailable() on every read rather than once at construction, so
            /// availability follows the feature's current state.
            /// </summary>
            public override bool IsFeatureAvailable =>
                feature.IsAvailable();

        }

        private sealed class AlwaysDisabledPlayerFrameStringData :
            WrappingPlayerFrameStringData
        {

            public AlwaysDisabledPlayerFrameStringData(
                IPlayerFrameStringData wrapped
            ) : base(wrapped) { }



            /// <summary>
            /// Ignores the wrapped item's availability; Key, Description and VariableTokens still
            /// come from the wrapped item.
            /// </summary>
            public override bool IsFeatureAvailable => false;

        }

        private sealed class VariableTokenPlayerFrameStringData :
            WrappingPlayerFrameStringData
        {
            private readonly IEnumerable<string> variableTokens;

            public VariableTokenPlayerFrameStringData(
                IPlayerFrameStringData wrapped,
                IEnumerable<string> variableTokens
            ) : base(wrapped)
            {
                this.variableTokens = variableTokens;
            }



            /// <summary>
            /// Replaces the wrapped item's tokens outright rather than adding to them.
            /// </summary>
            public override IEnumerable<string> VariableTokens =>
                variableTokens;

        }

    }
}
