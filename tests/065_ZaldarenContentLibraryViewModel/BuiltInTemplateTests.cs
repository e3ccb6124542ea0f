using System;
using Xunit;
using Zaldaren.ContentLibrary.ViewModel.Internal.Templates;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.ContentLibrary
{
    /// <summary>
    /// The built-in question and result slides the template browser lists, each under the template
    /// its slide type (and legacy form) belongs to.
    /// </summary>
    public sealed class BuiltInTemplateTests
    {
        [Fact]
        public void BuiltInQuestionAndResultSlidesGetTheirTemplates()
        {
            var factory = new BuiltInTemplateMetaFactory();

            Assert.IsType<BuiltInGradedQuestionSlideContentLibraryPackageMeta>(factory.Create(new BuiltInSlide(SlideType.GradedQuestion, false)));
            Assert.IsType<BuiltInResultSlideContentLibraryPackageMeta>(factory.Create(new BuiltInSlide(SlideType.GradedResult, false)));
            Assert.IsType<BuiltInResultSlideContentLibraryPackageMeta>(factory.Create(new BuiltInSlide(SlideType.BlankResult, false)));
            Assert.IsType<BuiltInLegacyResultSlideContentLibraryPackageMeta>(factory.Create(new BuiltInSlide(SlideType.GradedResult, true)));
            Assert.Throws<ArgumentException>(() => factory.Create(new BuiltInSlide(SlideType.Content, false)));
        }

        private sealed class BuiltInSlide : IBuiltInSlide
        {
            public BuiltInSlide(SlideType type, bool isLegacy)
            {
                Type = type;
                IsLegacy = isLegacy;
            }

            public SlideType Type { get; }
            public string Id => Type.ToString();
            public string Name => Type.ToString();
            public string Description => string.Empty;
            public Product Product => default;
            public bool IsLegacy { get; }
            public object TemplateKey => Type;
            public string ImageId => null;
            public ContentLibraryBitmapPrimitiveSource Render() => null;
        }
    }
}
