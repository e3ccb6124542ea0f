using System;
using System.Drawing;
using System.Linq;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Document;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI.Ribbon;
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
        // and a transition on the selected slide; the animation is written and read back as the
        // shape's animations element.
        [Fact]
        public void AnEntranceAnimationAndASlideTransitionAreSetAndTheAnimationIsReadBack()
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

                var saved = picture.Animations.CreateXElement(new EmptyWriter(), "anims");
                using (var context = new EmptyStreamingContext())
                {
                    var read = new ShapeAnimations(saved, context);
                    Assert.Equal(ShapeAnimation.Fade, read.EntranceShapeAnimation);
                    Assert.Equal(TimeSpan.FromSeconds(1.5), read.EntranceDuration);
                }

                // One undo step each: the transition goes first, then the animation.
                file.Story.Undo();
                Assert.Equal(SlideTransition.None, slide.Transition.SlideTransition);
            });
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
