using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInGradedQuestionSlideContentLibraryPackageMeta : BuiltInSlideContentLibraryPackageMeta
    {
        public override string Id => "D50966540E894DFB97728B0B7C27146F";

        public override string Name => "BuiltInGradedQuestions";

        public override string Description => Resources.Properties.Resources.ABuiltInGradedQuestion;

        public BuiltInGradedQuestionSlideContentLibraryPackageMeta(Product product) : base(product)
        {
        }
    }
}
