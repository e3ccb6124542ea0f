using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;
using Zaldaren.ContentLibrary.ViewModel.Internal.Templates;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using TeamSlidesSelection = Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides.Selection;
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

        [Fact]
        public void TwoSelectedTeamProjectsCanBeInsertedAndHideTheFolderLink()
        {
            var manifest = new TeamSlidesManifest(new TeamTemplate("p1", "f1", "p1-s1"), new TeamTemplate("p2", "f2", "p2-s1"));
            var items = new TeamSlidesSelection();
            var button = new InsertTeamSlidesAcceptButton(null, null, items, manifest);
            var label = new TeamFolderLinkLabel(manifest, new NullDisplayModeComboBox(), items, new TeamSlidesSelection());

            items.Add("p1");
            items.Add("p2");

            Assert.True(button.Enabled);
            Assert.False(label.Visible);
        }

        [Fact]
        public void SlidesSelectedInSlideViewStayWhenTheSourceUpdates()
        {
            var manifest = new TeamSlidesManifest(new TeamTemplate("p1", "f1", "p1-s1", "p1-s2"), new TeamTemplate("p2", "f2", "p2-s1"));
            var folders = new TeamSlidesSelection();
            var comboBox = new DisplayModeComboBox(() => false, folders);
            var items = new TeamSlidesSelection();
            using (new DisplayModeSelection(comboBox, items, manifest))
            {
                comboBox.Selected = DisplayMode.Slide;
                items.Add("p1-s2");
                items.Add("p2-s1");

                folders.Add("f1");

                Assert.Equal(new[] { "p1-s2", "p2-s1" }, items.Current);
            }
        }

        private sealed class TeamSlidesManifest : ITeamSlidesManifest
        {
            public TeamSlidesManifest(params ITeamTemplate[] templates)
            {
                Templates = templates;
            }

            public string Version => "1";
            public IEnumerable<ITeamFolder> Folders => Enumerable.Empty<ITeamFolder>();
            public IEnumerable<ITeamTemplate> Templates { get; }
            public void RemoveTemplate(string id) => throw new NotSupportedException();
            public void RemoveFolder(string id) => throw new NotSupportedException();
            public void CreateFolder(string id, string name) => throw new NotSupportedException();
            public void RenameFolder(string id, string newName) => throw new NotSupportedException();
            public void RenameTemplate(string id, string newName) => throw new NotSupportedException();
            public void MoveTemplate(string id, string folderId) => throw new NotSupportedException();
        }

        private sealed class TeamTemplate : ITeamTemplate
        {
            public TeamTemplate(string id, string folderId, params string[] slideIds)
            {
                Id = id;
                FolderId = folderId;
                Slides = slideIds.Select(slideId => new TeamSlide(slideId)).ToList();
            }

            public string Id { get; }
            public string SourceId => Id;
            public string UserId => string.Empty;
            public string FolderId { get; }
            public string Name => Id;
            public string Description => string.Empty;
            public DateTimeOffset PublishedAt => DateTimeOffset.MinValue;
            public ulong FileSizeBytes => 0;
            public System.Drawing.Size Size => default;
            public IEnumerable<ITeamSlide> Slides { get; }
            public string AuthorName => string.Empty;
            public bool Archived { get; set; }
        }

        private sealed class TeamSlide : ITeamSlide
        {
            public TeamSlide(string id)
            {
                Id = id;
            }

            public string Id { get; }
            public string SourceId => Id;
            public string Name => Id;
            public string SearchText => Id;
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
