/*
 * Works out how many slides a learner must view to meet a slides-viewed goal. It uses a unit, a
 * number and a choice of which slide count is the total. The settings live in the quiz manager
 * model, and the slide counts come from the provider passed in.
 */
using System;
using System.Linq;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Publish;
using Zaldaren.DataModel.Design.Publish.Player;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Undo;
using Zaldaren.Design.DataModel;
using static Zaldaren.Design.DataModel.Publish.Player.SlideNavigationData;
using System.Windows;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.Design.Publish;
using Zaldaren.Bridgewater.Player.Quizzing;
using SlidesViewedUnit = Zaldaren.DataModel.Enums.SlidesViewedUnit;

namespace Zaldaren.Design.DataModel.Publish
{
    public sealed class SlidesViewedTrackingData : ModelItem<QuizManagerModel>, ISlidesViewedTrackingData
    {
        /// <summary>
        /// The slide counts are read from this at calculation time, so the result follows the
        /// current slides.
        /// </summary>
        private readonly ISlideNumbersProvider slideNumbersProvider;

        public double SlidesViewedNumber
        {
            get => Model.SlidesViewedNumber;
            set => Model.SlidesViewedNumber = value;
        }

        public SlidesViewedUnit SlidesViewedUnit 
        { 
            get => Model.SlidesViewedUnit; 
            set => Model.SlidesViewedUnit = value; 
        }

        public Zaldaren.Bridgewater.Player.Quizzing.SlidesViewedMode TotalSlidesSource
        {
            get => Model.TotalSlidesSource.Value;
            set => Model.TotalSlidesSource = value;
        }

        public SlidesViewedTrackingData(ISlideNumbersProvider slideNumbersProvider, QuizManagerModel model) :  base(model)
        {
            this.slideNumbersProvider = slideNumbersProvider;
        }

        /// <summary>
        /// Returns the required count, or -1 when the count comes out at zero or less or at or
        /// above the total. Example: 10 visible slides at 25 percent gives ceil(2.5) = 3. Asking
        /// for 15 slides caps at 10, which equals the total, so the result is -1.
        /// </summary>
        public int CalculateRequiredSlidesViewedCount()
        {
            int total, result, totalValue;

            // Any other TotalSlidesSource or unit value throws ArgumentOutOfRangeException.
            totalValue = TotalSlidesSource switch
            {
                Zaldaren.Bridgewater.Player.Quizzing.SlidesViewedMode.TotalNonAssessmentNonHiddenSlides => slideNumbersProvider.SlideNumbers.VisibleSlideCount,
                Zaldaren.Bridgewater.Player.Quizzing.SlidesViewedMode.TotalAssessmentSlides => slideNumbersProvider.SlideNumbers.AssessmentSlideCount,
                Zaldaren.Bridgewater.Player.Quizzing.SlidesViewedMode.TotalNonAssessmentSlides => slideNumbersProvider.SlideNumbers.NonAssessmentSlideCount,
                _ => throw new ArgumentOutOfRangeException()
            };

            total = totalValue;

            // In Slides mode the cast truncates, so 2.7 slides becomes 2.
            totalValue = SlidesViewedUnit switch
            {
                SlidesViewedUnit.Percent => (int)Math.Ceiling(total * SlidesViewedNumber / 100), // when using percent, always round up
                SlidesViewedUnit.Slides => (int)Math.Min(SlidesViewedNumber, total),
                _ => throw new ArgumentOutOfRangeException()
            };

            result = totalValue;

            if (result >= total || result <= 0) return -1;

            return result;
        }
    }
}
