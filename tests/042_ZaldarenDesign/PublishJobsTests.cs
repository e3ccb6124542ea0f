using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autofac;
using DocumentFormat.OpenXml.Packaging;
using ElbeLia;
using ElbeLia.Publish;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Publish.Actions;
using Zaldaren.Player;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// A story published with the publish dialog's LMS and Word targets, as the program's publish
    /// targets make them.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class PublishJobsTests
    {
        private readonly ProductContainerFixture fixture;

        public PublishJobsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The Word target publishes a document from the template the program installs: the story's
        // title, its scene's name and its slide's as headings (and the slide's picture); the success
        // page zips it beside the published folder.
        [Fact]
        public void AStoryPublishedToWordIsADocumentWithItsSlidesText()
        {
            WithPublishTargets((file, targets, output) =>
            {
                var target = targets.Targets.OfType<exOpenXmlWordTargetContext>().Single();
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                file.Story.Title = "Fire Safety";
                slide.Scene.Name = "Basics";
                PublishArgs args = null;
                // As the publish dialog hands the target its panel's folder and languages, and the actions
                // of its success page.
                var published = new PublishArgs
                {
                    OutputFolder = output,
                    Languages = target.UI.Languages?.Count > 0 ? target.UI.Languages : null,
                    LanguageOutputType = target.UI.LanguageOutputType,
                };
                foreach (var action in targets.Actions)
                {
                    published.Actions.Add(action);
                }

                target.Publish(null, published, (sender, e) => args = e);

                Assert.Null(args.FailureException);
                Assert.True(args.Success);
                var document = Assert.Single(args.Files);
                Assert.Equal(Path.Combine(output, file.Story.OutputFolderName), Path.GetDirectoryName(document));
                using (var word = WordprocessingDocument.Open(document, false))
                {
                    var paragraphs = word.MainDocumentPart.Document.Body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>()
                        .Select(p => (Style: p.ParagraphProperties?.ParagraphStyleId?.Val?.Value, Text: p.InnerText.Trim())).ToList();
                    Assert.Contains(("Title", "Fire Safety"), paragraphs);
                    Assert.Contains(("Heading1", "1. Basics"), paragraphs);
                    Assert.Contains(("Heading2", slide.DisplayName), paragraphs);
                }

                // The success page's zip: an archive named after the title, beside the published folder.
                args.Actions.OfType<ZipAction>().Single().Execute(args.Files);
                using (var archive = System.IO.Compression.ZipFile.OpenRead(Path.Combine(output, "Fire Safety.zip")))
                {
                    Assert.Equal(Path.GetFileName(document), Assert.Single(archive.Entries).FullName);
                }
            });
        }

        // The LMS / LRS target at its defaults (SCORM 1.2, reporting to an LMS) writes the launch page,
        // the LMS connection and the SCORM manifest listing them; the zip action packs them beside the
        // published folder. The publish first writes the player, which stops under Mono at the prompt
        // scene's text (PlayerPromptCreator.CreateVectorTextObj: the text engine); the LMS files are
        // written here on a writer of the same settings, as LmsLrsTargetContext.SaveFiles writes them,
        // with the page colour the theme gives white pages (its theme colour needs WPF's colours).
        [Fact]
        public void AStoryPublishedToAnLmsHasAScormManifestAndIsZipped()
        {
            WithPublishTargets((file, targets, output) =>
            {
                var story = file.Story;
                var target = targets.Targets.OfType<LmsLrsTargetContext>().Single();
                target.UI.UpdateParts();
                // The publish settings as TargetContext.Publish sets them for no chosen language.
                var setting = story.PublishSetting;
                setting.Languages = new[] { story.Languages.PrimaryLanguage };
                setting.PrimaryLanguage = setting.Language = story.Languages.PrimaryLanguage;
                setting.LanguageOutputType = LanguageOutputType.NonLocalized;
                var folder = Path.Combine(output, story.OutputFolderName);
                Directory.CreateDirectory(folder);
                var files = new List<string>();
                var writer = PlayerWriter.Create(folder, new PlayerWriterSettings(files, story.PlayerPublishSettings.ContentName)
                {
                    Parts = target.Parts,
                    PublishType = PlayerWriterType.Publish | target.PublishType,
                });
                writer.ContentProvider = story;
                var title = ((IProjectBase)story).GetTitle(true);
                var playerData = story.PlayerData;
                LmsLrs.SaveToFile(writer, folder, title, target.LmsData, playerData.NavigationSettings, playerData.GetLanguages(writer),
                    playerData.ColorScheme.GetHtmlPageBgColor(System.Drawing.Color.White), playerData.ColorScheme.GetHtmlPagePreloaderColor(),
                    playerData.Browsersettings, target.UI.Languages, LmsSaveOptions.All, null);

                XNamespace cp = "http://www.imsproject.org/xsd/imscp_rootv1p1p2";
                var manifest = XDocument.Load(Path.Combine(folder, "imsmanifest.xml")).Root;
                Assert.Equal(title, manifest.Element(cp + "organizations").Element(cp + "organization").Element(cp + "title").Value);
                var resource = manifest.Element(cp + "resources").Element(cp + "resource");
                Assert.Equal("index_lms.html", resource.Attribute("href").Value);
                var listed = resource.Elements(cp + "file").Select(f => f.Attribute("href").Value).ToList();
                Assert.Contains("index_lms.html", listed);
                Assert.Contains("lms/scormdriver.js", listed);
                // The course has no description: the manifest's is taken out.
                Assert.Empty(manifest.Descendants().Where(e => e.Name.LocalName == "description"));
                Assert.Contains("\"SCORM\"", File.ReadAllText(Path.Combine(folder, "lms", "scormdriver.js")));

                var zip = targets.Actions.OfType<ZipAction>().Single();
                zip.RelativePath = folder;
                zip.Execute(files);
                using (var archive = System.IO.Compression.ZipFile.OpenRead(folder + ".zip"))
                {
                    var entries = archive.Entries.Select(e => e.FullName).ToList();
                    Assert.Contains("imsmanifest.xml", entries);
                    Assert.Contains("index_lms.html", entries);
                    Assert.Contains("lms/scormdriver.js", entries);
                }
            });
        }

        // Every other standard the LMS / LRS target offers writes its own descriptor, as
        // LmsLrsTargetContext.SaveFiles writes the LMS files and then the xAPI or cmi5 descriptor
        // (on a writer of the target's settings, with white pages, as above): SCORM 2004 its
        // manifest in the 2004 namespace and the metadata it points at, AICC its four course
        // files, xAPI tincan.xml (naming the activity id set on the story) and cmi5 cmi5.xml.
        [Theory]
        [InlineData(LmsType.Scorm2004, "imsmanifest.xml|metadata.xml", "http://www.imsglobal.org/xsd/imscp_v1p1")]
        [InlineData(LmsType.AICC, "course.crs|course.au|course.des|course.cst|index_lms.html", "[Course]")]
        [InlineData(LmsType.TinCan, "tincan.xml", "http://projecttincan.com/tincan.xsd")]
        [InlineData(LmsType.Cmi5, "cmi5.xml", "https://w3id.org/xapi/profiles/cmi5/v1/CourseStructure.xsd")]
        public void AStoryPublishedToAnLmsWritesTheDescriptorOfItsStandard(LmsType standard, string descriptors, string content)
        {
            WithPublishTargets((file, targets, output) =>
            {
                var story = file.Story;
                story.Title = "Fire Safety";
                story.XApiActivityIds.Id = "https://example.com/courses/fire-safety";
                var target = targets.Targets.OfType<LmsLrsTargetContext>().Single();
                target.UI.UpdateParts();
                target.LmsData.Lms = standard;
                var setting = story.PublishSetting;
                setting.Languages = new[] { story.Languages.PrimaryLanguage };
                setting.PrimaryLanguage = setting.Language = story.Languages.PrimaryLanguage;
                setting.LanguageOutputType = LanguageOutputType.NonLocalized;
                var folder = Path.Combine(output, story.OutputFolderName);
                Directory.CreateDirectory(folder);
                var files = new List<string>();
                var writer = PlayerWriter.Create(folder, new PlayerWriterSettings(files, story.PlayerPublishSettings.ContentName)
                {
                    Parts = target.Parts,
                    PublishType = PlayerWriterType.Publish | target.PublishType,
                });
                writer.ContentProvider = story;
                var playerData = story.PlayerData;
                LmsLrs.SaveToFile(writer, folder, ((IProjectBase)story).GetTitle(true), target.LmsData, playerData.NavigationSettings,
                    playerData.GetLanguages(writer), System.Drawing.Color.White, playerData.ColorScheme.GetHtmlPagePreloaderColor(),
                    playerData.Browsersettings, target.UI.Languages, LmsSaveOptions.All, null);
                // The written player's content (under Mono the player's writing stops at the prompt scene's text).
                writer.Consume(new Zaldaren.Bridgewater.Player.bwContent());
                target.SaveDescriptor(writer, folder);

                var written = descriptors.Split('|').Select(name => Path.Combine(folder, name)).ToList();
                Assert.All(written, path => Assert.Contains(path, files));
                Assert.Contains(content, File.ReadAllText(written[0]));
                Assert.DoesNotContain("_LMS_", File.ReadAllText(written[0]));
                // The xAPI and cmi5 descriptors name the course by the story's title (its published meta).
                if (standard == LmsType.TinCan || standard == LmsType.Cmi5)
                    Assert.Contains(">Fire Safety<", File.ReadAllText(written[0]));
                if (standard == LmsType.TinCan)
                    Assert.Equal("https://example.com/courses/fire-safety",
                        XDocument.Load(written[0]).Descendants().Single(e => e.Name.LocalName == "activity").Attribute("id").Value);
            });
        }

        // The LMS / LRS target switched from cmi5 to xAPI sets the player parts of xAPI alone, as its
        // panel sets them before each publish.
        [Fact]
        public void AnLmsTargetSwitchedFromCmi5ToXApiPublishesXApiAlone()
        {
            WithPublishTargets((file, targets, output) =>
            {
                var target = targets.Targets.OfType<LmsLrsTargetContext>().Single();
                target.LmsData.Lms = LmsType.Cmi5;
                target.UI.UpdateParts();
                target.LmsData.Lms = LmsType.TinCan;
                target.UI.UpdateParts();

                Assert.Equal(PlayerParts.Tincan, target.Parts & (PlayerParts.Tincan | PlayerParts.Cmi5));
            });
        }

        // A lesson identifier left empty follows the course's name, also once the LMS settings are
        // written and read back as the target stores them and the course is then renamed.
        [Fact]
        public void AnEmptyLessonIdentifierFollowsTheRenamedCourseAfterTheSettingsAreReadBack()
        {
            WithPublishTargets((file, targets, output) =>
            {
                var story = file.Story;
                story.Title = "Fire Safety";
                var target = targets.Targets.OfType<LmsLrsTargetContext>().Single();
                var loaded = LmsLrsData.FromXml(story, target.LmsData.ToXml());
                story.Title = "Fire Safety Basics";

                Assert.Contains("Fire Safety Basics", story.ReportingName);
                Assert.Equal(story.ReportingName, loaded.Lesson.Identifier);
            });
        }

        // The run-length mask an HTML5 publish gives a picture covers each of its pixels: a row of
        // two clear and two opaque pixels is two runs of two.
        [Fact]
        public void APicturesMaskCountsEveryPixelOfEachRun()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            try
            {
                using (var bitmap = new System.Drawing.Bitmap(4, 2))
                {
                    using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        graphics.FillRectangle(System.Drawing.Brushes.Red, 2, 0, 2, 2);
                    }
                    bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                }

                Assert.Equal("2O2X2O2X", ImagePublisher.GetRLEMask(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The Web target's publish of a story with a video, on a writer of the target's settings:
        // the video's player objects as the program's video publisher makes them (set by the
        // program's module; the video file copied into the HTML5 folder), then the launch page and
        // the analytics frame as PublishWorker writes them once the player is written, with white
        // pages; with "Launch player in new window", the launcher that opens the launch page and its
        // image in the content folder the player's writing makes. (Under Mono a video shape stops at
        // Video.Initialize and the whole publish at the prompt scene's text and the theme's page colour.)
        [Fact]
        public void AStoryPublishedToTheWebHasItsLaunchPageAnalyticsFrameAndVideo()
        {
            WithPublishTargets((file, targets, output) =>
            {
                var story = file.Story;
                var target = targets.Targets.OfType<TargetContext>().Single(t => t.InvariantLanguageName == "Web");
                target.UI.UpdateParts();
                var setting = story.PublishSetting;
                setting.Languages = new[] { story.Languages.PrimaryLanguage };
                setting.PrimaryLanguage = setting.Language = story.Languages.PrimaryLanguage;
                setting.LanguageOutputType = LanguageOutputType.NonLocalized;
                var folder = Path.Combine(output, story.OutputFolderName);
                Directory.CreateDirectory(folder);
                var files = new List<string>();
                var writer = PlayerWriter.Create(folder, new PlayerWriterSettings(files, story.PlayerPublishSettings.ContentName)
                {
                    Parts = target.Parts,
                    PublishType = PlayerWriterType.Publish | target.PublishType,
                });
                writer.ContentProvider = story;
                var video = Path.Combine(output, "clip.mp4");
                File.WriteAllBytes(video, new byte[] { 0, 0, 0, 0x18, 0x66, 0x74, 0x79, 0x70 });
                var args = new Zaldaren.Design.Video.Publish.VideoPublishArgs
                {
                    Service = writer,
                    UniqueKey = "6Video",
                    Bounds = new System.Drawing.Rectangle(10, 20, 320, 180),
                    SourceFilePath = video,
                    PlayMovie = Zaldaren.Enums.PlayMovie.Automatically,
                };
                var videoPublisher = Zaldaren.Design.Instances.VideoPublisher;
                args.StageObject = videoPublisher.CreateStageObject(args);
                var data = videoPublisher.CreateObjectData(args);

                Assert.True(Assert.IsType<Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjVideo>(args.StageObject).AutoPlay);
                Assert.Equal(writer.Html5FolderName + "/clip.mp4", data.VideoData.FullAsset.Html5Url);
                Assert.Equal(File.ReadAllBytes(video), File.ReadAllBytes(Path.Combine(writer.Html5Folder, "clip.mp4")));

                var playerData = story.PlayerData;
                playerData.NavigationSettings.BrowserSettings.NewWindow = true;
                Directory.CreateDirectory(writer.ContentFolder);
                Html.SaveToFile(writer, folder, "Fire Safety", story.Description, playerData.NavigationSettings, playerData.GetLanguages(writer),
                    System.Drawing.Color.White, playerData.ColorScheme.GetHtmlPagePreloaderColor());
                var page = Path.Combine(folder, new ContentFileNameBuilder(writer).HtmlFileName);
                Assert.Contains(page, files);
                Assert.Contains(Path.Combine(folder, "analytics-frame.html"), files);
                var html = File.ReadAllText(page);
                Assert.Contains("<title>Fire Safety</title>", html);
                Assert.Contains("src=\"analytics-frame.html\"", html);
                Assert.DoesNotMatch("__[A-Z0-9_]+__", html);
                var launcher = File.ReadAllText(Assert.Single(files, f => Path.GetFileName(f) == "launcher.html"));
                Assert.Contains("window.open(\"" + Path.GetFileName(page) + "\"", launcher);
                Assert.DoesNotMatch("__[A-Z0-9_]+__", launcher);
                Assert.Contains(Path.Combine(writer.ContentFolder, "external_window.png"), files);
            });
        }

        // A preview as the program's preview makes it (Project.PreparePreview: the preview's parts in
        // the preview folder): once the player is written, the preview's frame and the launch page it
        // loads are written side by side (as PublishWorker writes them, with white pages).
        [Fact]
        public void APreviewsFolderHasThePageItsFrameLoads()
        {
            WithPublishTargets((file, targets, output) =>
            {
                var story = file.Story;
                var setting = story.PublishSetting;
                setting.Languages = new[] { story.Languages.PrimaryLanguage };
                setting.PrimaryLanguage = setting.Language = story.Languages.PrimaryLanguage;
                setting.LanguageOutputType = LanguageOutputType.NonLocalized;
                var files = new List<string>();
                var writer = PlayerWriter.Create(output, new PlayerWriterSettings(files, story.PlayerPublishSettings.ContentName)
                {
                    Parts = PlayerParts.PlayerResources,
                    PublishType = story.PublishType | PlayerWriterType.Preview,
                });
                writer.ContentProvider = story;
                var playerData = story.PlayerData;
                Html.SaveToFile(writer, output, "Fire Safety", story.Description, playerData.NavigationSettings, playerData.GetLanguages(writer),
                    System.Drawing.Color.White, playerData.ColorScheme.GetHtmlPagePreloaderColor());

                var frame = File.ReadAllText(Path.Combine(output, "preview-frame.html"));
                var page = System.Text.RegularExpressions.Regex.Match(frame, "<iframe id=\"player\" src=\"([^\"]+)\"").Groups[1].Value;
                Assert.Contains(Path.Combine(output, page), files);
                Assert.Contains("<title>Fire Safety</title>", File.ReadAllText(Path.Combine(output, page)));
            });
        }

        // A video or picture quality out of range is refused, and the setting keeps the quality it
        // had (here the built-in one, with no settings loaded).
        [Fact]
        public void AnOutOfRangeQualityIsRefusedAndTheSettingKeepsItsQuality()
        {
            var setting = PublishSetting.FromXml(string.Empty, string.Empty);
            Assert.Throws<ArgumentOutOfRangeException>(() => setting.VideoQuality = 0);
            Assert.Throws<ArgumentOutOfRangeException>(() => setting.JpegQuality = 101);
            Assert.Equal(5, setting.VideoQuality);
            Assert.Equal(100, setting.JpegQuality);
        }

        // A publish whose output folder cannot be made (a file stands where the story's folder goes):
        // the Word target ends without a document and hands the error on, which the publish dialog
        // then shows as a failed publish (not an aborted one).
        [Fact]
        public void APublishWhoseOutputFolderCannotBeMadeReportsItsError()
        {
            WithPublishTargets((file, targets, output) =>
            {
                var target = targets.Targets.OfType<exOpenXmlWordTargetContext>().Single();
                var blocked = Path.Combine(output, file.Story.OutputFolderName);
                File.WriteAllText(blocked, string.Empty);
                PublishArgs args = null;

                target.Publish(null, new PublishArgs { OutputFolder = output, LanguageOutputType = target.UI.LanguageOutputType },
                    (sender, e) => args = e);

                Assert.False(args.Success);
                Assert.False(args.Aborted);
                Assert.Empty(args.Files);
                var error = Assert.IsAssignableFrom<IOException>(args.FailureException);
                Assert.Contains(blocked, error.Message);

                // The failure dialog's view model, as the publish command makes the dialog: no known
                // resolution for this error, so the author may describe it and send the report,
                // which the reporting client keeps with the error.
                var failure = new PublishFailureDialogViewModel(file.Story.Title, args);
                Assert.True(failure.ShowCollectDetails);
                failure.UserDetails = "Publishing the course to Word";
                failure.SendOrClose.Execute(null);
                var report = File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(fixture.LogsDirectory, "ErrorReports"),
                    "*.txt").Where(f => File.ReadAllText(f).Contains("Publishing the course to Word"))));
                Assert.Contains(error.Message, report);
            });
        }

        // A story of two slides, a picture on the first with a trigger jumping to the second when it
        // is clicked, published with the Web target's player parts into a folder: the player data's
        // scene holds both slides, the first with the picture's stage object and its click trigger.
        // The whole publish (TargetContext.Publish, PublishWorker, PlayerWriter.Write) writes the
        // story's scenes and then stops under Mono at the prompt scene's text (PlayerPromptCreator.
        // CreateVectorTextObj: the text engine); here the writer of the Web target's settings writes
        // the story's scenes as PlayerContentPublisher.CreateContentScenes writes each scene.
        [Fact]
        public void AStoryPublishedToTheWebHasItsSlidesAndTriggersInThePlayerData()
        {
            WithPublishTargets((file, targets, output) =>
            {
                var savedContent = Zaldaren.Instances.InProductContent;
                try
                {
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    // As the program's module sets it (the player's string groups link to its pages).
                    Zaldaren.Instances.InProductContent = ContainerFactoryBase.Container.Resolve<Zaldaren.IInProductContent>();
                    var story = file.Story;
                    var slide = story.Scenes.SelectMany(s => s.Slides).Single();
                    var path = Path.Combine(output, "picture.png");
                    using (var bitmap = new System.Drawing.Bitmap(40, 30))
                    {
                        bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    var picture = ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slide, path));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    var next = story.Scenes.SelectMany(s => s.Slides).Last();
                    picture.Triggers.Add(Zaldaren.Design.Triggers.TriggerBaseCreator.Create(data =>
                    {
                        data.OnStringEvent = "OnClick";
                        data.Action = Zaldaren.Design.Triggers.Action.jumpToSlide;
                        data.JumpToSlideGuid = next.Guid;
                    }));

                    var target = targets.Targets.OfType<TargetContext>().Single(t => t.InvariantLanguageName == "Web");
                    target.UI.UpdateParts();
                    // The publish settings as TargetContext.Publish sets them for no chosen language.
                    var setting = story.PublishSetting;
                    setting.Languages = new[] { story.Languages.PrimaryLanguage };
                    setting.PrimaryLanguage = setting.Language = story.Languages.PrimaryLanguage;
                    setting.LanguageOutputType = LanguageOutputType.NonLocalized;
                    var settings = new PlayerWriterSettings(new List<string>(), story.PlayerPublishSettings.ContentName)
                    {
                        Parts = target.Parts,
                        PublishType = PlayerWriterType.Publish | target.PublishType,
                    };
                    var writer = PlayerWriter.Create(Path.Combine(output, story.OutputFolderName), settings);
                    writer.ContentProvider = story;
                    var publisher = new PlayerContentPublisher(writer);
                    publisher.InitializeCreateContent(writer, story);
                    publisher.CreateContentWindows(story);
                    var scene = story.Scenes.Single();
                    var sceneObject = scene.GetSceneObject(writer);
                    writer.Content.AddScene(sceneObject);
                    foreach (var playerSlide in scene.GetSlides(writer))
                    {
                        publisher.CreateBridgewaterSlide(settings, playerSlide, sceneObject);
                    }

                    var published = Assert.Single(writer.Content.Scenes);
                    Assert.Equal(new[] { slide.UniqueKey, next.UniqueKey }, published.Slides.Select(s => s.Id));
                    var stageObject = Assert.Single(published.Slides[0].AllStageObjects);
                    Assert.Equal(picture.UniqueKey, stageObject.Id);
                    var click = Assert.Single(stageObject.Events);
                    var jump = Assert.IsType<Zaldaren.Bridgewater.Player.Actions.Navigation.bwActGotoAndPlay>(Assert.Single(click.Actions.Actions));
                    Assert.Equal(next.UniqueKey, jump.ObjectRef.Value);
                }
                finally
                {
                    Zaldaren.Instances.InProductContent = savedContent;
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                }
            });
        }

        // A picture whose Visited state another picture's click trigger tests: the published picture
        // keeps a _visited variable that its release sets to true, the boolean value, as the scenes
        // are written in the test above.
        [Fact]
        public void APictureWhoseVisitedStateATriggerTestsSetsItsVisitedVariableOnRelease()
        {
            WithPublishTargets((file, targets, output) =>
            {
                var savedContent = Zaldaren.Instances.InProductContent;
                try
                {
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    Zaldaren.Instances.InProductContent = ContainerFactoryBase.Container.Resolve<Zaldaren.IInProductContent>();
                    var story = file.Story;
                    var slide = story.Scenes.SelectMany(s => s.Slides).Single();
                    var path = Path.Combine(output, "picture.png");
                    using (var bitmap = new System.Drawing.Bitmap(40, 30))
                    {
                        bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    var visited = ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slide, path));
                    var other = ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slide, path));
                    var trigger = Zaldaren.Design.Triggers.TriggerBaseCreator.Create(data =>
                    {
                        data.OnStringEvent = "OnClick";
                        data.Action = Zaldaren.Design.Triggers.Action.jumpToSlide;
                        data.JumpToSlideGuid = slide.Guid;
                    });
                    other.Triggers.Add(trigger);
                    trigger.Conditions.AddCondition(condition =>
                    {
                        condition.TriggerConditionDataType = Zaldaren.Enums.TriggerConditionDataType.ShapeState;
                        condition.ShapeGuid = visited.Guid;
                        condition.ShapeStateName = "Visited";
                    });

                    var target = targets.Targets.OfType<TargetContext>().Single(t => t.InvariantLanguageName == "Web");
                    target.UI.UpdateParts();
                    var setting = story.PublishSetting;
                    setting.Languages = new[] { story.Languages.PrimaryLanguage };
                    setting.PrimaryLanguage = setting.Language = story.Languages.PrimaryLanguage;
                    setting.LanguageOutputType = LanguageOutputType.NonLocalized;
                    var settings = new PlayerWriterSettings(new List<string>(), story.PlayerPublishSettings.ContentName)
                    {
                        Parts = target.Parts,
                        PublishType = PlayerWriterType.Publish | target.PublishType,
                    };
                    var writer = PlayerWriter.Create(Path.Combine(output, story.OutputFolderName), settings);
                    writer.ContentProvider = story;
                    var publisher = new PlayerContentPublisher(writer);
                    publisher.InitializeCreateContent(writer, story);
                    publisher.CreateContentWindows(story);
                    var scene = story.Scenes.Single();
                    var sceneObject = scene.GetSceneObject(writer);
                    writer.Content.AddScene(sceneObject);
                    foreach (var playerSlide in scene.GetSlides(writer))
                    {
                        publisher.CreateBridgewaterSlide(settings, playerSlide, sceneObject);
                    }

                    var stageObject = Assert.Single(writer.Content.Scenes).Slides[0].AllStageObjects.Single(o => o.Id == visited.UniqueKey);
                    var release = Assert.Single(stageObject.Events.OfType<Zaldaren.Bridgewater.Player.Events.Object.Mouse.bwEvtRelease>());
                    var adjust = Assert.IsType<Zaldaren.Bridgewater.Player.Actions.Object.bwActAdjustVar>(Assert.Single(release.Actions.Actions));
                    Assert.Equal("_visited", adjust.VarName);
                    Assert.Equal(Zaldaren.Bridgewater.Player.Objects.eValueType.boolean, adjust.ValueRef.Type);
                }
                finally
                {
                    Zaldaren.Instances.InProductContent = savedContent;
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                }
            });
        }

        // A slide's notes are the published course's notes: the player's frame publishes the transcripts of
        // the writer's content (PlayerData.AddTranscriptData), the story's slides with their notes, each under
        // its scene's and its own id. (Under Mono writing a note's text stops at the text engine, (b).)
        [Fact]
        public void APublishedCoursesNotesHoldItsSlidesNotes()
        {
            WithPublishTargets((file, targets, output) =>
            {
                var story = file.Story;
                var slide = story.Scenes.SelectMany(s => s.Slides).Single();
                slide.Note = "Check the exits first.";
                var target = targets.Targets.OfType<TargetContext>().Single(t => t.InvariantLanguageName == "Web");
                var writer = PlayerWriter.Create(Path.Combine(output, story.OutputFolderName), new PlayerWriterSettings(new List<string>(), story.PlayerPublishSettings.ContentName)
                {
                    Parts = target.Parts,
                    PublishType = PlayerWriterType.Publish | target.PublishType,
                });
                writer.ContentProvider = story;

                var transcript = Assert.Single(writer.ContentProvider.PlayerContent.Transcripts);
                Assert.Equal(((IPlayerScene)slide.Scene).Id + "." + slide.UniqueKey, transcript.Id);
                Assert.Equal("Check the exits first.", transcript.TranscriptForLanguage(story.Languages.PrimaryLanguage));
            });
        }

        // The publish formats dialog: its track bar can be dragged to each of its positions, and every
        // position shows the one format there is.
        [Fact]
        public void EveryPositionOfThePublishFormatsTrackBarShowsTheFormat()
        {
            Exception failure = null;
            var descriptions = new List<string>();
            WindowsFormsThread.Context.Send(_ =>
            {
                try
                {
                    using (var dialog = new Zaldaren.Design.UI.Publish.PublishFormatsDialog())
                    {
                        var trackBar = (System.Windows.Forms.TrackBar)dialog.Controls.Find("metroTickedTrackBar", true).Single();
                        var description = dialog.Controls.Find("labelPublishFormatDescription", true).Single();
                        for (var value = trackBar.Maximum; value >= trackBar.Minimum; value--)
                        {
                            trackBar.Value = value;
                            descriptions.Add(description.Text);
                        }
                    }
                }
                catch (Exception e)
                {
                    failure = e;
                }
            }, null);

            Assert.Null(failure);
            Assert.Equal(4, descriptions.Count);
            Assert.All(descriptions, text => Assert.Equal(Zaldaren.Design.Properties.Resources.PublishToHTML5, text));
        }

        private void WithPublishTargets(Action<StoryFile, PublishTargets, string> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var output = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var savedFactory = Zaldaren.Design.Instances.ClassFactory;
                var file = new StoryFile();
                try
                {
                    Zaldaren.Design.Instances.ClassFactory = new exClassFactory();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    Directory.CreateDirectory(output);
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    // The publish dialog's targets as ExPublishTargetsFactory.Create makes them, without its
                    // publish gate (run by the dialog before and after a publish; tests/033_ElbeLia/PublishTests.cs
                    // runs it).
                    using (var targets = new exPublishTargets(file.Story, scope.Resolve<Zaldaren.ThreeSixty.Model.IServiceToggles>(), null))
                    {
                        targets.Initialize();
                        test(file, targets, output);
                    }
                }
                finally
                {
                    file.Close();
                    Zaldaren.Design.Instances.ClassFactory = savedFactory;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                    if (Directory.Exists(output))
                    {
                        Directory.Delete(output, true);
                    }
                }
            }
        }
    }
}
