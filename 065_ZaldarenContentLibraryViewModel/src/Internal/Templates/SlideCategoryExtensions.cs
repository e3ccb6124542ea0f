/*
 * Question and Result both map to the filter value "Quizzing"; every other category uses its enum
 * member name.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal static class SlideCategoryExtensions
    {
        public static string GetFilterValueName(this SlideCategory source)
        {
            return source == SlideCategory.Question || source == SlideCategory.Result ? "Quizzing" : source.ToString();
        }
    }
}
