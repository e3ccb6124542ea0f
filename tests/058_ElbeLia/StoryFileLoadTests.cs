using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ElbeLia;
using Xunit;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Document.Parts;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Tests.Design;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Authoring
{
    /// <summary>
    /// A story read from its package as the open command reads it (StoryFile.LoadFromFile). The
    /// package holds the story element with its media list and the media parts, written by the
    /// story's own writers (the whole save stops under Mono at the theme part: its masters' layer
    /// colours need WPF's Color).
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class StoryFileLoadTests
    {
        private readonly ProductContainerFixture fixture;

        public StoryFileLoadTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ALoadedStoryKeepsItsPictureAndItsData()
        {
            WithSavedPicture((path, picturePath, asset) =>
            {
                var loaded = new StoryFile();
                Assert.Equal(OpenResult.Success, loaded.LoadFromFile(path, true));
                try
                {
                    Assert.False(loaded.Repaired);
                    Assert.Equal(asset.GetBuffer(), loaded.Story.Assets.FindAsset(asset.Guid).GetBuffer());
                }
                finally
                {
                    loaded.Close();
                }
            });
        }

        // A package that lost the picture's media part is repaired as it is opened: the repairer
        // reads the picture again from the file it was inserted from.
        [Fact]
        public void APictureWhosePartIsMissingIsReadAgainFromItsFileOnLoad()
        {
            WithSavedPicture((path, picturePath, asset) =>
            {
                using (var package = new StoryPackage(path, FileMode.Open, FileAccess.ReadWrite))
                {
                    var part = asset.DataPart(package);
                    foreach (var relationship in part.GetDataPartReferenceRelationships().ToList())
                    {
                        relationship.Container.DeleteReferenceRelationship(relationship);
                    }
                    package.DeletePart(part);
                    package.Save();
                }

                var loaded = new StoryFile();
                Assert.Equal(OpenResult.Success, loaded.LoadFromFile(path, true));
                try
                {
                    Assert.True(loaded.Repaired);
                    Assert.Equal(File.ReadAllBytes(picturePath), loaded.Story.Assets.FindAsset(asset.Guid).GetBuffer());
                }
                finally
                {
                    loaded.Close();
                }
            });
        }

        // The story's variables, its theme, the default shape styles and its player are written
        // as the save writes them (the project element's "varLst", parts rId6, rId4, rId5) and
        // read back by the open. The theme holds no master: a master's write stops at stop (a).
        [Fact]
        public void ALoadedStoryKeepsItsVariablesThemeDefaultStylesAndPlayer()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".story");
            try
            {
                StoryModelTests.WithStory(fixture, (file, slide) =>
                {
                    var story = file.Story;
                    story.Variables.Add(new Variable("Score", Zaldaren.Enums.VariableDataType.Number, "7"));
                    story.SetDefaultShapeAppearance("DrawingShape", new Appearance { GlowSpread = 6 });
                    var loop = !story.PlayerData.LoopPresentation;
                    story.PlayerData.LoopPresentation = loop;
                    using (var package = StoryPackage.Create(path))
                    {
                        using (var context = new XStreamingContext(package, XContextState.File, file.FileVersionEnforcer))
                        using (var writer = new XWriter(package, package.AddMainPart(), context, story.Assets))
                        {
                            writer.Add(new XElement(story.XName, new XAttribute("id", story.Guid), story.Variables.CreateXElement(writer, "varLst")));
                            new Theme("Plain", Array.Empty<IMasterSlide>()).WriteXDocument(writer);
                            using (var part = writer.AddNewPart<DefaultStylesPart>("rId4"))
                            {
                                part.XContainer.Add(new XElement("defStyles", story.GetDefaultShapeAppearance("DrawingShape")
                                    .CreateXElement(part, "defStyle", element => element.SetAttributeValue("name", "DrawingShape"))));
                            }
                            using (var part = writer.AddNewPart<PlayerDataPart>("rId5"))
                            using (var stream = part.Write())
                            {
                                story.PlayerData.SaveToStream(writer, stream);
                            }
                        }
                        package.Save();
                    }

                    var loaded = new StoryFile();
                    Assert.Equal(OpenResult.Success, loaded.LoadFromFile(path, true));
                    try
                    {
                        Assert.Equal("7", loaded.Story.Variables.GetVariableByName("Score").Value);
                        Assert.Same(loaded.Story, loaded.Story.Variables.Project);
                        Assert.Equal("Plain", loaded.Story.DefaultTheme.Name);
                        Assert.Equal(6, loaded.Story.GetDefaultShapeAppearance("DrawingShape").GlowSpread);
                        Assert.Equal(loop, loaded.Story.PlayerData.LoopPresentation);
                    }
                    finally
                    {
                        loaded.Close();
                    }
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A new story with a picture inserted from a file, written to a story package.
        private void WithSavedPicture(Action<string, string, IAsset> test)
        {
            var picturePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".story");
            try
            {
                using (var bitmap = new Bitmap(40, 30))
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.Teal);
                    }
                    bitmap.Save(picturePath, ImageFormat.Png);
                }
                StoryModelTests.WithStory(fixture, (file, slide) =>
                {
                    ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slide, picturePath));
                    var story = file.Story;
                    using (var package = StoryPackage.Create(path))
                    {
                        using (var context = new XStreamingContext(package, XContextState.File, file.FileVersionEnforcer))
                        using (var writer = new XWriter(package, package.AddMainPart(), context, story.Assets))
                        {
                            writer.Add(new XElement(story.XName, new XAttribute("id", story.Guid), story.Assets.CreateXElement(writer, "mediaLst")));
                        }
                        package.Save();
                    }
                    test(path, picturePath, story.Assets.FindAssetByFileName(picturePath));
                });
            }
            finally
            {
                File.Delete(picturePath);
                File.Delete(path);
            }
        }
    }
}
