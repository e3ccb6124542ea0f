/*
 * Fade transition that either fades directly or fades through a color, depending on FadeType. The
 * type code and default length follow FadeType, which is edited through RegisterUndo and restored
 * from legacy data. The through-color members report a constant fade-in, whether the slide counts
 * as first, and the transition's own Duration.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Transitions;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Transitions
{
    [Serializable]
    public sealed class FadeTransition : Transition<FadeTransitionModel>,
        IThroughColorAnimation,
        IFadeTransition
    {
        public override SlideTransition SlideTransition => SlideTransition.Fade;

        /// <summary>
        /// Standard gives Fade; every other FadeType gives FadeThroughColor.
        /// </summary>
        public override TransitionType TransitionType =>
            FadeType == FadeType.Standard ? TransitionType.Fade : TransitionType.FadeThroughColor;

        /// <summary>
        /// Standard defaults to 700 ms, and any other FadeType to 1000 ms.
        /// </summary>
        public override TimeSpan DefaultDuration =>
            FadeType == FadeType.Standard ? TimeSpan.FromMilliseconds(700) : TimeSpan.FromMilliseconds(1000);

        public FadeType FadeType
        {
            get => (FadeType)Model.FadeType;
            set => this.RegisterUndo(() => Model.FadeType, value,
                nameof(FadeType));
        }

        #region Constructors

        public FadeTransition()
        {
        }

        public FadeTransition(FadeTransitionModel model) : base(model)
        {
        }

        public FadeTransition(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        internal FadeTransition(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Legacy Serialization

        protected override bool LegacySetObjectData(SerializationEntry entry,
            IFormatterConverter converter,
            StreamingContext context)
        {
            // The base class is asked first. The legacy "fadeType" key is tried only when the base
            // does not claim the entry, and false means neither one recognized it.
            if (base.LegacySetObjectData(entry, converter, context))
            {
                return true;
            }

            var fadeType =
                entry.GetValue(SerializationConstants.FadeType);

            if (fadeType != null)
            {
                ((SimpleValue<FadeType>)Model.FadeType).Value =
                    (FadeType)fadeType;
                return true;
            }

            return false;
        }

        #endregion

        #region Legacy Serialization Constants

        static class SerializationConstants
        {
            public const string FadeType = "fadeType";
        }

        #endregion

        public bool FadeIn => true;

        public bool FirstSlide
        {
            get
            {
                // Without a slide, the transition is never treated as the first one.
                if (Slide == null) return false;

                // True when the slide equals Slide.Project.Primary.Primary, or when it is any
                // ISubSlide.
                return Slide == Slide.Project.Primary.Primary ||
                       Slide is ISubSlide;
            }
        }

        #region Ignore

        /// <summary>
        /// The color leg takes the whole transition Duration.
        /// </summary>
        public TimeSpan TransitionToColorDuration => Duration;

        #endregion
    }
}
