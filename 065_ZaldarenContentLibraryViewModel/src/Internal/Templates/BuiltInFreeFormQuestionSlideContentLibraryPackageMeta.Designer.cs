using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInFreeFormQuestionSlideContentLibraryPackageMeta : BuiltInSlideContentLibraryPackageMeta
    {
        public override string Id => "12E5CD649B1542CBBF71967266A89EC1";

        public override string Name => "BuiltInFreeFormQuestions";

        public override string Description => Resources.Properties.Resources.ABuiltInFreeFormQuestion;

        public BuiltInFreeFormQuestionSlideContentLibraryPackageMeta(Product product) : base(product)
        {
        }
    }
}
