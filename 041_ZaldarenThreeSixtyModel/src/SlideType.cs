using System;
using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents the type of a slide.
    /// </summary>
    [Serializable]
    public sealed class SlideType
    {
        /// <summary>
        /// The name of the filter that references the value held by this class.
        /// </summary>
        private const string filterValueName = "slide_type";

        /// <summary>
        /// A reference to the filter value that indicates the type of slide.
        /// </summary>
        private readonly IFilterValueReference slideTypeFilterValueReference;

        /// <summary>
        /// The category of the slide.
        /// </summary>
        private readonly SlideCategory category;

        /// <summary>
        /// Represents an unknown type of slide.
        /// </summary>
        private static readonly SlideType unknown = new SlideType("unknown", SlideCategory.Content);

        /// <summary>
        /// Represents an introduction type slide.
        /// </summary>
        private static readonly SlideType opening = new SlideType("openings", SlideCategory.Content);

        /// <summary>
        /// Represents a title of section of slide.
        /// </summary>
        private static readonly SlideType titleOrSection = new SlideType("titles_and_sections", SlideCategory.Content);

        /// <summary>
        /// Represents a content slide.
        /// </summary>
        private static readonly SlideType content = new SlideType("content", SlideCategory.Content);

        /// <summary>
        /// Represents a chart or graph slide.
        /// </summary>
        private static readonly SlideType chartOrGraph = new SlideType("charts_and_graphs", SlideCategory.Content);

        /// <summary>
        /// Represents a scenarios slide.
        /// </summary>
        private static readonly SlideType scenario = new SlideType("scenarios", SlideCategory.Content);

        /// <summary>
        /// Represents an interactions slide.
        /// </summary>
        private static readonly SlideType interaction = new SlideType("interactions", SlideCategory.Content);

        /// <summary>
        /// Represents a closing type of slide.
        /// </summary>
        private static readonly SlideType closing = new SlideType("closings", SlideCategory.Content);

        /// <summary>
        /// Represents a graded question.
        /// </summary>
        private static readonly SlideType gradedQuestion = new SlideType("graded_questions", SlideCategory.Question);

        /// <summary>
        /// Represents a survey question.
        /// </summary>
        private static readonly SlideType surveyQuestion = new SlideType("survey_questions", SlideCategory.Question);

        /// <summary>
        /// Represents a freeform question.
        /// </summary>
        private static readonly SlideType freeFormQuestion = new SlideType("freeform_questions", SlideCategory.Question);

        /// <summary>
        /// Represents a graded result.
        /// </summary>
        private static readonly SlideType gradedResult = new SlideType("graded_results", SlideCategory.Result);

        /// <summary>
        /// Represents a survey result.
        /// </summary>
        private static readonly SlideType surveyResult = new SlideType("survey_results", SlideCategory.Result);

        /// <summary>
        /// Represents a blank result.
        /// </summary>
        private static readonly SlideType blankResult = new SlideType("blank_results", SlideCategory.Result);

        /// <summary>
        /// A collection of valid slide types.
        /// </summary>
        private static readonly IEnumerable<SlideType> valid = new[]
        {
            SlideType.Opening, SlideType.TitleOrSection, SlideType.Content, SlideType.ChartOrGraph, SlideType.Scenario,
            SlideType.Interaction, SlideType.Closing, SlideType.GradedQuestion, SlideType.SurveyQuestion,
            SlideType.FreeFormQuestion, SlideType.GradedResult, SlideType.SurveyResult, SlideType.BlankResult
        };

        /// <summary>
        /// Gets a slide type that represents an unknown type of slide.
        /// </summary>
        public static SlideType Unknown => SlideType.unknown;

        /// <summary>
        /// Gets a slide type that represents an Opening slide.
        /// </summary>
        public static SlideType Opening => SlideType.opening;

        /// <summary>
        /// Gets a slide type that represents a Title Or Section slide.
        /// </summary>
        public static SlideType TitleOrSection => SlideType.titleOrSection;

        /// <summary>
        /// Gets a slide type that represents a Content slide.
        /// </summary>
        public static SlideType Content => SlideType.content;

        /// <summary>
        /// Gets a slide type that represents a Chart Or Graph slide.
        /// </summary>
        public static SlideType ChartOrGraph => SlideType.chartOrGraph;

        /// <summary>
        /// Gets a slide type that represents a Scenario slide.
        /// </summary>
        public static SlideType Scenario => SlideType.scenario;

        /// <summary>
        /// Gets a slide type that represents an Interaction slide.
        /// </summary>
        public static SlideType Interaction => SlideType.interaction;

        /// <summary>
        /// Gets a slide type that represents a Closing slide.
        /// </summary>
        public static SlideType Closing => SlideType.closing;

        /// <summary>
        /// Gets a slide type that represents a Graded Question slide.
        /// </summary>
        public static SlideType GradedQuestion => SlideType.gradedQuestion;

        /// <summary>
        /// Gets a slide type that represents a Survey Question slide.
        /// </summary>
        public static SlideType SurveyQuestion => SlideType.surveyQuestion;

        /// <summary>
        /// Gets a slide type that represents a FreeForm Question slide.
        /// </summary>
        public static SlideType FreeFormQuestion => SlideType.freeFormQuestion;

        /// <summary>
        /// Gets a slide type that represents a Graded Result slide.
        /// </summary>
        public static SlideType GradedResult => SlideType.gradedResult;

        /// <summary>
        /// Gets a slide type that represents a Survey Result slide.
        /// </summary>
        public static SlideType SurveyResult => SlideType.surveyResult;

        /// <summary>
        /// Gets a slide type that represents a Blank Result slide.
        /// </summary>
        public static SlideType BlankResult => SlideType.blankResult;

        /// <summary>
        /// Gets a collection of valid slide types.
        /// </summary>
        public static IEnumerable<SlideType> Valid => SlideType.valid;

        /// <summary>
        /// Gets the category of the slide.
        /// </summary>
        public SlideCategory Category => this.category;

        /// <summary>
        /// Gets a reference to the filter value that indicates the type of slide.
        /// </summary>
        /// <value>A reference to the filter value that indicates the type of slide.</value>
        public IFilterValueReference FilterValueReference => this.slideTypeFilterValueReference;

        /// <summary>
        /// Tests two <see cref = "SlideType"/> instances for equality using the == operator.
        /// </summary>
        /// <param name = "first">The first slide type to test.</param>
        /// <param name = "second">The second slide type to test.</param>
        /// <returns>True if the two types are equal; otherwise false.</returns>
        public static bool operator ==(SlideType first, SlideType second)
        {
            // object.Equals treats two nulls as equal and otherwise calls the overridden Equals,
            // so types compare by filter value and category, not by reference.
            return object.Equals(first, second);
        }

        /// <summary>
        /// Tests two <see cref = "SlideType"/> instances for inequality using the != operator.
        /// </summary>
        /// <param name = "first">The first slide type to test.</param>
        /// <param name = "second">The second slide type to test.</param>
        /// <returns>True if the two types are not equal; otherwise false.</returns>
        public static bool operator !=(SlideType first, SlideType second)
        {
            // Defined through == so that both operators keep the same null and value semantics.
            return !(first == second);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlideType"/> class.
        /// </summary>
        /// <param name="slideTypeFilterValueReference">The value of the slide type value reference.</param>
        /// <param name="category">The category of the slide.</param>
        public SlideType(string slideTypeFilterValueReference, SlideCategory category)
        {
            // Every slide type shares the filter name "slide_type"; only the value differs, for
            // example "graded_questions".
            this.slideTypeFilterValueReference = new FilterValueReference(SlideType.filterValueName, slideTypeFilterValueReference);
            // The category is part of equality, so two types with the same filter value but
            // different categories are not equal.
            this.category = category;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>True if the specified <see cref="object"/> is equal to this instance content; otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // A null argument is handled here before the type test below.
            if (obj == null)
            {
                return false;
            }

            // This is a shortcut for the shared static instances, which are compared most often.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Unlike SignInResult this uses an is-check instead of an exact type match, which has
            // the same effect because the class is sealed.
            return obj is SlideType && this.Equals((SlideType)obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>The hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing in a checked
            // build.
            unchecked
            {
                // This mixes the same two fields Equals compares: the reference hash times 397,
                // XOR the category's integer value, so equal types always hash the same.
                return ((this.slideTypeFilterValueReference != null ? this.slideTypeFilterValueReference.GetHashCode() : 0) * 397) ^ (int)this.category;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="SlideType"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="SlideType"/> to test.</param>
        /// <returns>True if the specified <see cref="SlideType"/> is equal to this instance content; otherwise false.</returns>
        private bool Equals(SlideType other)
        {
            // The reference is compared with object.Equals, so its own Equals decides equality and
            // a null on either side is handled there.
            return object.Equals(this.slideTypeFilterValueReference, other.slideTypeFilterValueReference) && this.category == other.category;
        }

        /// <summary>
        /// Returns the string representation of the current <see cref="SlideType" />.
        /// </summary>
        /// <returns>The string representation of the current slide type.</returns>
        public override string ToString()
        {
            // Returns the filter value only, for example "content", not the category, so two types
            // that differ only in category print the same.
            return this.FilterValueReference.Value;
        }
    }
}
