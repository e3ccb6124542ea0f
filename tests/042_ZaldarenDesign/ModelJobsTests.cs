using System;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Document;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// The jobs of the story model on a new story, as the program's commands and editor change it
    /// (see StoryModelTests for the story they run on).
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class ModelJobsTests
    {
        private readonly ProductContainerFixture fixture;

        public ModelJobsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // As the stage's align and size operations move shapes: the shape is added to the open
        // group, then moved. (Shapes kept no location in their undo snapshot.)
        [Fact]
        public void UndoAndRedoTakeAShapeMoveBackAndForth()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var picture = StoryModelTests.AddPicture(slide, new RectangleF(10, 20, 50, 40));
                using (var group = file.UndoManager.BeginUndoGrouping("AlignShapes"))
                {
                    group.Add(picture);
                    picture.Location = new RectangleF(100, 20, 50, 40);
                }

                file.Story.Undo();
                Assert.Equal(new RectangleF(10, 20, 50, 40), picture.Location);
                file.Story.Redo();
                Assert.Equal(new RectangleF(100, 20, 50, 40), picture.Location);
            });
        }

        // As the delete command: the slide is recorded, then the shape deleted. (The slide's
        // snapshot held no shapes.)
        [Fact]
        public void UndoOfADeleteBringsTheShapeBackAndRedoDeletesItAgain()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var picture = StoryModelTests.AddPicture(slide, new RectangleF(10, 20, 50, 40));
                using (var group = file.UndoManager.BeginUndoGrouping("DeleteShape"))
                {
                    group.Add(slide);
                    slide.BeginShapeDelete();
                    try
                    {
                        picture.Delete(DeleteReason.UserRequested);
                    }
                    finally
                    {
                        slide.EndShapeDelete();
                    }
                }

                Assert.Empty(slide.Shapes);
                file.Story.Undo();
                Assert.Same(picture, Assert.Single(slide.Shapes));
                file.Story.Redo();
                Assert.Empty(slide.Shapes);
            });
        }

        // Copy and paste of the slide's shape collection, as the edit commands run them: the
        // clipboard data is written as XML with the shape and its picture asset, and read back
        // onto another slide. (ShapeClipboardData had no reader, shapes wrote no place or name,
        // and contexts read from XML had no item.) The trigger panel's manager, which the program
        // registers for the paste's trigger update, is a WPF view model: the plain one stands in.
        [Fact]
        public void AShapeCopiedAndPastedOntoAnotherSlideKeepsItsPlaceNameAndPicture()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var picture = StoryModelTests.AddPicture(slide, new RectangleF(30, 40, 50, 60));
                picture.SelectOnly(ShapeSelectionReason.Added);
                var data = new System.Windows.Forms.DataObject();
                slide.Shapes.Copy(data);

                var second = StoryModelTests.AddSlide(file);
                ProjectProvider.CurrentSlide = second;
                second.Shapes.PasteFromDataObject(data);

                var pasted = Assert.IsType<Picture>(Assert.Single(second.Shapes));
                Assert.NotSame(picture, pasted);
                Assert.Equal(new RectangleF(30, 40, 50, 60), pasted.Location);
                Assert.Equal(picture.Name, pasted.Name);
                Assert.Equal(picture.AssetGuid, pasted.AssetGuid);
                Assert.Same(second, pasted.Slide);
                Assert.Same(picture, Assert.Single(slide.Shapes));
            }, builder => builder.RegisterType<ElbeLia.Triggers.Internal.DummyTriggerOperations>().As<Zaldaren.Design.Triggers.ITriggerOperations>());
        }

        // The new slide command of the ribbon, given a layout picked from a master (here one the
        // master gets as the theme library builds its masters), makes a slide on that layout.
        [Fact]
        public void ANewSlideIsMadeOnTheLayoutPickedFromAMaster()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var master = slide.MasterSlide;
                var layout = AddLayout(file, master, "TitleOnly");
                var command = (RibbonNewSlideCommand)Activator.CreateInstance(typeof(RibbonNewSlideCommand), true);
                command.Update();
                command.Execute(layout);

                var added = ProjectProvider.CurrentSlide;
                Assert.NotSame(slide, added);
                Assert.Same(layout, added.Layout);
                Assert.Same(master, added.MasterSlide);
                Assert.NotSame(layout, slide.Layout);
            });
        }

        // A layout given to a slide inside an undo group (as the layout gallery and the slide
        // insertion do) goes back on undo. (The slide's snapshot held no layout.)
        [Fact]
        public void UndoPutsBackTheLayoutASlideHadBefore()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var before = slide.Layout;
                var layout = AddLayout(file, slide.MasterSlide, "TitleOnly");
                using (file.UndoManager.BeginUndoGrouping("SlideLayout"))
                {
                    slide.Layout = layout;
                }

                Assert.Same(layout, slide.Layout);
                file.Story.Undo();
                Assert.Same(before, slide.Layout);
                file.Story.Redo();
                Assert.Same(layout, slide.Layout);
            });
        }

        // As the theme colours command applies a set to the selected slide: its shapes take the
        // set, and undo gives the slide back the master's. (A set applied to the master, and theme
        // fonts, which only a master holds, stop under Mono: the master's undo snapshot reads the
        // slide layer helper, whose dialog colour needs WPF's Color. So does turning a theme colour
        // with its tints into a plain one.)
        [Fact]
        public void ThemeColoursAppliedToASlideReachItsShapesAndUndoTakesThemBack()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var box = ShapeFactory.Create<TextBox>(slide);
                var masterAccent = slide.MasterSlide.Colors.Accent1;
                var colors = new ThemeColors { Name = "Harbour", Accent1 = Color.FromArgb(255, 10, 80, 160), Dark1 = Color.FromArgb(255, 20, 20, 30) };
                using (file.UndoManager.BeginUndoGrouping("ModifyThemeColors"))
                {
                    slide.Colors = colors;
                }

                Assert.Equal(Color.FromArgb(255, 10, 80, 160), box.ThemeColors.Accent1);
                Assert.Equal(Color.FromArgb(255, 20, 20, 30), box.ThemeColors.GetColor(Zaldaren.Enums.ThemeColorType.Dark1, Zaldaren.Enums.ThemeColorScheme.Light));
                Assert.Equal(slide.MasterSlide.Fonts.MinorFontName, box.ThemeFonts.MinorFontName);

                file.Story.Undo();
                Assert.Equal(masterAccent, box.ThemeColors.Accent1);
            });
        }

        // The animation and transition galleries set an entrance animation on the selected shape
        // and a transition on the selected slide; the slide is written and read back as the story
        // writes and reads one, with both. (A slide wrote neither its shapes nor its transition.)
        [Fact]
        public void AnEntranceAnimationAndASlideTransitionAreSetSavedAndLoaded()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var picture = StoryModelTests.AddPicture(slide, new RectangleF(10, 20, 50, 40));
                try
                {
                    FormatterContext.Shapes = new IShape[] { picture };
                    FormatterContext.Slides = new ISlideBase[] { slide };
                    AnimationContext.ShapeEntranceAnimation = ShapeAnimation.Fade;
                    AnimationContext.ShapeEntranceDuration = TimeSpan.FromSeconds(1.5);
                    TransitionContext.SlideTransition = SlideTransition.Fade;
                }
                finally
                {
                    FormatterContext.Shapes = Array.Empty<IShape>();
                    FormatterContext.Slides = Array.Empty<ISlideBase>();
                }

                Assert.Equal(ShapeAnimation.Fade, picture.Animations.EntranceShapeAnimation);
                Assert.Equal(SlideTransition.Fade, slide.Transition.SlideTransition);

                var loaded = WrittenAndReadBack(slide);
                var read = Assert.IsType<Picture>(Assert.Single(loaded.Shapes));
                Assert.Equal(ShapeAnimation.Fade, read.Animations.EntranceShapeAnimation);
                Assert.Equal(TimeSpan.FromSeconds(1.5), read.Animations.EntranceDuration);
                Assert.Equal(SlideTransition.Fade, loaded.Transition.SlideTransition);
                Assert.Equal(slide.Transition.Duration, loaded.Transition.Duration);

                // One undo step each: the transition goes first, then the animation.
                file.Story.Undo();
                Assert.Equal(SlideTransition.None, slide.Transition.SlideTransition);
            });
        }

        // A new story's slide holding two pictures (one with a click trigger), written as the story
        // writes a slide and read back as it reads one: the same shapes come back in their order,
        // places, names and triggers, on the same layout. (A slide wrote none of its own state.) A rectangle or a text box (every
        // drawn shape is a text box) is written with a check of its text, which under Mono stops at
        // the text engine's WPF weak events.
        [Fact]
        public void ASlideWithPicturesIsSavedAndLoadedEqual()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var picture = StoryModelTests.AddPicture(slide, new RectangleF(200, 40, 50, 40));
                var second = StoryModelTests.AddPicture(slide, new RectangleF(10, 20, 100, 50));
                second.Triggers.Add(Zaldaren.Design.Triggers.TriggerBaseCreator.Create(data =>
                {
                    data.OnStringEvent = "OnClick";
                    data.Action = Zaldaren.Design.Triggers.Action.jumpToSlide;
                }));
                slide.Name = "Welcome";

                // Opened again: the slide read back stands in the story in place of the one saved.
                var loaded = WrittenAndReadBack(slide);
                using (file.UndoManager.DisableUndoRegistration())
                {
                    slide.Scene.ReplaceSlide(slide, new System.Collections.Generic.List<ISlide> { loaded });
                }

                Assert.NotSame(slide, loaded);
                Assert.Equal(slide.Guid, loaded.Guid);
                Assert.Equal("Welcome", loaded.Name);
                Assert.Equal(slide.LayoutGuid, loaded.LayoutGuid);
                Assert.Equal(slide.Shapes.Select(shape => (shape.GetType(), shape.Guid, shape.Location, shape.Name)),
                    loaded.Shapes.Select(shape => (shape.GetType(), shape.Guid, shape.Location, shape.Name)));
                Assert.Equal(picture.AssetGuid, ((Picture)loaded.Shapes[0]).AssetGuid);
                Assert.Equal(second.Triggers.Select(trigger => trigger.Guid), loaded.Shapes[1].Triggers.Select(trigger => trigger.Guid));
                Assert.Equal(slide.Triggers.Select(trigger => trigger.Guid), loaded.Triggers.Select(trigger => trigger.Guid));
                Assert.All(loaded.Shapes, shape => Assert.Same(loaded, shape.Slide));
            });
        }

        // A slide as the author sets it up: a second layer holding a picture, notes, hidden, a dark
        // colour scheme, no next button and its own player tabs (as the slide panel turns the
        // button off, switches the slide to custom features and ticks a tab) and a picture the user
        // placed and sized; written and read back as the story does, all of it comes back. (A slide
        // wrote none of these, a shape not its state, and the slide's player settings were never
        // made: the panel's switch to custom failed.)
        [Fact]
        public void ASlideWithALayerNotesAndItsOwnPlayerTabsIsSavedAndLoadedEqual()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var picture = StoryModelTests.AddPicture(slide, new RectangleF(200, 40, 50, 40));
                picture.UserDefinedLocation = true;
                picture.UserDefinedSize = true;
                var layer = (ISubSlide)slide.TimeManagerController.NewTimeManager();
                layer.Name = "Details";
                var onLayer = StoryModelTests.AddPicture(layer, new RectangleF(10, 20, 100, 50));
                slide.Note = "Say hello";
                slide.Hidden = true;
                slide.ColorScheme = Zaldaren.Enums.ThemeColorScheme.Dark;
                slide.HasNextButton = false;
                slide.ResetPlayerLayout(false);
                slide.SlideNavigationData.DefaultFeatures = false;
                slide.SlideNavigationData.GlossaryTab = true;
                slide.SlideNavigationData.MenuTab = false;

                var loaded = WrittenAndReadBack(slide);

                Assert.Equal(("Say hello", true, false), (loaded.Note, loaded.Hidden, loaded.Locked));
                Assert.Equal((Zaldaren.Enums.ThemeColorScheme.Dark, slide.Size), (loaded.ColorScheme, loaded.Size));
                Assert.False(loaded.HasDefaultFeatures);
                Assert.Equal((false, true), (loaded.HasNextButton, loaded.HasPreviousButton));
                Assert.Equal((true, false), (loaded.GetPlayerControlCheckedState("glossary"), loaded.GetPlayerControlCheckedState("outline")));
                var readPicture = Assert.IsType<Picture>(Assert.Single(loaded.Shapes));
                Assert.Equal((picture.Guid, true, true), (readPicture.Guid, readPicture.UserDefinedLocation, readPicture.UserDefinedSize));
                var readLayer = Assert.Single(loaded.SubSlides);
                Assert.Equal((layer.Guid, "Details"), (readLayer.Guid, readLayer.Name));
                Assert.Same(loaded, readLayer.Slide);
                var readOnLayer = Assert.IsType<Picture>(Assert.Single(readLayer.Shapes));
                Assert.Equal((onLayer.Guid, onLayer.Location, onLayer.AssetGuid), (readOnLayer.Guid, readOnLayer.Location, readOnLayer.AssetGuid));
            });
        }

        // A 360 image (as the insert makes one: ShapeFactory with its two assets) with a marker its
        // editor placed, written within its slide and read back: the marker comes back on the
        // image's backing slide. (The backing slide wrote no shapes.)
        [Fact]
        public void AThreeSixtyImageWithAMarkerIsSavedAndLoaded()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var picture = StoryModelTests.AddPicture(slide, new RectangleF(0, 0, 40, 30));
                var image = ShapeFactory.CreateShape<IThreeSixtyDegreeImageShape>(shape => shape.Initialize(slide, picture.Asset, picture.Asset));
                const string markerJson = "{\"Id\":\"m1\",\"xPos\":0.5,\"yPos\":0.25,\"zPos\":-1.0}";
                image.BackingSlide.AddMarker(markerJson, ThemeColor.FromTheme(Zaldaren.Enums.ThemeColorType.Accent2), image.MarkerTheme);
                var marker = Assert.Single(image.BackingSlide.FindThreeSixtyDegreeMediaMarkers());

                var loaded = WrittenAndReadBack(slide);

                var readImage = Assert.IsAssignableFrom<IThreeSixtyDegreeImageShape>(loaded.Shapes.Single(shape => shape.Guid == image.Guid));
                var readMarker = Assert.Single(readImage.BackingSlide.FindThreeSixtyDegreeMediaMarkers());
                Assert.Equal(marker.Guid, readMarker.Guid);
                Assert.Equal("m1", ThreeSixtyDegreeMediaMarker.FindIdFromMarkerDataJson(readMarker.MarkerDataJson));
                Assert.Same(readImage.BackingSlide, readMarker.BackingSlide);
            });
        }

        // The story's scenes written into a story package as its save writes them (the media list,
        // then the scene list, whose slides each become a part of their own) and read back as
        // opening the story reads them: the scene comes back with its name and its slide, whose
        // picture keeps its place. (A scene wrote neither its name nor its slides. The rest of the
        // save, the theme, stops under Mono at the theme colours' WPF Color.)
        [Fact]
        public void AStorysSceneIsSavedIntoItsPackageWithItsSlidesAndLoaded()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var picture = StoryModelTests.AddPicture(slide, new RectangleF(30, 40, 50, 60));
                slide.Scene.Name = "Intro";
                var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                try
                {
                    using (var package = StoryPackage.Create(path))
                    {
                        using (var writer = new XWriter(package, package.AddMainPart(), new XStreamingContext(package, XContextState.File), file.Story.Assets))
                        {
                            writer.Add(new XElement("project",
                                file.Story.Assets.CreateXElement(writer, "mediaLst"),
                                file.Story.Scenes.CreateXElement(writer, "sceneLst")));
                        }

                        package.Save();
                    }

                    using (var package = StoryPackage.OpenReadOnly(path))
                    {
                        XElement project;
                        using (var stream = package.MainPart.Read())
                        {
                            project = XElement.Load(stream);
                        }

                        var scene = Assert.Single(new StorylineScenes(project.Element("sceneLst"), new XStreamingContext(package, XContextState.File)));
                        Assert.Equal("Intro", scene.Name);
                        var loaded = Assert.Single(scene.Slides);
                        Assert.Equal(slide.Guid, loaded.Guid);
                        Assert.Same(loaded, scene.Primary);
                        var read = Assert.IsType<Picture>(Assert.Single(loaded.Shapes));
                        Assert.Equal((picture.Guid, picture.Location), (read.Guid, read.Location));
                    }
                }
                finally
                {
                    System.IO.File.Delete(path);
                }
            });
        }

        // A rectangular callout whose tip lies left of its box and past the bottom or the top
        // edge: the outline runs round the box and out to the tip, and no further.
        [Fact]
        public void ARectangularCalloutsTailLeftOfTheBoxStaysOnTheBoxSide()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                file.Story.SetDefaultShapeAppearance("CalloutSpecial", new Zaldaren.Design.Appearance());
                var callout = ShapeFactory.Create<Zaldaren.Design.Shapes.Simple.Callouts.RectangularCalloutShape>(slide);
                var renderer = (Zaldaren.Design.Shapes.Simple.Callouts.RectangularCalloutShapeRenderer)callout.Renderer;
                var box = new RectangleF(0, 0, 100, 50);

                foreach (var (tip, outline) in new[] { (new PointF(-1, 1.5f), RectangleF.FromLTRB(-100, 0, 100, 75)), (new PointF(-1, -0.5f), RectangleF.FromLTRB(-100, -25, 100, 50)) })
                {
                    renderer.Vertex = tip;
                    using (var path = new System.Drawing.Drawing2D.GraphicsPath())
                    {
                        renderer.AddToPath(path, box);
                        Assert.Equal(outline, path.GetBounds());
                    }
                }
            });
        }

        // A line motion path given a preset direction runs that way on the slide, where Y grows
        // downward: Up ends above its start, Down below it.
        [Fact]
        public void ALineMotionPathsUpPresetEndsAboveItsStartAndDownBelow()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var picture = StoryModelTests.AddPicture(slide, new RectangleF(100, 200, 50, 40));
                var path = ShapeFactory.CreateShape<Zaldaren.Design.Shapes.MotionPaths.ILineMotionPath>(created => created.Initialize(picture, false));

                path.Direction = Zaldaren.Enums.MotionPathDirection.Up;
                Assert.True(path.GetHandleLocation(Zaldaren.Design.Shapes.MotionPaths.Layers.MotionPathEndpointType.End).Y < path.GetHandleLocation(Zaldaren.Design.Shapes.MotionPaths.Layers.MotionPathEndpointType.Start).Y);
                path.Direction = Zaldaren.Enums.MotionPathDirection.Down;
                Assert.True(path.GetHandleLocation(Zaldaren.Design.Shapes.MotionPaths.Layers.MotionPathEndpointType.End).Y > path.GetHandleLocation(Zaldaren.Design.Shapes.MotionPaths.Layers.MotionPathEndpointType.Start).Y);
            });
        }

        // A layer that cannot be resized, shown always in a translated language only: its element
        // carries that language's value, and the writer is told the file needs the multi-language
        // timeline feature to be read.
        [Fact]
        public void ANonResizableLayerShownAlwaysInOneLanguageIsWrittenWithTheMultiLanguageTimelineFeature()
        {
            var savedSession = Zaldaren.Instances.AnalyticsSession;
            // The display language change counts one in the session's analytics counters.
            Zaldaren.Instances.AnalyticsSession = new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<Zaldaren.Analytics.IAnalyticsSession>(new Uncounted());
            try
            {
                StoryModelTests.WithStory(fixture, (file, slide) =>
                {
                    var picture = StoryModelTests.AddPicture(slide, new RectangleF(10, 20, 50, 40));
                    var languages = file.Project.Languages;
                    languages.SetPrimaryCulture("en-US");
                    languages.SetDisplayLanguage(languages.GetOrAdd("fr-FR"), Zaldaren.Translation.DisplayLanguageChangeReason.AuthorSelected);
                    var context = new ElbeLia.SubFrame.ActionSubFrameTimeLayerContext(picture.TimeLayerContexts);
                    context.AlwaysShow = true;

                    var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                    try
                    {
                        using (var package = StoryPackage.Create(path))
                        using (var writer = new XWriter(package, package.AddMainPart(), new XStreamingContext(package, XContextState.File), file.Story.Assets))
                        {
                            Assert.NotNull(context.CreateXElement(writer).Element("localizedAlwaysShow"));
                            Assert.True(writer.Context.ContainsWrittenFeature(Zaldaren.Model.ManifestFeatures.MultiLanguageTimelineSupport.FeatureName));
                        }
                    }
                    finally
                    {
                        System.IO.File.Delete(path);
                    }
                });
            }
            finally
            {
                Zaldaren.Instances.AnalyticsSession = savedSession;
            }
        }

        // The exit gallery's float is made as an exit: it reports a float-out.
        [Fact]
        public void AFloatMadeAsAnExitAnimationIsAFloatOut()
        {
            Assert.Equal(Zaldaren.Model.Animations.AnimationType.FloatOut, AnimationCreator.CreateAnimation(ShapeAnimation.Float, exit: true).AnimationType);
        }

        // An old project's diagonal direction code is the sum of its sides: 9 is left (1) and down
        // (8), 6 is right (2) and up (4).
        [Fact]
        public void ALegacyDiagonalDirectionCodeReadsAsItsTwoSides()
        {
            var read = new ShapeAnimationLegacyDeserializer().DeserializeAndUpgrade(
                new[] { new System.Collections.Generic.KeyValuePair<string, object>("entrancedirection", 9), new System.Collections.Generic.KeyValuePair<string, object>("exitdirection", 6) },
                new System.Runtime.Serialization.FormatterConverter());
            Assert.Equal(Zaldaren.Enums.Direction.DownLeft, read.LegacyEntranceDirection);
            Assert.Equal(Zaldaren.Enums.Direction.UpRight, read.LegacyExitDirection);
        }

        // A shape's or animation's property bag holding a value that writes its own element (a
        // guide): the bag is written and read back with the value, made again by the class factory.
        [Fact]
        public void APropertyBagValueThatWritesItselfIsReadBack()
        {
            var savedFactory = Zaldaren.Design.Instances.ClassFactory;
            try
            {
                Zaldaren.Design.Instances.ClassFactory = new ClassFactory();
                var bag = new PropertyBag { ["guide"] = new HorizontalGuide(40) };
                XElement saved;
                using (var writer = new EmptyWriter())
                {
                    saved = bag.CreateXElement(writer, "propBag");
                }

                using (var context = new EmptyStreamingContext())
                {
                    Assert.Equal(40, Assert.IsType<HorizontalGuide>(new PropertyBag(saved, context)["guide"]).Position);
                }
            }
            finally
            {
                Zaldaren.Design.Instances.ClassFactory = savedFactory;
            }
        }

        // A slide written as the story writes a slide's element and read back as the story (and a
        // slide paste) makes a slide from one: by the element's name, through the class factory.
        private static ISlide WrittenAndReadBack(ISlide slide)
        {
            XElement saved;
            using (var writer = new EmptyWriter())
            {
                saved = ((IXElementCreator)slide).CreateXElement(writer);
            }

            using (var context = new EmptyStreamingContext())
            {
                return context.CreateSlide(saved);
            }
        }

        private sealed class Uncounted : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
            }
        }

        private static ILayout AddLayout(StoryFile file, IMasterSlide master, string role)
        {
            using (file.UndoManager.DisableUndoRegistration())
            {
                var layout = master.CreateLayoutInstance();
                layout.Role = role;
                master.Layouts.Add(layout);
                return layout;
            }
        }
    }
}
