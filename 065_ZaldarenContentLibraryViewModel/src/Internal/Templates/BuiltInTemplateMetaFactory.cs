/*
 * Chooses which template meta subclass a built-in slide belongs to, based on the slide's type
 * together with its IsLegacy flag. The new meta is built for the slide's Product, and every call
 * returns a new instance. BuiltInSlides caches the result per TemplateKey.
 */
using System;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Utility;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInTemplateMetaFactory
    {
        public BuiltInSlideContentLibraryPackageMeta Create(IBuiltInSlide builtInSlide)
        {
            BuiltInSlideContentLibraryPackageMeta newTemplateMeta = null;

            // Example: (GradedQuestion, false) gives a graded question meta, and (SurveyResult,
            // true) gives a legacy result meta. A pair not listed, such as (GradedQuestion, true),
            // reaches Default and throws ArgumentException. The non-legacy GradedResult and
            // SurveyResult entries have no action of their own; the result meta action sits on the
            // BlankResult entry. Likewise, legacy GradedResult has no action, and the legacy
            // result action sits on legacy SurveyResult.
            Switch<Tuple<SlideType, bool>>.On(Tuple.Create(builtInSlide.Type, builtInSlide.IsLegacy),
                @switch => @switch
                    .Case(Tuple.Create(SlideType.GradedQuestion, false), () => newTemplateMeta = new BuiltInGradedQuestionSlideContentLibraryPackageMeta(builtInSlide.Product))
                    .Case(Tuple.Create(SlideType.SurveyQuestion, false), () => newTemplateMeta = new BuiltInSurveyQuestionSlideContentLibraryPackageMeta(builtInSlide.Product))
                    .Case(Tuple.Create(SlideType.FreeFormQuestion, false), () => newTemplateMeta = new BuiltInFreeFormQuestionSlideContentLibraryPackageMeta(builtInSlide.Product))
                    .Case(Tuple.Create(SlideType.GradedResult, false))
                    .Case(Tuple.Create(SlideType.SurveyResult, false))
                    .Case(Tuple.Create(SlideType.BlankResult, false), () => newTemplateMeta = new BuiltInResultSlideContentLibraryPackageMeta(builtInSlide.Product))
                    .Case(Tuple.Create(SlideType.GradedResult, true))
                    .Case(Tuple.Create(SlideType.SurveyResult, true), () => newTemplateMeta = new BuiltInLegacyResultSlideContentLibraryPackageMeta(builtInSlide.Product))
                    .Default(() => throw new ArgumentException()));

            return newTemplateMeta;
        }
    }

}
