/*
 * Template meta grouping the built-in survey question slides. It has a fixed Id and Name, and a
 * description from resources. All other behaviour comes from
 * BuiltInSlideContentLibraryPackageMeta.
 */
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInSurveyQuestionSlideContentLibraryPackageMeta : BuiltInSlideContentLibraryPackageMeta
    {
        public override string Id => "EC5FD169AEE748CBB4D6ED9E8FBD6293";

        public override string Name => "BuiltInSurveyQuestions";

        public override string Description => Resources.Properties.Resources.ABuiltInSurveyQuestion;

        public BuiltInSurveyQuestionSlideContentLibraryPackageMeta(Product product) : base(product)
        {
        }
    }
}
